using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Selleno.Velrirel.BeanHopper.ITSO.Entities.P2H
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    public class ITSO_Data_Block : EntityBase<ITSO_Data_Block>
    {
        private string iTSO_DB_LenField;
        private string iTSO_Num_Data_ElementsField;
        private string iTSO_Dest_CountField;
        private System.Collections.Generic.List<string> iTSO_DestinationField;
        private string iTSO_DataField;

        public string ToTransmissionFormat()
        {
            var sb = new StringBuilder();
            sb.AppendFormat("{0},{1},{2},{3}{4}",
                            ITSO_DB_Len,
                            ITSO_Num_Data_Elements,
                            ITSO_Dest_Count,
                            ITSO_Destination.Aggregate("", (current, e) => current + e + ","),
                            ITSO_Data);

            return sb.ToString();
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ITSO_DB_Len {get;set;}
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string ITSO_Num_Data_Elements {get;set;}
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string ITSO_Dest_Count {get;set;}
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string ITSO_Data {get;set;}

        public ITSO_Data_Block()
        {
            iTSO_DestinationField = new List<string>();
        }

        [System.Xml.Serialization.XmlElementAttribute("ITSO_Destination", Order=3)]
        public System.Collections.Generic.List<string> ITSO_Destination
        {
            get { return iTSO_DestinationField; }
            set { iTSO_DestinationField = value; }
        }

    }
}
