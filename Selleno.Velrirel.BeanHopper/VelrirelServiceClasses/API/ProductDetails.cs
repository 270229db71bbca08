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
    [System.Runtime.Serialization.DataContractAttribute(Name="ProductDetails", Namespace="https://schemas.service.example/Velrirel/API.xsd")]
    public class ProductDetails: EntityBase<ProductDetails> {
        
        private int productIDField;
        
        private string nameField;
        
        private short oIDField;
        
        private byte tYPField;
        
        private byte pTYPField;
        
        private bool sellenoSTRField;
        
        private bool activeField;
        
        private byte productTypeIDField;
        
        private System.Nullable<int> restrictToCPICCField;
        
        private System.Nullable<byte> restrictToEntitlementCodeField;
        
        private System.Nullable<byte> restrictToConcessionaryClassField;
        
        private System.Nullable<byte> restrictToISAMTypeIDField;
        
        private System.Nullable<short> restrictToISAM_OIDField;
        
        private string productVariantField;
        
        private System.Nullable<long> sourceStagingWSResponseIDField;
        
        private System.Nullable<int> customCPICCField;
        
        private System.Nullable<int> lowISRNField;
        
        private System.Nullable<int> highISRNField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ProductID {
            get {
                return this.productIDField;
            }
            set {
                this.productIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public short OID {
            get {
                return this.oIDField;
            }
            set {
                this.oIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte TYP {
            get {
                return this.tYPField;
            }
            set {
                this.tYPField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte PTYP {
            get {
                return this.pTYPField;
            }
            set {
                this.pTYPField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SellenoSTR {
            get {
                return this.sellenoSTRField;
            }
            set {
                this.sellenoSTRField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Active {
            get {
                return this.activeField;
            }
            set {
                this.activeField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte ProductTypeID {
            get {
                return this.productTypeIDField;
            }
            set {
                this.productTypeIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> RestrictToCPICC {
            get {
                return this.restrictToCPICCField;
            }
            set {
                this.restrictToCPICCField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<byte> RestrictToEntitlementCode {
            get {
                return this.restrictToEntitlementCodeField;
            }
            set {
                this.restrictToEntitlementCodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<byte> RestrictToConcessionaryClass {
            get {
                return this.restrictToConcessionaryClassField;
            }
            set {
                this.restrictToConcessionaryClassField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<byte> RestrictToISAMTypeID {
            get {
                return this.restrictToISAMTypeIDField;
            }
            set {
                this.restrictToISAMTypeIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<short> RestrictToISAM_OID {
            get {
                return this.restrictToISAM_OIDField;
            }
            set {
                this.restrictToISAM_OIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProductVariant {
            get {
                return this.productVariantField;
            }
            set {
                this.productVariantField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> SourceStagingWSResponseID {
            get {
                return this.sourceStagingWSResponseIDField;
            }
            set {
                this.sourceStagingWSResponseIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> CustomCPICC {
            get {
                return this.customCPICCField;
            }
            set {
                this.customCPICCField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> LowISRN {
            get {
                return this.lowISRNField;
            }
            set {
                this.lowISRNField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> HighISRN {
            get {
                return this.highISRNField;
            }
            set {
                this.highISRNField = value;
            }
        }

        public virtual bool ShouldSerializeRestrictToCPICC() {
            return RestrictToCPICC != null;
        }

        public virtual bool ShouldSerializeRestrictToEntitlementCode() {
            return RestrictToEntitlementCode != null;
        }

        public virtual bool ShouldSerializeRestrictToConcessionaryClass() {
            return RestrictToConcessionaryClass != null;
        }

        public virtual bool ShouldSerializeRestrictToISAMTypeID() {
            return RestrictToISAMTypeID != null;
        }

        public virtual bool ShouldSerializeRestrictToISAM_OID() {
            return RestrictToISAM_OID != null;
        }

        public virtual bool ShouldSerializeSourceStagingWSResponseID() {
            return SourceStagingWSResponseID != null;
        }

        public virtual bool ShouldSerializeCustomCPICC() {
            return CustomCPICC != null;
        }

        public virtual bool ShouldSerializeLowISRN() {
            return LowISRN != null;
        }

        public virtual bool ShouldSerializeHighISRN() {
            return HighISRN != null;
        }
    }
}

#pragma warning restore 1591
