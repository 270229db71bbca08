namespace Selleno.Velrirel.Barista.Communications
{
    using System;
    using Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs;
    using Selleno.Velrirel.Core.Helpers;
    using ProductDetail = Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD.ProductDetail;

    /// <summary>
    /// The details of an entitlement product (TYP 14 and 16).
    /// </summary>
    public class TYP16ProductDetail : ProductDetail
    {
        public DateTime? EntitlementExpiryDate { get; set; }

        public static TYP16ProductDetail FromIPE(IPETYP16 typ16)
        {
            return new TYP16ProductDetail
            {
                ExpiryDate = typ16.SourceDirectoryEntry.ExpiryDate,
                IPEFormatRevision = typ16.IPEFormatRevision,
                IIN = (typ16.IPEBitMap & 0x01) != 0 ? typ16.IIN : (uint?)null,
                EntitlementExpiryDate = ITSODataConverter.ITSODateToDateTime(typ16.EntitlementExpiryDate)
            };
        }
    }
}
