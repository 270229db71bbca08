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
    [System.Runtime.Serialization.DataContractAttribute(Name="IsamPassword", Namespace="https://schemas.service.example/Velrirel/API.xsd")]
    public class IsamPassword : EntityBase<IsamPassword> {
        
        private string isamIdField;
        
        private string passwordField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IsamId {
            get {
                return this.isamIdField;
            }
            set {
                this.isamIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
    }
}

#pragma warning restore 1591
