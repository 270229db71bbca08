namespace Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute]
    public enum TransactionType {
        
        [System.Xml.Serialization.XmlEnumAttribute("Not Defined")]
        NotDefined,
        
        Sale,
        
        [System.Xml.Serialization.XmlEnumAttribute("Validation Outward Journey If Return Ticket")]
        ValidationOutwardJourneyIfReturnTicket,
        
        [System.Xml.Serialization.XmlEnumAttribute("Undo Previous Event Without Refund")]
        UndoPreviousEventWithoutRefund,
        
        [System.Xml.Serialization.XmlEnumAttribute("STR Load")]
        STRLoad,
        
        [System.Xml.Serialization.XmlEnumAttribute("STR Autoload")]
        STRAutoload,
        
        [System.Xml.Serialization.XmlEnumAttribute("Validation Return Journey")]
        ValidationReturnJourney,
        
        [System.Xml.Serialization.XmlEnumAttribute("STR Debit")]
        STRDebit,
        
        Exchange,
        
        [System.Xml.Serialization.XmlEnumAttribute("Redeem Loyalty Points")]
        RedeemLoyaltyPoints,
        
        [System.Xml.Serialization.XmlEnumAttribute("Undo Previous Event With Refund")]
        UndoPreviousEventWithRefund,
        
        [System.Xml.Serialization.XmlEnumAttribute("Check In")]
        CheckIn,
        
        [System.Xml.Serialization.XmlEnumAttribute("Check Out")]
        CheckOut,
        
        [System.Xml.Serialization.XmlEnumAttribute("Activate Stored Ticket")]
        ActivateStoredTicket,
        
        [System.Xml.Serialization.XmlEnumAttribute("Record Of Multiple Leg Journey")]
        RecordOfMultipleLegJourney,
        
        [System.Xml.Serialization.XmlEnumAttribute("CTA Payment Received")]
        CTAPaymentReceived,
        
        [System.Xml.Serialization.XmlEnumAttribute("Check In Transfer")]
        CheckInTransfer,
        
        [System.Xml.Serialization.XmlEnumAttribute("Be In Transfer")]
        BeInTransfer,
        
        [System.Xml.Serialization.XmlEnumAttribute("User Modification")]
        UserModification,
        
        Consumed,
        
        [System.Xml.Serialization.XmlEnumAttribute("Marked AsBlocked")]
        MarkedAsBlocked,
        
        [System.Xml.Serialization.XmlEnumAttribute("Undo Blocking")]
        UndoBlocking,
        
        [System.Xml.Serialization.XmlEnumAttribute("Be In")]
        BeIn,
        
        [System.Xml.Serialization.XmlEnumAttribute("Be Out")]
        BeOut,
        
        Interruption,
        
        [System.Xml.Serialization.XmlEnumAttribute("Refund Authorised")]
        RefundAuthorised,
        
        rfuCEN1,
        
        rfuCEN2,
        
        rfuCEN3,
        
        NetworkIdSpecific1,
        
        NetworkIdSpecific2,
        
        NetworkIdSpecific3,
    }
}
