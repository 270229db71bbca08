namespace Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="Session", Namespace="")]
    public class Session: EntityBase<Session> {
        
        private SessionStatus sessionStatusField;
        
        private object lastErrorField;
        
        private SessionLog sessionLogField;
        
        private string allocatedISAMIDField;
        
        private string sessionKeyField;
        
        private bool localField;
        
        private System.DateTime lastResponseField;
        
        public Session() {
            this.sessionLogField = new SessionLog();
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SessionStatus SessionStatus {
            get {
                return this.sessionStatusField;
            }
            set {
                this.sessionStatusField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public object LastError {
            get {
                return this.lastErrorField;
            }
            set {
                this.lastErrorField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SessionLog SessionLog {
            get {
                return this.sessionLogField;
            }
            set {
                this.sessionLogField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AllocatedISAMID {
            get {
                return this.allocatedISAMIDField;
            }
            set {
                this.allocatedISAMIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SessionKey {
            get {
                return this.sessionKeyField;
            }
            set {
                this.sessionKeyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Local {
            get {
                return this.localField;
            }
            set {
                this.localField = value;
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
    }
}
