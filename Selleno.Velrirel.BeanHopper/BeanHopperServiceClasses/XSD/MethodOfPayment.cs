namespace Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    public enum MethodOfPayment {
        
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
        DirectDebitOnline,
    }
}
