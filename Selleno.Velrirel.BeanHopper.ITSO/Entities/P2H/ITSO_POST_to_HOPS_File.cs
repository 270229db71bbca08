using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Linq;
using System.Text;
using Selleno.Velrirel.Core.Helpers;

namespace Selleno.Velrirel.BeanHopper.ITSO.Entities.P2H
{
    /// <summary>
    /// Define a set of extended functions over top of the xsd.exe generated code
    /// </summary>
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable = false)]
    public class ITSO_POST_to_HOPS_File : EntityBase<ITSO_POST_to_HOPS_File>, IComparable
    {
        /// <summary>
        /// The prefix applied to all class 0 files
        /// </summary>
        public const string CLASSZERO_FILE_PREFIX = "C0_P2H_";

        /// <summary>
        /// The prefix applied to all class 1 files
        /// </summary>
        public const string CLASSONE_FILE_PREFIX = "C1_P2H_";

        /// <summary>
        /// The prefix applied to all class 2 files
        /// </summary>
        public const string CLASSTWO_FILE_PREFIX = "C2_P2H_";

        /// <summary>
        /// The prefix applied to all class 3 files
        /// </summary>
        public const string CLASSTHREE_FILE_PREFIX = "C3_P2H_";

        private static readonly Common.Logging.ILog Log = Common.Logging.LogManager.GetLogger(typeof(ITSO_POST_to_HOPS_File));

        #region Declare Internal Variables

        [XmlIgnore]
        private string _fullStorePath;
        
        private ITSO_Message_Header iTSO_Message_HeaderField;
        private ITSO_Message_Frame iTSO_Message_FrameField;
        [XmlIgnore]
        private string _fileName = string.Empty;

        #endregion

        public ITSO_POST_to_HOPS_File(ISAMParts.ISAMBatchHeaderRecord batch)
        {
            iTSO_Message_FrameField = new ITSO_Message_Frame();
            iTSO_Message_HeaderField = new ITSO_Message_Header();
            ITSO_Message_Header.ITSO_Message_Version = "2";

            ISAMParts.TransactionRecord firstTrans = batch.Transactions.FirstOrDefault();
            if (firstTrans == null)
                throw new NotSupportedException("Cannot create a POST to HOPS file without transactions");
            
            ITSO_Message_Header.ITSO_Message_Class = MessageClassification.MessageCodeToClass(firstTrans.ParseMessage().MessageCode).ToString("N0");

            ITSO_Message_Frame.ITSO_Batch_Header.ITSO_Originator = ByteArrayHelper.ByteArrayToHexString(firstTrans.SealerID);
            ITSO_Message_Frame.ITSO_Batch_Header.ITSO_Recipient = ByteArrayHelper.ByteArrayToHexString(firstTrans.SealerID);
            ITSO_Message_Frame.ITSO_Batch_Header.ITSO_Recipient = ITSO_Message_Frame.ITSO_Batch_Header.ITSO_Recipient.Substring(0, 10) + "0000";
            ITSO_Message_Frame.ITSO_Batch_Header.ITSO_IBatch_Header = ByteArrayHelper.ByteArrayToHexString(batch.IBatchHeader);

            foreach (var transactionRecord in batch.Transactions)
            {
                try
                {
                    var dataFrame = new ITSO_Data_Frame();
                    dataFrame.ITSO_Message_Code = transactionRecord.ParseMessage().MessageCode.ToString("X4");
                    dataFrame.ITSO_DTS = transactionRecord.ParsedMessage.TransactionDTS.ToString("X6");
                    dataFrame.ITSO_Data_Block.ITSO_DB_Len = ByteArrayHelper.ByteArrayToHexString(transactionRecord.DataBlockLength);
                    if (transactionRecord.Destinations.Length == 0)
                    {
                        // warning for debug purposes
                        Log.WarnFormat("Transaction Record found without any destinations");
                    }
                    dataFrame.ITSO_Data_Block.ITSO_Data = transactionRecord.ParsedMessage.ToTransmissionFormat();
                    dataFrame.ITSO_Data_Block.ITSO_Num_Data_Elements = transactionRecord.ParsedMessage.DataElements.ToString("X2");
                    dataFrame.ITSO_Data_Block.ITSO_Dest_Count = transactionRecord.Destinations.Length.ToString("X2");
                    dataFrame.ITSO_Data_Block.ITSO_Destination = new System.Collections.Generic.List<string>();
                    foreach (var destination in transactionRecord.Destinations)
                    {
                        dataFrame.ITSO_Data_Block.ITSO_Destination.Add(destination.ToString());
                    }
                    dataFrame.ITSO_DF_Trailer.ITSO_Trailer_Length = transactionRecord.TrailerLength.ToString("X2");
                    dataFrame.ITSO_DF_Trailer.ITSO_KID = transactionRecord.KID.ToString("X2");
                    dataFrame.ITSO_DF_Trailer.ITSO_SealerID = ByteArrayHelper.ByteArrayToHexString(transactionRecord.SealerID);
                    dataFrame.ITSO_DF_Trailer.ITSO_Seq_Num = transactionRecord.SequenceNumber.ToString("X6");
                    dataFrame.ITSO_DF_Trailer.ITSO_Seal = ByteArrayHelper.ByteArrayToHexString(transactionRecord.Seal);
                    ITSO_Message_Frame.ITSO_Message_Body.Add(dataFrame);
                }
                catch (Exception ex)
                {
                    Log.Error("Problem recreating batch message from data within ISAM", ex);
                    throw;
                }
            }

            ITSO_Message_Frame.ITSO_Batch_Header.ITSO_Message_CRC = CalculateCRC();
        }

        public ITSO_POST_to_HOPS_File(ISAMParts.TransactionRecord transactionRecord)
        {
            iTSO_Message_FrameField = new ITSO_Message_Frame();
            iTSO_Message_HeaderField = new ITSO_Message_Header();
            ITSO_Message_Header.ITSO_Message_Version = "2";
            ITSO_Message_Header.ITSO_Message_Class = MessageClassification.MessageCodeToClass(transactionRecord.MessageCode).ToString("N0");

            ITSO_Message_Frame.ITSO_Batch_Header.ITSO_Originator = ByteArrayHelper.ByteArrayToHexString(transactionRecord.SealerID);
            ITSO_Message_Frame.ITSO_Batch_Header.ITSO_Recipient = ByteArrayHelper.ByteArrayToHexString(transactionRecord.SealerID);
            ITSO_Message_Frame.ITSO_Batch_Header.ITSO_Recipient = ITSO_Message_Frame.ITSO_Batch_Header.ITSO_Recipient.Substring(0, 10) + "0000";

            if (transactionRecord.IBatchHeader != null && transactionRecord.IBatchHeader.Length > 0)
            {
                ITSO_Message_Frame.ITSO_Batch_Header.ITSO_IBatch_Header = ByteArrayHelper.ByteArrayToHexString(transactionRecord.IBatchHeader);
            }
            
            var dataFrame = new ITSO_Data_Frame();
            ITSO_Message_Frame.ITSO_Message_Body.Add(dataFrame);
            dataFrame.ITSO_Message_Code = transactionRecord.ParseMessage().MessageCode.ToString("X4");
            dataFrame.ITSO_DTS = transactionRecord.ParsedMessage.TransactionDTS.ToString("X6");
            dataFrame.ITSO_Data_Block.ITSO_DB_Len = ByteArrayHelper.ByteArrayToHexString(transactionRecord.DataBlockLength);
            // HOTFIX
            if (transactionRecord.MessageCode == 0x0207)
            {
                transactionRecord.ParseMessage().ToTransmissionFormat();
            }
            dataFrame.ITSO_Data_Block.ITSO_Num_Data_Elements = transactionRecord.ParsedMessage.DataElements.ToString("X2");
            dataFrame.ITSO_Data_Block.ITSO_Dest_Count = transactionRecord.Destinations.Length.ToString("X2");
            dataFrame.ITSO_Data_Block.ITSO_Destination = new System.Collections.Generic.List<string>();
            foreach (var destination in transactionRecord.Destinations)
            {
                dataFrame.ITSO_Data_Block.ITSO_Destination.Add(destination.ToString());
            }
            dataFrame.ITSO_Data_Block.ITSO_Data = transactionRecord.ParsedMessage.ToTransmissionFormat();
            dataFrame.ITSO_DF_Trailer.ITSO_Trailer_Length = transactionRecord.TrailerLength.ToString("X2");
            dataFrame.ITSO_DF_Trailer.ITSO_KID = transactionRecord.KID.ToString("X2");
            dataFrame.ITSO_DF_Trailer.ITSO_SealerID = ByteArrayHelper.ByteArrayToHexString(transactionRecord.SealerID);
            dataFrame.ITSO_DF_Trailer.ITSO_Seq_Num = transactionRecord.SequenceNumber.ToString("X6");
            dataFrame.ITSO_DF_Trailer.ITSO_Seal = ByteArrayHelper.ByteArrayToHexString(transactionRecord.Seal);

            dataFrame.BeanHopperSequenceNumber = transactionRecord.BeanHopperSequenceNumber;
            
            ITSO_Message_Frame.ITSO_Batch_Header.ITSO_Message_CRC = CalculateCRC();
        }

        public ITSO_POST_to_HOPS_File()
        {
            iTSO_Message_FrameField = new ITSO_Message_Frame();
            iTSO_Message_HeaderField = new ITSO_Message_Header();
        }

        [XmlIgnore]
        private static DTDValues _dtdValues = null;

        [XmlIgnore]
        public static DTDValues DTDValues
        {
            get
            {
                return (_dtdValues ?? (_dtdValues = new DTDValues()
                                                        {
                                                            DocType = "ITSO_POST_to_HOPS_File",
                                                            PublicIdentifier = "-//ITSO//ITSO POST to HOPS File//EN",
                                                            SystemIdentifier = "http://www.itso.org.uk/DTD/post_to_hops_v1.dtd",
                                                            DTDResource = @"Selleno.Velrirel.BeanHopper.ITSO.Entities.P2H.post_to_hops_v1.dtd"
                                                        }));
            }
        }

        [XmlIgnore]
        public string Filename
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        [XmlIgnore]
        public string FullStorePath
        {
            get { return _fullStorePath; }
            set { _fullStorePath = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public ITSO_Message_Header ITSO_Message_Header
        {
            get
            {
                return iTSO_Message_HeaderField;
            }
            set
            {
                iTSO_Message_HeaderField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public ITSO_Message_Frame ITSO_Message_Frame
        {
            get
            {
                return iTSO_Message_FrameField;
            }
            set
            {
                iTSO_Message_FrameField = value;
            }
        }


        public string CalculateCRC()
        {
            var crcCalculator = new ITSOFileCRCCalculator();

            string transmissionString = this.ITSO_Message_Frame.ToTransmissionFormat(this);
            byte[] transmissionBytes = Encoding.ASCII.GetBytes(transmissionString);

            crcCalculator.UpdateCRC(transmissionBytes);
            int lsb = crcCalculator.CRC & 0xFF;
            int msb = crcCalculator.CRC >> 8;

            return lsb.ToString("X2") + msb.ToString("X2");
        }

        public int CompareTo(object obj)
        {
            if (obj == null) return 1;

            if (obj.GetType() != typeof(ITSO_POST_to_HOPS_File))
                return 1;

            return Filename.CompareTo(((ITSO_POST_to_HOPS_File)obj).Filename);
        }

    }
}
