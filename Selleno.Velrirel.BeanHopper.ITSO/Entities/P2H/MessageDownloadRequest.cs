namespace Selleno.Velrirel.BeanHopper.ITSO.Entities.P2H {
    using System.Collections.Generic;
    using System.Xml.Serialization;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MessageControlledDownloadRequest : EntityBase<MessageControlledDownloadRequest> {
        
        private System.Collections.Generic.List<Parameter> parameterField;
        
        private string nodeField;
        
        private bool confirmationFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Parameter", Order=0)]
        public System.Collections.Generic.List<Parameter> Parameter {
            get {
                return this.parameterField;
            }
            set {
                this.parameterField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public MessageDownloadRequestConfirmation confirmation {
            get;
            set;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string node {
            get;
            set;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool confirmationSpecified {
            get;
            set;
        }

        public MessageControlledDownloadRequest() {
            this.parameterField = new System.Collections.Generic.List<Parameter>();
        }
    }
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MessageDownloadRequest : EntityBase<MessageDownloadRequest> {
        
        private System.Collections.Generic.List<Parameter> parameterField;
        
        private string nodeField;
        
        private bool confirmationFieldSpecified;
        
        private bool classFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Parameter", Order=0)]
        public System.Collections.Generic.List<Parameter> Parameter {
            get {
                return this.parameterField;
            }
            set {
                this.parameterField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("confirmation")]
        public MessageDownloadRequestConfirmation confirmationValue {
            get;
            set;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("class")]
        public MessageDownloadRequestClass classValue {
            get;
            set;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string node {
            get;
            set;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool confirmationValueSpecified {
            get;
            set;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool classValueSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        static DTDValues _dtdValues;
        
        public MessageDownloadRequest() {
            this.parameterField = new System.Collections.Generic.List<Parameter>();
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public static DTDValues DTDValues {
            get {
                if ((MessageDownloadRequest._dtdValues == null)) {
                    MessageDownloadRequest._dtdValues = new DTDValues() {
                            DocType = "MessageDownloadRequest", 
                            PublicIdentifier = "-//ITSO//DTD POSTHOPS 1.0//EN", 
                            SystemIdentifier = "http://www.itso.org.uk/schemas/POSTHOPS-1-0.dtd", 
                            DTDResource = "Selleno.Velrirel.BeanHopper.ITSO.Entities.P2H.POSTHOPS-1-0.dtd"};
                }
                return MessageDownloadRequest._dtdValues;
            }
        }
    }
}
