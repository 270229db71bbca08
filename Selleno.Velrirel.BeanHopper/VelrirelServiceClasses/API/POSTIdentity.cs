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
    [System.Runtime.Serialization.DataContractAttribute(Name="POSTIdentity", Namespace="https://schemas.service.example/Velrirel/API.xsd")]
    public class POSTIdentity : EntityBase<POSTIdentity> {
        
        private int beanHopperIdField;
        
        private string manufacturerField;
        
        private string iTSOPOSTIdField;
        
        private string descriptionField;
        
        private string operatorCodeField;
        
        private string pOSTNodeIdentField;
        
        private int hOPSConfigIdField;
        
        private bool pOSTTrainingModeField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int BeanHopperId {
            get {
                return this.beanHopperIdField;
            }
            set {
                this.beanHopperIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Manufacturer {
            get {
                return this.manufacturerField;
            }
            set {
                this.manufacturerField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ITSOPOSTId {
            get {
                return this.iTSOPOSTIdField;
            }
            set {
                this.iTSOPOSTIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string OperatorCode {
            get {
                return this.operatorCodeField;
            }
            set {
                this.operatorCodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string POSTNodeIdent {
            get {
                return this.pOSTNodeIdentField;
            }
            set {
                this.pOSTNodeIdentField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int HOPSConfigId {
            get {
                return this.hOPSConfigIdField;
            }
            set {
                this.hOPSConfigIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool POSTTrainingMode {
            get {
                return this.pOSTTrainingModeField;
            }
            set {
                this.pOSTTrainingModeField = value;
            }
        }
    }
}

#pragma warning restore 1591
