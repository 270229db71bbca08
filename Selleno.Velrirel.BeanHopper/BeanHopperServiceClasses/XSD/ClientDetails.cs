namespace Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="ClientDetails", Namespace="")]
    public class ClientDetails: EntityBase<ClientDetails> {
        
        private System.Collections.Generic.List<ConnectionDetais> connectionHistoryField;
        
        private int baristaIDField;
        
        public ClientDetails() {
            this.connectionHistoryField = new System.Collections.Generic.List<ConnectionDetais>();
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("ConnectionDetais", IsNullable=false)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<ConnectionDetais> ConnectionHistory {
            get {
                return this.connectionHistoryField;
            }
            set {
                this.connectionHistoryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int BaristaID {
            get {
                return this.baristaIDField;
            }
            set {
                this.baristaIDField = value;
            }
        }
    }
}
