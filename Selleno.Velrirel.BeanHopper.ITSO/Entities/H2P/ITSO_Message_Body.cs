using System;
using System.Collections.Generic;

namespace Selleno.Velrirel.BeanHopper.ITSO.Entities.H2P
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    public class ITSO_Message_Body : EntityBase<ITSO_Message_Body>
    {
        private System.Collections.Generic.List<object> itemsField;

        public ITSO_Message_Body()
        {
            itemsField = new System.Collections.Generic.List<object>();
        }

        [System.Xml.Serialization.XmlElementAttribute("ITSO_Data_Frame", typeof(ITSO_Data_Frame), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ITSO_Secure_Data_Frame", typeof(ITSO_Secure_Data_Frame), Order=0)]
        public System.Collections.Generic.List<object> Items
        {
            get
            {
                return itemsField;
            }
            set
            {
                itemsField = value;
            }
        }
    }
}
