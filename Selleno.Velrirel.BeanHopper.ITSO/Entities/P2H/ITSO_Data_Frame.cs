using Selleno.Velrirel.Core.Helpers;
using System.Xml.Serialization;
using System;

namespace Selleno.Velrirel.BeanHopper.ITSO.Entities.P2H
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    public class ITSO_Data_Frame : EntityBase<ITSO_Data_Frame>
    {
        private string iTSO_Message_CodeField;
        private string iTSO_DTSField;
        private ITSO_Data_Block iTSO_Data_BlockField;
        private ITSO_DF_Trailer iTSO_DF_TrailerField;

        /// <summary>
        /// The sequence number which is 'locally' unique. A larger value indicates a later transaction.
        /// It is the value that the BeanHopper uses internally to check the order of transactions
        /// from centrally stored files in the event that it has found an earlier sequence number transaction.
        /// </summary>
        [XmlIgnore]
        public uint BeanHopperSequenceNumber { get; set; }

        [XmlIgnore]
        public string BeanHopperSequenceHex
        {
            get
            {
                return BeanHopperSequenceNumber.ToString("X6");
            }
        }

        //    Rule is that class 0 message codes use the BeanHopper sequence otherwise
        //    the sequence number from the trailer is used.
        public string ITSO_SequenceNumber
        {
            get
            {
                ushort messageCode;
                if (ushort.TryParse(ITSO_Message_Code, System.Globalization.NumberStyles.HexNumber, null, out messageCode))
                {
                    int messageClass = MessageClassification.MessageCodeToClass(messageCode);

                    switch (messageClass)
                    {
                        case 0:
                            return BeanHopperSequenceHex;
                    }
                }
                return ITSO_DF_Trailer.ITSO_Seq_Num;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ITSO_Message_Code {get;set;}
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string ITSO_DTS {get;set;}

        public ITSO_Data_Frame()
        {
            iTSO_DF_TrailerField = new ITSO_DF_Trailer();
            iTSO_Data_BlockField = new ITSO_Data_Block();
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public ITSO_Data_Block ITSO_Data_Block
        {
            get
            {
                return iTSO_Data_BlockField;
            }
            set
            {
                iTSO_Data_BlockField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public ITSO_DF_Trailer ITSO_DF_Trailer
        {
            get
            {
                return iTSO_DF_TrailerField;
            }
            set
            {
                iTSO_DF_TrailerField = value;
            }
        }
    }
}
