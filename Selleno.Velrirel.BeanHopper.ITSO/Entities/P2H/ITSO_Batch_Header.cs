using Selleno.Velrirel.Core.Helpers;

namespace Selleno.Velrirel.BeanHopper.ITSO.Entities.P2H
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    public class ITSO_Batch_Header : EntityBase<ITSO_Batch_Header>
    {
        private string iTSO_Message_CRCField;
        private string iTSO_OriginatorField;
        private string iTSO_RecipientField;
        private string iTSO_IBatch_HeaderField;

        public string SequenceNumber
        {
            get
            {
                if (!string.IsNullOrEmpty(ITSO_IBatch_Header) && ITSO_IBatch_Header.Length >= 14)
                {
                    return ITSO_IBatch_Header.Substring(8, 6);
                }
                return string.Empty;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ITSO_Message_CRC {get;set;}
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string ITSO_Originator {get;set;}
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string ITSO_Recipient {get;set;}
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string ITSO_IBatch_Header {get;set;}
    }
}
