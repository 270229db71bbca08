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
    [System.Runtime.Serialization.DataContractAttribute(Name="ISRNPool", Namespace="https://schemas.service.example/Velrirel/API.xsd")]
    public class ISRNPool: EntityBase<ISRNPool> {
        
        private System.Collections.Generic.List<ISRNRange> iSRNRangeField;
        
        public ISRNPool() {
            this.iSRNRangeField = new System.Collections.Generic.List<ISRNRange>();
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ISRNRange")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<ISRNRange> ISRNRange {
            get {
                return this.iSRNRangeField;
            }
            set {
                this.iSRNRangeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="https://schemas.service.example/Velrirel/API.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="https://schemas.service.example/Velrirel/API.xsd", IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="ISRNRange", Namespace="https://schemas.service.example/Velrirel/API.xsd")]
    public class ISRNRange: EntityBase<ISRNRange> {
        
        private int iINField;
        
        private System.Nullable<short> oIDField;
        
        private System.Nullable<int> minISSNField;
        
        private System.Nullable<int> maxISSNField;
        
        private System.Nullable<int> beanHopperIDField;
        
        public ISRNRange() {
            this.iINField = 633597;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.ComponentModel.DefaultValueAttribute(633597)]
        public int IIN {
            get {
                return this.iINField;
            }
            set {
                this.iINField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public short OID {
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
                    this.oIDField = default(System.Nullable<short>);
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MinISSN {
            get {
                if ((this.minISSNField.HasValue == false)) {
                    return 0;
                }
                return this.minISSNField.Value;
            }
            set {
                this.minISSNField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool MinISSNSpecified {
            get {
                return this.minISSNField.HasValue;
            }
            set {
                if ((value == false)) {
                    this.minISSNField = default(System.Nullable<int>);
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MaxISSN {
            get {
                if ((this.maxISSNField.HasValue == false)) {
                    return 0;
                }
                return this.maxISSNField.Value;
            }
            set {
                this.maxISSNField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool MaxISSNSpecified {
            get {
                return this.maxISSNField.HasValue;
            }
            set {
                if ((value == false)) {
                    this.maxISSNField = default(System.Nullable<int>);
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int BeanHopperID {
            get {
                if ((this.beanHopperIDField.HasValue == false)) {
                    return 0;
                }
                return this.beanHopperIDField.Value;
            }
            set {
                this.beanHopperIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BeanHopperIDSpecified {
            get {
                return this.beanHopperIDField.HasValue;
            }
            set {
                if ((value == false)) {
                    this.beanHopperIDField = default(System.Nullable<int>);
                }
            }
        }
    }
}

#pragma warning restore 1591
