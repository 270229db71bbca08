namespace Selleno.Velrirel.BeanHopper.ITSO.Entities.P2H {
    using System.Collections.Generic;
    using System.Xml.Serialization;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ITSO_Message_Body : EntityBase<ITSO_Message_Body> {
        
        private System.Collections.Generic.List<object> itemsField;
        
        public ITSO_Message_Body() {
            this.itemsField = new System.Collections.Generic.List<object>();
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ITSO_Data_Frame", typeof(ITSO_Data_Frame), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ITSO_Secure_Data_Frame", typeof(ITSO_Secure_Data_Frame), Order=0)]
        public System.Collections.Generic.List<object> Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }
}
