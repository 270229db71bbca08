namespace Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="SessionLogEntry", Namespace="")]
    public class SessionLogEntry: EntityBase<SessionLogEntry> {
        
        private System.DateTime entryDateField;
        
        private string actionField;
        
        private string detailField;
        
        private int baristaIdField;
        
        private string sourceIPAddressField;
        
        private string baristaIPAddressField;
        
        private bool savedToDatabaseField;
        
        private uint iINField;
        
        private ushort oIDField;
        
        private byte tYPField;
        
        private byte pTYPField;
        
        private byte iFRField;
        
        private uint iPE_ISAMIDField;
        
        private uint iPE_ISAMSequenceNumberField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime EntryDate {
            get {
                return this.entryDateField;
            }
            set {
                this.entryDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Action {
            get {
                return this.actionField;
            }
            set {
                this.actionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Detail {
            get {
                return this.detailField;
            }
            set {
                this.detailField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int BaristaId {
            get {
                return this.baristaIdField;
            }
            set {
                this.baristaIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SourceIPAddress {
            get {
                return this.sourceIPAddressField;
            }
            set {
                this.sourceIPAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BaristaIPAddress {
            get {
                return this.baristaIPAddressField;
            }
            set {
                this.baristaIPAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SavedToDatabase {
            get {
                return this.savedToDatabaseField;
            }
            set {
                this.savedToDatabaseField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public uint IIN {
            get {
                return this.iINField;
            }
            set {
                this.iINField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ushort OID {
            get {
                return this.oIDField;
            }
            set {
                this.oIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte TYP {
            get {
                return this.tYPField;
            }
            set {
                this.tYPField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte PTYP {
            get {
                return this.pTYPField;
            }
            set {
                this.pTYPField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte IFR {
            get {
                return this.iFRField;
            }
            set {
                this.iFRField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public uint IPE_ISAMID {
            get {
                return this.iPE_ISAMIDField;
            }
            set {
                this.iPE_ISAMIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public uint IPE_ISAMSequenceNumber {
            get {
                return this.iPE_ISAMSequenceNumberField;
            }
            set {
                this.iPE_ISAMSequenceNumberField = value;
            }
        }
    }
}
