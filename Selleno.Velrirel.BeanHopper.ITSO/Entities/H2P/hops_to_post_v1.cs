using System;
using System.Linq;
using System.Xml.Serialization;

namespace Selleno.Velrirel.BeanHopper.ITSO.Entities.H2P
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable = false)]
    public class ITSO_HOPS_to_POST_File : Selleno.Velrirel.BeanHopper.ITSO.Entities.EntityBase<ITSO_HOPS_to_POST_File>
    {
        
        private ITSO_Message_Header iTSO_Message_HeaderField;
        
        private ITSO_Message_Frame iTSO_Message_FrameField;

        [XmlIgnore()]
        private static DTDValues _dtdValues;

        [XmlIgnore()]
        private string _fileName = string.Empty;

        [XmlIgnore()]
        private string _fullStorePath;

        public ITSO_HOPS_to_POST_File()
        {
            this.iTSO_Message_FrameField = new ITSO_Message_Frame();
            this.iTSO_Message_HeaderField = new ITSO_Message_Header();
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public ITSO_Message_Header ITSO_Message_Header
        {
            get
            {
                return this.iTSO_Message_HeaderField;
            }
            set
            {
                this.iTSO_Message_HeaderField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public ITSO_Message_Frame ITSO_Message_Frame
        {
            get
            {
                return this.iTSO_Message_FrameField;
            }
            set
            {
                this.iTSO_Message_FrameField = value;
            }
        }

        [XmlIgnore()]
        public static DTDValues DTDValues
        {
            get
            {
                return _dtdValues ?? (_dtdValues = new DTDValues
                {
                    DocType = "ITSO_HOPS_to_POST_File",
                    PublicIdentifier = "-//ITSO//ITSO HOPS to POST File//EN",
                    SystemIdentifier = "http://www.itso.org.uk/DTD/hops_to_post_v1.dtd",
                    DTDResource = "Selleno.Velrirel.BeanHopper.ITSO.Entities.H2P.hops_to_post_v1.dtd"
                });
            }
        }

        [XmlIgnore()]
        public string Filename
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        [XmlIgnore()]
        public string FullStorePath
        {
            get { return _fullStorePath; }
            set { _fullStorePath = value; }
        }

        public string CalculateCRC()
        {
            Selleno.Velrirel.Core.Helpers.ITSOFileCRCCalculator crcCalculator = new Selleno.Velrirel.Core.Helpers.ITSOFileCRCCalculator();
            string transmitString = this.ITSO_Message_Frame.ToTransmissionFormat(this);
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(transmitString);
            crcCalculator.UpdateCRC(bytes);
            int crc1 = crcCalculator.CRC & 0xff;
            return crc1.ToString("X2") + (crcCalculator.CRC >> 8).ToString("X2");
        }

    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable = false)]
    public class ITSO_Message_Header : Selleno.Velrirel.BeanHopper.ITSO.Entities.EntityBase<ITSO_Message_Header>
    {
        
        private string iTSO_Message_VersionField;
        
        private string iTSO_Message_ClassField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public string ITSO_Message_Version { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public string ITSO_Message_Class { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable = false)]
    public class ITSO_Message_Frame : Selleno.Velrirel.BeanHopper.ITSO.Entities.EntityBase<ITSO_Message_Frame>
    {
        
        private ITSO_Batch_Header iTSO_Batch_HeaderField;
        
        private System.Collections.Generic.List<object> iTSO_Message_BodyField;

        public ITSO_Message_Frame()
        {
            this.iTSO_Message_BodyField = new System.Collections.Generic.List<object>();
            this.iTSO_Batch_HeaderField = new ITSO_Batch_Header();
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public ITSO_Batch_Header ITSO_Batch_Header
        {
            get
            {
                return this.iTSO_Batch_HeaderField;
            }
            set
            {
                this.iTSO_Batch_HeaderField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ITSO_Secure_Data_Frame", typeof(ITSO_Secure_Data_Frame), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ITSO_Data_Frame", typeof(ITSO_Data_Frame), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayAttribute(Order = 1)]
        public System.Collections.Generic.List<object> ITSO_Message_Body
        {
            get
            {
                return this.iTSO_Message_BodyField;
            }
            set
            {
                this.iTSO_Message_BodyField = value;
            }
        }

        public string ToTransmissionFormat(ITSO_HOPS_to_POST_File file)
        {
            System.Text.StringBuilder transmissionBuilder = new System.Text.StringBuilder();

            transmissionBuilder.AppendFormat("{0},{1}", ITSO_Batch_Header.ITSO_Originator, ITSO_Batch_Header.ITSO_Recipient);
            if (!string.IsNullOrEmpty(ITSO_Batch_Header.ITSO_Recipient_Type))
            {
                if (file.ITSO_Message_Header.ITSO_Message_Class == "2" || file.ITSO_Message_Header.ITSO_Message_Class == "3")
                {
                    transmissionBuilder.AppendFormat(",{0}", ITSO_Batch_Header.ITSO_Recipient_Type);
                }
            }

            if (!string.IsNullOrEmpty(ITSO_Batch_Header.ITSO_Group_Message_Seq_Num) && file.ITSO_Message_Header.ITSO_Message_Class == "3")
            {
                transmissionBuilder.AppendFormat(",{0}", ITSO_Batch_Header.ITSO_Group_Message_Seq_Num);
            }

            if (!string.IsNullOrEmpty(ITSO_Batch_Header.ITSO_ISAM_Message_Seq_Num) && file.ITSO_Message_Header.ITSO_Message_Class == "3")
            {
                transmissionBuilder.AppendFormat(",{0}", ITSO_Batch_Header.ITSO_ISAM_Message_Seq_Num);
            }

            if (file.ITSO_Message_Header.ITSO_Message_Class == "1")
            {
                // HOPS should never send Class 1 messages
                throw new System.Exception("Class 1 messages are not supported going from HOPS to POST");
            }

            foreach (Object messageBody in ITSO_Message_Body)
            {
                if (messageBody.GetType() == typeof(ITSO_Data_Frame))
                {
                    ITSO_Data_Frame frame = (ITSO_Data_Frame)messageBody;
                    string destinations = frame.ITSO_Data_Block.ITSO_Destination.Aggregate("", (current, e) => current + e + ",");

                    transmissionBuilder.AppendFormat(",{0},{1},{2},{3},{4},{5}{6},{7},{8},{9},{10},{11}", frame.ITSO_Message_Code, frame.ITSO_DTS, frame.ITSO_Data_Block.ITSO_DB_Len, frame.ITSO_Data_Block.ITSO_Num_Data_Elements, frame.ITSO_Data_Block.ITSO_Dest_Count, destinations, frame.ITSO_Data_Block.ITSO_Data, frame.ITSO_DF_Trailer.ITSO_Trailer_Length, frame.ITSO_DF_Trailer.ITSO_KID, frame.ITSO_DF_Trailer.ITSO_SealerID, frame.ITSO_DF_Trailer.ITSO_Seq_Num, frame.ITSO_DF_Trailer.ITSO_Seal);
                }
                if (messageBody.GetType() == typeof(ITSO_Secure_Data_Frame))
                {
                    ITSO_Secure_Data_Frame frame = (ITSO_Secure_Data_Frame)messageBody;
                    transmissionBuilder.AppendFormat(",{0}", frame.ITSO_SDF);
                }
            }
            return transmissionBuilder.ToString();
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable = false)]
    public class ITSO_Batch_Header : Selleno.Velrirel.BeanHopper.ITSO.Entities.EntityBase<ITSO_Batch_Header>
    {
        
        private string iTSO_Message_CRCField;
        
        private string iTSO_OriginatorField;
        
        private string iTSO_RecipientField;
        
        private string iTSO_Recipient_TypeField;
        
        private string iTSO_Group_Message_Seq_NumField;
        
        private string iTSO_ISAM_Message_Seq_NumField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public string ITSO_Message_CRC { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public string ITSO_Originator { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public string ITSO_Recipient { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        public string ITSO_Recipient_Type { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 4)]
        public string ITSO_Group_Message_Seq_Num { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 5)]
        public string ITSO_ISAM_Message_Seq_Num { get; set; }

        public bool HasIndividualRecipient
        {
            get
            {
                bool	typeIndicatesICRecipient = true;

                byte	recipientTypeValue = 0x00;
                if	(	!string.IsNullOrEmpty(this.ITSO_Recipient_Type)
                    &&	byte.TryParse(this.ITSO_Recipient_Type, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out recipientTypeValue)
                    )
                {
                    typeIndicatesICRecipient = (recipientTypeValue == 0x00);
                }

                ushort	SETIDValue;
                return	(	typeIndicatesICRecipient
                    &&	ushort.TryParse(this.ISN_ISG_SETID_Hex, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out SETIDValue)
                    &&	(SETIDValue != 0x0000)
                    );
            }
        }

        public bool IsOIDAddressed
        {
            get
            {
                bool	typeIndicatesICRecipient = true;

                byte	recipientTypeValue = 0x00;
                if	(	!string.IsNullOrEmpty(this.ITSO_Recipient_Type)
                    &&	byte.TryParse(this.ITSO_Recipient_Type, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out recipientTypeValue)
                    )
                {
                    typeIndicatesICRecipient = (recipientTypeValue == 0x00);
                }

                ushort	SETIDValue;
                return	(	typeIndicatesICRecipient
                    &&	ushort.TryParse(this.ISN_ISG_SETID_Hex, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out SETIDValue)
                    &&	(SETIDValue == 0x0000)
                    );
            }
        }

        public bool IsISAMGroupAddressed
        {
            get
            {
                byte	recipientTypeValue = 0x00;

                return(	!string.IsNullOrEmpty(this.ITSO_Recipient_Type)
                    &&	byte.TryParse(this.ITSO_Recipient_Type, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out recipientTypeValue)
                    &&	(recipientTypeValue == 0x01)
                    );
            }
        }

        public bool IsISAMSetAddressed
        {
            get
            {
                byte	recipientTypeValue = 0x00;

                return	(	!string.IsNullOrEmpty(this.ITSO_Recipient_Type)
                    &&	byte.TryParse(this.ITSO_Recipient_Type, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out recipientTypeValue)
                    &&	(recipientTypeValue == 0x02)
                    );
            }
        }

        public uint IINAddress
        {
            get
            {
                uint iinValue = 0;
                uint.TryParse(this.IINHex, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out iinValue);
                return iinValue;
            }
        }

        public string IINHex
        {
            get
            {
                return this.ITSO_Recipient.Substring(0, 6);
            }
        }

        public ushort OIDAddress
        {
            get
            {
                ushort oidValue = 0;
                ushort.TryParse(this.OIDHex, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out oidValue);
                Selleno.Velrirel.Core.Helpers.OID16 realOID = new Selleno.Velrirel.Core.Helpers.OID16(oidValue, Selleno.Velrirel.Core.Helpers.OID16.Usage.POST2POD);
                oidValue = realOID.Value;
                return oidValue;
            }
        }

        public string OIDHex
        {
            get
            {
                return this.ITSO_Recipient.Substring(6, 4);
            }
        }

        public ushort ISN_ISG_SETID
        {
            get
            {
                ushort isn_isg_SEID = 0;
                ushort.TryParse(this.ISN_ISG_SETID_Hex, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out isn_isg_SEID);
                return isn_isg_SEID;
            }
        }

        public string ISN_ISG_SETID_Hex
        {
            get
            {
                return this.ITSO_Recipient.Substring(10, 4);
            }
        }

        public uint Group_Message_Seq
        {
            get
            {
                uint groupSeq = 0;
                if (!string.IsNullOrWhiteSpace(this.ITSO_Group_Message_Seq_Num))
                {
                    uint.TryParse(this.ITSO_Group_Message_Seq_Num, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out groupSeq);
                }

                return groupSeq;
            }
        }

        public uint ISAM_Message_Seq
        {
            get
            {
                uint isamSeq = 0;
                if (!string.IsNullOrWhiteSpace(this.ITSO_ISAM_Message_Seq_Num))
                {
                    uint.TryParse(this.ITSO_ISAM_Message_Seq_Num, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out isamSeq);
                }

                return isamSeq;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable = false)]
    public class ITSO_Data_Frame : Selleno.Velrirel.BeanHopper.ITSO.Entities.EntityBase<ITSO_Data_Frame>
    {
        
        private string iTSO_Message_CodeField;
        
        private string iTSO_DTSField;
        
        private ITSO_Data_Block iTSO_Data_BlockField;
        
        private ITSO_DF_Trailer iTSO_DF_TrailerField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public string ITSO_Message_Code { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public string ITSO_DTS { get; set; }

        public ITSO_Data_Frame()
        {
            this.iTSO_DF_TrailerField = new ITSO_DF_Trailer();
            this.iTSO_Data_BlockField = new ITSO_Data_Block();
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public ITSO_Data_Block ITSO_Data_Block
        {
            get
            {
                return this.iTSO_Data_BlockField;
            }
            set
            {
                this.iTSO_Data_BlockField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        public ITSO_DF_Trailer ITSO_DF_Trailer
        {
            get
            {
                return this.iTSO_DF_TrailerField;
            }
            set
            {
                this.iTSO_DF_TrailerField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable = false)]
    public class ITSO_Data_Block : Selleno.Velrirel.BeanHopper.ITSO.Entities.EntityBase<ITSO_Data_Block>
    {
        
        private string iTSO_DB_LenField;
        
        private string iTSO_Num_Data_ElementsField;
        
        private string iTSO_Dest_CountField;
        
        private System.Collections.Generic.List<string> iTSO_DestinationField;
        
        private string iTSO_DataField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public string ITSO_DB_Len { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public string ITSO_Num_Data_Elements { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public string ITSO_Dest_Count { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ITSO_Destination", Order = 3)]
        public System.Collections.Generic.List<string> ITSO_Destination
        {
            get
            {
                return this.iTSO_DestinationField;
            }
            set
            {
                this.iTSO_DestinationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 4)]
        public string ITSO_Data { get; set; }

        public ITSO_Data_Block()
        {
            this.iTSO_DestinationField = new System.Collections.Generic.List<string>();
        }

        public string ToTransmissionFormat()
        {
            string destinations = this.ITSO_Destination.Aggregate("", (current, e) => current + e + ",");
            System.Text.StringBuilder transmissionBuilder = new System.Text.StringBuilder();
            transmissionBuilder.AppendFormat("{0},{1},{2},{3}{4}", ITSO_DB_Len, ITSO_Num_Data_Elements, ITSO_Dest_Count, destinations, ITSO_Data);
            return transmissionBuilder.ToString();
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable = false)]
    public class ITSO_DF_Trailer : Selleno.Velrirel.BeanHopper.ITSO.Entities.EntityBase<ITSO_DF_Trailer>
    {
        
        private string iTSO_Trailer_LengthField;
        
        private string iTSO_KIDField;
        
        private string iTSO_SealerIDField;
        
        private string iTSO_Seq_NumField;
        
        private string iTSO_SealField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public string ITSO_Trailer_Length { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public string ITSO_KID { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public string ITSO_SealerID { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        public string ITSO_Seq_Num { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 4)]
        public string ITSO_Seal { get; set; }
    }
}
