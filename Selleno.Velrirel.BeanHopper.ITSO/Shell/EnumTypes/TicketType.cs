namespace Selleno.Velrirel.BeanHopper.ITSO.Shell.EnumTypes
{
    /// <summary>
    /// Product types by their IPE TYP.
    /// </summary>
    public enum TicketType
    {
        StoredValue = 2,
        EMVBankcard = 14,
        TransitBankedEPurse = 16,
        Season = 22
    }
}
