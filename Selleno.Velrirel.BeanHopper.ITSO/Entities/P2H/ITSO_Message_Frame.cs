using System.Linq;
using System.Text;

namespace Selleno.Velrirel.BeanHopper.ITSO.Entities.P2H
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    public class ITSO_Message_Frame : EntityBase<ITSO_Message_Frame>
    {
        private ITSO_Batch_Header iTSO_Batch_HeaderField;
        private System.Collections.Generic.List<object> iTSO_Message_BodyField;

        public string ToTransmissionFormat(ITSO_POST_to_HOPS_File file)
        {
            var sb = new StringBuilder();
            sb.AppendFormat("{0},{1}", ITSO_Batch_Header.ITSO_Originator, ITSO_Batch_Header.ITSO_Recipient);

            if (file.ITSO_Message_Header.ITSO_Message_Class == "1" && !string.IsNullOrEmpty(ITSO_Batch_Header.ITSO_IBatch_Header))
            {
                sb.AppendFormat(",{0}", ITSO_Batch_Header.ITSO_IBatch_Header);
            }

            foreach (object o in ITSO_Message_Body)
            {
                if (o.GetType() == typeof(ITSO_Data_Frame))
                {
                    ITSO_Data_Frame dataFrame = (ITSO_Data_Frame)o;

                    string destinationString = dataFrame.ITSO_Data_Block.ITSO_Destination
                                                .Aggregate("", (current, e) => current + e + ",");

                    sb.AppendFormat(",{0},{1},{2},{3},{4},{5}{6},{7},{8},{9},{10},{11}",
                                    dataFrame.ITSO_Message_Code, dataFrame.ITSO_DTS,
                                    dataFrame.ITSO_Data_Block.ITSO_DB_Len,
                                    dataFrame.ITSO_Data_Block.ITSO_Num_Data_Elements,
                                    dataFrame.ITSO_Data_Block.ITSO_Dest_Count,
                                    destinationString,
                                    dataFrame.ITSO_Data_Block.ITSO_Data,
                                    dataFrame.ITSO_DF_Trailer.ITSO_Trailer_Length,
                                    dataFrame.ITSO_DF_Trailer.ITSO_KID, dataFrame.ITSO_DF_Trailer.ITSO_SealerID,
                                    dataFrame.ITSO_DF_Trailer.ITSO_Seq_Num,
                                    dataFrame.ITSO_DF_Trailer.ITSO_Seal);
                    
                }
                if (o.GetType() == typeof(ITSO_Secure_Data_Frame))
                {
                    ITSO_Secure_Data_Frame dataFrame = (ITSO_Secure_Data_Frame)o;
                    sb.AppendFormat(",{0}", dataFrame.Item);
                }
            }
            return sb.ToString();
        }

        public ITSO_Message_Frame()
        {
            iTSO_Message_BodyField = new System.Collections.Generic.List<object>();
            iTSO_Batch_HeaderField = new ITSO_Batch_Header();
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public ITSO_Batch_Header ITSO_Batch_Header
        {
            get
            {
                return iTSO_Batch_HeaderField;
            }
            set
            {
                iTSO_Batch_HeaderField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("ITSO_Secure_Data_Frame", typeof(ITSO_Secure_Data_Frame), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ITSO_Data_Frame", typeof(ITSO_Data_Frame), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayAttribute(Order=1)]
        public System.Collections.Generic.List<object> ITSO_Message_Body
        {
            get
            {
                return iTSO_Message_BodyField;
            }
            set
            {
                iTSO_Message_BodyField = value;
            }
        }
    }
}
