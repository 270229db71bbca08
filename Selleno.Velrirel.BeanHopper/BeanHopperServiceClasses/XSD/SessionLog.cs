namespace Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="SessionLog", Namespace="")]
    public class SessionLog: EntityBase<SessionLog> {
        
        private System.Collections.Generic.List<SessionLogEntry> sessionLogEntryField;
        
        private System.DateTime sessionStartField;
        
        private System.DateTime sessionEndField;
        
        private byte cMDField;
        
        private string iSRNField;
        
        private bool completedOKField;
        
        public SessionLog() {
            this.sessionLogEntryField = new System.Collections.Generic.List<SessionLogEntry>();
        }
        
        [System.Xml.Serialization.XmlElementAttribute("SessionLogEntry")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<SessionLogEntry> SessionLogEntry {
            get {
                return this.sessionLogEntryField;
            }
            set {
                this.sessionLogEntryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime SessionStart {
            get {
                return this.sessionStartField;
            }
            set {
                this.sessionStartField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime SessionEnd {
            get {
                return this.sessionEndField;
            }
            set {
                this.sessionEndField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte CMD {
            get {
                return this.cMDField;
            }
            set {
                this.cMDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ISRN {
            get {
                return this.iSRNField;
            }
            set {
                this.iSRNField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool CompletedOK {
            get {
                return this.completedOKField;
            }
            set {
                this.completedOKField = value;
            }
        }
    }
}
