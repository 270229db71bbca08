namespace Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD
{
    using System.Xml.Serialization;
    using Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs;
    using Selleno.Velrirel.Core.Helpers;
    using Selleno.Velrirel.BeanHopper.ITSO;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="TYP27ProductDetail", Namespace="")]
    public class TYP27ProductDetail : ProductDetail {
        private System.Nullable<System.DateTime> issueDateField;
        private System.Nullable<System.DateTime> lastUsedField;
        private bool eurosField;
        private bool childField;
        private byte passbackTimeField;
        private ushort amountPaidField;
        private byte amountPaidMethodOfPaymentField;
        private uint normalPriceField;
        private bool offPeakOnlyField;
        private bool weekdayOnlyField;
        private bool classFlagField;
        private bool expiryTimeFlagField;
        private byte[] geoValidityField;
        private byte[] fareValueField;
        private byte[] referenceFareCodeField;
        private byte event1Field;
        private byte event2Field;
        private uint photocardNumberField;
        private byte tYP27ExpiryDateField;

        public TYP27ProductDetail() {
            this.passbackTimeField = ((byte)(0));
        }

[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
[System.Runtime.Serialization.DataMemberAttribute()]
public System.Nullable<System.DateTime> IssueDate {
    get {
        return this.issueDateField;
    }
    set {
        this.issueDateField = value;
    }
}

[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
[System.Runtime.Serialization.DataMemberAttribute()]
public System.Nullable<System.DateTime> LastUsed {
    get {
        return this.lastUsedField;
    }
    set {
        this.lastUsedField = value;
    }
}

[System.Xml.Serialization.XmlAttributeAttribute()]
[System.Runtime.Serialization.DataMemberAttribute()]
public bool Euros {
    get {
        return this.eurosField;
    }
    set {
        this.eurosField = value;
    }
}

[System.Xml.Serialization.XmlAttributeAttribute()]
[System.Runtime.Serialization.DataMemberAttribute()]
public bool Child {
    get {
        return this.childField;
    }
    set {
        this.childField = value;
    }
}

[System.Xml.Serialization.XmlAttributeAttribute()]
[System.ComponentModel.DefaultValueAttribute(typeof(byte), "0")]
[System.Runtime.Serialization.DataMemberAttribute()]
public byte PassbackTime {
    get {
        return this.passbackTimeField;
    }
    set {
        this.passbackTimeField = value;
    }
}

[System.Xml.Serialization.XmlAttributeAttribute()]
[System.Runtime.Serialization.DataMemberAttribute()]
public ushort AmountPaid {
    get {
        return this.amountPaidField;
    }
    set {
        this.amountPaidField = value;
    }
}

[System.Xml.Serialization.XmlAttributeAttribute()]
[System.Runtime.Serialization.DataMemberAttribute()]
public byte AmountPaidMethodOfPayment {
    get {
        return this.amountPaidMethodOfPaymentField;
    }
    set {
        this.amountPaidMethodOfPaymentField = value;
    }
}

[System.Xml.Serialization.XmlAttributeAttribute()]
[System.Runtime.Serialization.DataMemberAttribute()]
public uint NormalPrice {
    get {
        return this.normalPriceField;
    }
    set {
        this.normalPriceField = value;
    }
}

[System.Xml.Serialization.XmlAttributeAttribute()]
[System.Runtime.Serialization.DataMemberAttribute()]
public bool OffPeakOnly {
    get {
        return this.offPeakOnlyField;
    }
    set {
        this.offPeakOnlyField = value;
    }
}

[System.Xml.Serialization.XmlAttributeAttribute()]
[System.Runtime.Serialization.DataMemberAttribute()]
public bool WeekdayOnly {
    get {
        return this.weekdayOnlyField;
    }
    set {
        this.weekdayOnlyField = value;
    }
}

[System.Xml.Serialization.XmlAttributeAttribute()]
[System.Runtime.Serialization.DataMemberAttribute()]
public bool ClassFlag {
    get {
        return this.classFlagField;
    }
    set {
        this.classFlagField = value;
    }
}

[System.Xml.Serialization.XmlAttributeAttribute()]
[System.Runtime.Serialization.DataMemberAttribute()]
public bool ExpiryTimeFlag {
    get {
        return this.expiryTimeFlagField;
    }
    set {
        this.expiryTimeFlagField = value;
    }
}

[System.Xml.Serialization.XmlAttributeAttribute(DataType="hexBinary")]
[System.Runtime.Serialization.DataMemberAttribute()]
public byte[] GeoValidity {
    get {
        return this.geoValidityField;
    }
    set {
        this.geoValidityField = value;
    }
}

[System.Xml.Serialization.XmlAttributeAttribute(DataType="hexBinary")]
[System.Runtime.Serialization.DataMemberAttribute()]
public byte[] FareValue {
    get {
        return this.fareValueField;
    }
    set {
        this.fareValueField = value;
    }
}

[System.Xml.Serialization.XmlAttributeAttribute(DataType="hexBinary")]
[System.Runtime.Serialization.DataMemberAttribute()]
public byte[] ReferenceFareCode {
    get {
        return this.referenceFareCodeField;
    }
    set {
        this.referenceFareCodeField = value;
    }
}

[System.Xml.Serialization.XmlAttributeAttribute()]
[System.Runtime.Serialization.DataMemberAttribute()]
public byte Event1 {
    get {
        return this.event1Field;
    }
    set {
        this.event1Field = value;
    }
}

[System.Xml.Serialization.XmlAttributeAttribute()]
[System.Runtime.Serialization.DataMemberAttribute()]
public byte Event2 {
    get {
        return this.event2Field;
    }
    set {
        this.event2Field = value;
    }
}

[System.Xml.Serialization.XmlAttributeAttribute()]
[System.Runtime.Serialization.DataMemberAttribute()]
public uint PhotocardNumber {
    get {
        return this.photocardNumberField;
    }
    set {
        this.photocardNumberField = value;
    }
}

[System.Xml.Serialization.XmlAttributeAttribute()]
[System.Runtime.Serialization.DataMemberAttribute()]
public byte TYP27ExpiryDate {
    get {
        return this.tYP27ExpiryDateField;
    }
    set {
        this.tYP27ExpiryDateField = value;
    }
}

        public IPETYP27 ToIPE(OID16 oid)
        {
            IPETYP27 ipe = new IPETYP27()
            {
                IPEFormatRevision = 1
            };
            if (IPEFormatRevision > 0)
            {
                ipe.IPEFormatRevision = this.IPEFormatRevision;
            }
            PopulateIPE(ipe, oid);
            return ipe;
        }
        public void PopulateIPE(IPETYP27 ipe, OID16 oid = null)
        {
            if (oid == null && ipe.SourceDirectoryEntry!=null)
            {
                oid = new OID16() { Value = ipe.SourceDirectoryEntry.OID };
            }
            if (ipe.PassbackTime != this.PassbackTime)
            {
                ipe.PassbackTime = this.PassbackTime;
                ipe.Modified = true;
            }

            if (ipe.IssueDate != this.IssueDate.DateTimeToITSODate())
            {
                ipe.IssueDate = this.IssueDate.DateTimeToITSODate();
                ipe.Modified = true;
            }

            if (ipe.EuroNotSterling != this.Euros)
            {
                ipe.EuroNotSterling = this.Euros;
                ipe.Modified = true;
            }

            if (ipe.Child != this.Child)
            {
                ipe.Child = this.Child;
                ipe.Modified = true;
            }

            if (ipe.AmountPaid != this.AmountPaid)
            {
                ipe.AmountPaid = this.AmountPaid;
                ipe.Modified = true;
            }

            if (ipe.AmountPaidMethodOfPayment != this.AmountPaidMethodOfPayment)
            {
                ipe.AmountPaidMethodOfPayment = this.AmountPaidMethodOfPayment;
                ipe.Modified = true;
            }

            if (ipe.LastUseDTS != (this.LastUsed == null ? 0 : this.LastUsed.Value.DateTimeToDTS()))
            {
                ipe.LastUseDTS = (this.LastUsed == null ? 0 : this.LastUsed.Value.DateTimeToDTS());
                ipe.Modified = true;
            }

            if (ipe.GeoValidity == null ||
                ByteArrayHelper.Compare(ipe.GeoValidity.ToByteArray(), this.GeoValidity) != 0)
            {
                // Attempt to figure out what type of geolocation this is
                if (this.GeoValidity == null && ipe.GeoValidity != null)
                {
                    ipe.GeoValidity = null;
                }
                else if (this.GeoValidity == null)
                {
                    ipe.GeoValidity = null;
                }
                else if (this.GeoValidity.PadArray(13).ByteArrayToHexString().EndsWith("00000000"))
                {
                    // ends in all zeroes, so a NLC
                    ipe.GeoValidity = ITSO.LocationDefinitions.LocationDefinition.ReadLocationDefinition(3, this.GeoValidity);
                }
                else
                {
                    ipe.GeoValidity = ITSO.LocationDefinitions.LocationDefinition.ReadLocationDefinition(4, this.GeoValidity);
                }
                ipe.Modified = true;
            }

            if (!System.Collections.StructuralComparisons.StructuralEqualityComparer.Equals(ipe.FareValue, this.FareValue))
            {
                ipe.FareValue = this.FareValue;
                ipe.Modified = true;
            }

            if (!System.Collections.StructuralComparisons.StructuralEqualityComparer.Equals(ipe.ReferenceFareCode, this.ReferenceFareCode))
            {
                ipe.ReferenceFareCode = this.ReferenceFareCode;
                ipe.Modified = true;
            }

            if (ipe.Event1 != this.Event1)
            {
                ipe.Event1 = this.Event1;
                ipe.Modified = true;
            }

            if (ipe.Event2 != this.Event2)
            {
                ipe.Event2 = this.Event2;
                ipe.Modified = true;
            }

            if (ipe.PhotocardNumber != this.PhotocardNumber)
            {
                ipe.PhotocardNumber = this.PhotocardNumber;
                ipe.Modified = true;
            }

            if (ipe.TYP27ExpiryDate != this.TYP27ExpiryDate)
            {
                ipe.TYP27ExpiryDate = this.TYP27ExpiryDate;
                ipe.Modified = true;
            }

            IPETYP27.TYP27PassFlags flags = new IPETYP27.TYP27PassFlags()
            {
                OffPeakOnly = this.OffPeakOnly,
                FirstClass = this.ClassFlag,
                WeekdayOnly = this.WeekdayOnly,
                ExpiryTimeFlag = this.ExpiryTimeFlag
            };

            if (ipe.TYPFlags == null || ipe.TYPFlags.Value != flags.Value)
            {
                ipe.TYPFlags = flags;
                ipe.Modified = true;
            }
        }
    }
}
