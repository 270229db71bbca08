namespace Selleno.Velrirel.BeanHopper.ITSO.Shell.EnumTypes
{
    /// <summary>
    /// Product subtypes by their PTYP.
    /// </summary>
    public enum TransactionProductType
    {
        UnspecifiedProduct = 0
    }
}
