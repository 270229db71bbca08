/*
 * Declares two interfaces for one record kind. The first gets and sets each of its fields, among
 * them holder, deposit, entitlement, location and ISAM values as well as length, bitmap and format
 * revision. The second exposes a raw bitmap byte, a format revision and four presence flags for
 * optional groups.
 */
using Selleno.Velrirel.BeanHopper.ITSO.LocationDefinitions;
using Selleno.Velrirel.Core.EN1545;

namespace Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs
{
    public interface IIPETYP16or14
    {
        ushort CPICC { get; set; }
        /// <summary>
        /// IDFlags is typed by a type nested in IPETYP16, so every implementer shares that same
        /// flag type.
        /// </summary>
        IPETYP16.TYP16IDFlags IDFlags { get; set; }
        bool RoundingFlagsEnable { get; set; }
        bool RFU { get; set; }
        byte PassbackTime { get; set; }
        uint HolderID { get; set; }
        bool RoundingFlag { get; set; }
        bool RoundingValueFlag { get; set; }
        ushort EntitlementExpiryDate { get; set; }
        byte DepositMethodOfPayment { get; set; }
        uint DepositVATSalesTax { get; set; }
        byte DepositCurrencyCode { get; set; }
        uint DepositAmount { get; set; }
        byte EntitlementCode { get; set; }
        byte ConcessionaryClass { get; set; }
        uint SecondaryHolderID { get; set; }
        HalfDayOfWeek HalfDayOfWeek { get; set; }
        /// <summary>
        /// Both ends of validity use LocationDefinition, so they can carry the same kinds of
        /// location.
        /// </summary>
        LocationDefinition ValidAtOrFrom { get; set; }
        LocationDefinition ValidTo { get; set; }
        byte RemoveDate { get; set; }
        uint IIN { get; set; }
        byte KID { get; set; }
        byte INP { get; set; }
        uint ISAMID { get; set; }
        uint ISAMS { get; set; }
        bool Modified { get; set; }
        byte IPELength { get; set; }
        byte IPEBitMap { get; set; }
        byte IPEFormatRevision { get; set; }
    }


    public interface IIPETYP16or14BitMapFlags
    {
        byte FormatRevision { get; set; }
        byte Value { get; set; }
        bool IINPresent { get; set; }
        bool SecondaryHolderIDPresent { get; set; }
        bool HalfDayOfWeekEtcPresent { get; set; }
        bool ValidToPresent { get; set; }
    }
}
