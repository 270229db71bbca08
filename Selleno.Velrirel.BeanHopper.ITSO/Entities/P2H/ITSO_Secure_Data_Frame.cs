using System;
using System.Collections.Generic;

namespace Selleno.Velrirel.BeanHopper.ITSO.Entities.P2H
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    public class ITSO_Secure_Data_Frame : EntityBase<ITSO_Secure_Data_Frame>
    {
        private string itemField;
        
        public IEnumerable<UInt16> ScriptResponses
        {
            get
            {
                if (String.IsNullOrWhiteSpace(Item) || !Item.StartsWith("FF") || Item.Length < 56) return new UInt16[0];

                int numResp = 0;
                if (!int.TryParse(Item.Substring(54,2), System.Globalization.NumberStyles.HexNumber, null, out numResp))
                    return new UInt16[0];

                var retVal = new List<UInt16>();
                for (int i = 0; i < numResp && 60 + i * 4 <= Item.Length; i++)
                {
                    UInt16 num = 0;
                    if (UInt16.TryParse(Item.Substring(56 + i * 4, 4), System.Globalization.NumberStyles.HexNumber,
                                        null, out num))
                    {
                        retVal.Add(num);
                    }
                }
                return retVal;
            }
        }

        public string DTS
        {
            get
            {
                if (!string.IsNullOrEmpty(Item) && Item.Length > 16)
                {
                    return Item.Substring(6, 6);
                }
                return null;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("ITSO_SDF_XML", typeof(string), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ITSO_SDF", typeof(string), Order=0)]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        public string Item {get;set;}

        [System.Xml.Serialization.XmlIgnore]
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public ItemChoiceType ItemElementName {get;set;}
    }
}
