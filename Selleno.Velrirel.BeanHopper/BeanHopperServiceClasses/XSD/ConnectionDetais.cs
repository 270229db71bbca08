namespace Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="ConnectionDetais", Namespace="")]
    public class ConnectionDetais: EntityBase<ConnectionDetais> {
        
        private string baristaVersionField;
        
        private string sourceIPAddressField;
        
        private string baristaIPAddressField;
        
        private System.DateTime lastResponseField;
        
        private int connectionCountField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BaristaVersion {
            get {
                return this.baristaVersionField;
            }
            set {
                this.baristaVersionField = value;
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
        public System.DateTime LastResponse {
            get {
                return this.lastResponseField;
            }
            set {
                this.lastResponseField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ConnectionCount {
            get {
                return this.connectionCountField;
            }
            set {
                this.connectionCountField = value;
            }
        }
    }
}
