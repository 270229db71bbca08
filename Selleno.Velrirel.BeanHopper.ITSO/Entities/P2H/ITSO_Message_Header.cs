namespace Selleno.Velrirel.BeanHopper.ITSO.Entities.P2H {
    using System.Xml.Serialization;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ITSO_Message_Header : EntityBase<ITSO_Message_Header> {
        
        private string iTSO_Message_VersionField;
        
        private string iTSO_Message_ClassField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ITSO_Message_Version {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string ITSO_Message_Class {
            get;
            set;
        }
    }
}
