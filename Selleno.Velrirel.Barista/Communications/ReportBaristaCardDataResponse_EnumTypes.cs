using System;
using System.Xml.Serialization;

namespace Selleno.Velrirel.Barista.Communications
{
    public enum McRailStatus
    {
        Valid,
        Missing,
        None
    }
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable = false)]
    public enum ProductStatus
    {
        Unused,
        Valid,
        Expired,
        Blocked,
        Available
    }
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable = false)]
    public enum MethodOfPayment
    {
        Unspecified,
        Cash,
        Cheque,
        [System.Xml.Serialization.XmlEnumAttribute("Credit or Debit Card")]
        CreditorDebitCard,
        IEP,
        CTA,
        [System.Xml.Serialization.XmlEnumAttribute("Direct Debit Offline")]
        DirectDebitOffline,
        Invoicing,
        [System.Xml.Serialization.XmlEnumAttribute("Stored Travel Rights")]
        StoredTravelRights,
        [System.Xml.Serialization.XmlEnumAttribute("Loyalty Redemption")]
        LoyaltyRedemption,
        Token,
        [System.Xml.Serialization.XmlEnumAttribute("Membership Benefit")]
        MembershipBenefit,
        [System.Xml.Serialization.XmlEnumAttribute("Auto Renew")]
        AutoRenew,
        Warrant,
        Voucher,
        [System.Xml.Serialization.XmlEnumAttribute("Traveller Cheque")]
        TravellerCheque,
        [System.Xml.Serialization.XmlEnumAttribute("Cheque Vacances")]
        ChequeVacances,
        [System.Xml.Serialization.XmlEnumAttribute("Direct Debit Online")]
        DirectDebitOnline
    }
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable = false)]
    public enum SessionStatus
    {
        AwaitingExternalAuthentication,
        CardIdentified,
        Ended,
        Errored,
        Authenticated,
        [System.Xml.Serialization.XmlEnumAttribute("Authenticated - Pending Writes")]
        AuthenticatedPendingWrites,
        Torn
    }
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable = false)]
    public enum APDUSet
    {
        ContinueIdentify,
        ContinueModify,
        ContinueCreateShell,
        Initial_DF_Full,
        Initial_UL_Full,
        Initial_DF_Min,
        Initial_MF4K_Min,
        MF4K_Read_IPEs
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum EnabledOrDisabled
    {
        NoChange,
        Enabled,
        Disabled,
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum GenderEnumType
    {
        [System.Xml.Serialization.XmlEnumAttribute("Not Known")]
        NotKnown,
        Female,
        Male,
        [System.Xml.Serialization.XmlEnumAttribute("Not Specified")]
        NotSpecified,
    }
}
