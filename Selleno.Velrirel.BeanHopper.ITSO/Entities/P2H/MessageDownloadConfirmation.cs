namespace Selleno.Velrirel.BeanHopper.ITSO.Entities.P2H {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using System.Xml.Serialization;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MessageDownloadConfirmation : EntityBase<MessageDownloadConfirmation> {
        
        private System.Collections.Generic.List<Parameter> parameterField;
        
        public MessageDownloadConfirmation() {
            this.parameterField = new System.Collections.Generic.List<Parameter>();
        }
        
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

        public string GetParameterValue(string parameterName) {
            if (string.IsNullOrEmpty(parameterName))
                throw new ArgumentNullException(parameterName);

            var param = Parameter.FirstOrDefault(x => x.name.Equals(parameterName, StringComparison.OrdinalIgnoreCase));
            if (param != null)
                return param.Value;
            else
                return string.Empty;
        }

    }
}
