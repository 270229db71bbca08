#pragma warning disable 1591

namespace Selleno.Velrirel.BeanHopper.VelrirelServiceClasses.API {
    using System.Xml.Serialization;
    using BeanHopperServiceClasses.XSD;
    using System.ComponentModel;
    using System;

    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="https://schemas.service.example/Velrirel/API.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="https://schemas.service.example/Velrirel/API.xsd", IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="AuditTrailEntry", Namespace="https://schemas.service.example/Velrirel/API.xsd")]
    public class AuditTrailEntry : EntityBase<AuditTrailEntry>
    {
        
        private System.Nullable<System.DateTime> sessionStartDateField;
        
        private System.Nullable<uint> beanHopperIdField;
        
        private System.Nullable<uint> baristaIdField;
        
        private System.Nullable<byte> rowIdField;
        
        private System.Nullable<System.DateTime> detailDateField;
        
        private string sourceIpAddressField;
        
        private string baristaIpAddressField;
        
        private string actionField;
        
        private string detailField;
        
        private System.Nullable<uint> iINField;
        
        private System.Nullable<uint> oIDField;
        
        private System.Nullable<byte> tYPField;
        
        private System.Nullable<byte> pTYPField;
        
        private System.Nullable<byte> iFRField;
        
        private System.Nullable<uint> iPE_ISAMIDField;
        
        private System.Nullable<uint> iPE_ISAMSequenceNumberField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime SessionStartDate {
            get {
                if ((this.sessionStartDateField.HasValue == false)) {
                    return default(System.DateTime);
                }
                return this.sessionStartDateField.Value;
            }
            set {
                this.sessionStartDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SessionStartDateSpecified {
            get {
                return this.sessionStartDateField.HasValue;
            }
            set {
                if ((value == false)) {
                    this.sessionStartDateField = default(System.Nullable<System.DateTime>);
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public uint BeanHopperId {
            get {
                if ((this.beanHopperIdField.HasValue == false)) {
                    return 0;
                }
                return this.beanHopperIdField.Value;
            }
            set {
                this.beanHopperIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BeanHopperIdSpecified {
            get {
                return this.beanHopperIdField.HasValue;
            }
            set {
                if ((value == false)) {
                    this.beanHopperIdField = default(System.Nullable<uint>);
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public uint BaristaId {
            get {
                if ((this.baristaIdField.HasValue == false)) {
                    return 0;
                }
                return this.baristaIdField.Value;
            }
            set {
                this.baristaIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BaristaIdSpecified {
            get {
                return this.baristaIdField.HasValue;
            }
            set {
                if ((value == false)) {
                    this.baristaIdField = default(System.Nullable<uint>);
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte RowId {
            get {
                if ((this.rowIdField.HasValue == false)) {
                    return 0;
                }
                return this.rowIdField.Value;
            }
            set {
                this.rowIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RowIdSpecified {
            get {
                return this.rowIdField.HasValue;
            }
            set {
                if ((value == false)) {
                    this.rowIdField = default(System.Nullable<byte>);
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime DetailDate {
            get {
                if ((this.detailDateField.HasValue == false)) {
                    return default(System.DateTime);
                }
                return this.detailDateField.Value;
            }
            set {
                this.detailDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool DetailDateSpecified {
            get {
                return this.detailDateField.HasValue;
            }
            set {
                if ((value == false)) {
                    this.detailDateField = default(System.Nullable<System.DateTime>);
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SourceIpAddress {
            get {
                return this.sourceIpAddressField;
            }
            set {
                this.sourceIpAddressField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BaristaIpAddress {
            get {
                return this.baristaIpAddressField;
            }
            set {
                this.baristaIpAddressField = value;
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public uint IIN {
            get {
                if ((this.iINField.HasValue == false)) {
                    return 0;
                }
                return this.iINField.Value;
            }
            set {
                this.iINField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IINSpecified {
            get {
                return this.iINField.HasValue;
            }
            set {
                if ((value == false)) {
                    this.iINField = default(System.Nullable<uint>);
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public uint OID {
            get {
                if ((this.oIDField.HasValue == false)) {
                    return 0;
                }
                return this.oIDField.Value;
            }
            set {
                this.oIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool OIDSpecified {
            get {
                return this.oIDField.HasValue;
            }
            set {
                if ((value == false)) {
                    this.oIDField = default(System.Nullable<uint>);
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte TYP {
            get {
                if ((this.tYPField.HasValue == false)) {
                    return 0;
                }
                return this.tYPField.Value;
            }
            set {
                this.tYPField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool TYPSpecified {
            get {
                return this.tYPField.HasValue;
            }
            set {
                if ((value == false)) {
                    this.tYPField = default(System.Nullable<byte>);
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte PTYP {
            get {
                if ((this.pTYPField.HasValue == false)) {
                    return 0;
                }
                return this.pTYPField.Value;
            }
            set {
                this.pTYPField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool PTYPSpecified {
            get {
                return this.pTYPField.HasValue;
            }
            set {
                if ((value == false)) {
                    this.pTYPField = default(System.Nullable<byte>);
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte IFR {
            get {
                if ((this.iFRField.HasValue == false)) {
                    return 0;
                }
                return this.iFRField.Value;
            }
            set {
                this.iFRField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IFRSpecified {
            get {
                return this.iFRField.HasValue;
            }
            set {
                if ((value == false)) {
                    this.iFRField = default(System.Nullable<byte>);
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public uint IPE_ISAMID {
            get {
                if ((this.iPE_ISAMIDField.HasValue == false)) {
                    return 0;
                }
                return this.iPE_ISAMIDField.Value;
            }
            set {
                this.iPE_ISAMIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IPE_ISAMIDSpecified {
            get {
                return this.iPE_ISAMIDField.HasValue;
            }
            set {
                if ((value == false)) {
                    this.iPE_ISAMIDField = default(System.Nullable<uint>);
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public uint IPE_ISAMSequenceNumber {
            get {
                if ((this.iPE_ISAMSequenceNumberField.HasValue == false)) {
                    return 0;
                }
                return this.iPE_ISAMSequenceNumberField.Value;
            }
            set {
                this.iPE_ISAMSequenceNumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IPE_ISAMSequenceNumberSpecified {
            get {
                return this.iPE_ISAMSequenceNumberField.HasValue;
            }
            set {
                if ((value == false)) {
                    this.iPE_ISAMSequenceNumberField = default(System.Nullable<uint>);
                }
            }
        }
    }
}

#pragma warning restore 1591
