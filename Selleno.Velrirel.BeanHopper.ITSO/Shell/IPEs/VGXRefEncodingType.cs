/*
 * Lists four encoding kinds; Plain comes first, so it is the default value 0.
 */
namespace Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs
{
    public enum VGXRefEncodingType
    {
        Plain,
        Extended,
        ASN1,
        RFU
    }
}
