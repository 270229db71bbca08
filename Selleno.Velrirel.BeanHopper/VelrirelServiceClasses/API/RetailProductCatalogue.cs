#pragma warning disable 1591

namespace Selleno.Velrirel.BeanHopper.VelrirelServiceClasses.API {
    using System.Xml.Serialization;
    using BeanHopperServiceClasses.XSD;
    using System;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="https://schemas.service.example/Velrirel/API.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="https://schemas.service.example/Velrirel/API.xsd", IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="RetailProductCatalogue", Namespace="https://schemas.service.example/Velrirel/API.xsd")]
    public class RetailProductCatalogue: EntityBase<RetailProductCatalogue> {
        private System.Collections.Generic.List<RetailProduct> retailProductField;
        private System.Collections.Generic.List<RetailProductType> retailProductTypeField;
        private System.Collections.Generic.List<RetailProductTypeCategory> retailProductTypeCategoryField;
        private System.DateTime updatedDateField;

        public RetailProductCatalogue() {
            this.retailProductTypeCategoryField = new System.Collections.Generic.List<RetailProductTypeCategory>();
            this.retailProductTypeField = new System.Collections.Generic.List<RetailProductType>();
            this.retailProductField = new System.Collections.Generic.List<RetailProduct>();
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("RetailProduct")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<RetailProduct> RetailProduct {
            get {
                return this.retailProductField;
            }
            set {
                this.retailProductField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("RetailProductType")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<RetailProductType> RetailProductType {
            get {
                return this.retailProductTypeField;
            }
            set {
                this.retailProductTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("RetailProductTypeCategory")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<RetailProductTypeCategory> RetailProductTypeCategory {
            get {
                return this.retailProductTypeCategoryField;
            }
            set {
                this.retailProductTypeCategoryField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime UpdatedDate {
            get {
                return this.updatedDateField;
            }
            set {
                this.updatedDateField = value;
            }
        }
    }
}

#pragma warning restore 1591
