using System;
using Selleno.Velrirel.BeanHopper.ITSO.ISAMParts;

namespace Selleno.Velrirel.BeanHopper.ITSO.Entities.H2P
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    public class ITSO_Secure_Data_Frame : EntityBase<ITSO_Secure_Data_Frame>
    {
        private string iTSO_SDFField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ITSO_SDF { get; set; }

        public byte TDF
        {
            get
            {
                byte result;
                if (!string.IsNullOrEmpty(TypeOfData) &&
                    byte.TryParse(TypeOfData,
                                  System.Globalization.NumberStyles.HexNumber,
                                  System.Globalization.CultureInfo.InvariantCulture,
                                  out result))
                {
                    return result;
                }
                return 0x00;
            }
        }

        public string TypeOfData
        {
            get
            {
                if (!string.IsNullOrEmpty(ITSO_SDF) && ITSO_SDF.Length >= 2)
                {
                    return ITSO_SDF.Substring(0, 2);
                }
                return null;
            }
        }

        public string EncryptionType
        {
            get
            {
                if (!string.IsNullOrEmpty(ITSO_SDF) && ITSO_SDF.Length >= 4)
                {
                    return ITSO_SDF.Substring(2, 2);
                }
                return null;
            }
        }

        public string KeyId
        {
            get
            {
                if (!string.IsNullOrEmpty(ITSO_SDF) && ITSO_SDF.Length >= 6)
                {
                    return ITSO_SDF.Substring(4, 2);
                }
                return null;
            }
        }

        public ulong S
        {
            get
            {
                ulong result;
                if (!string.IsNullOrEmpty(Origin) &&
                    ulong.TryParse(Origin,
                                  System.Globalization.NumberStyles.HexNumber,
                                  System.Globalization.CultureInfo.InvariantCulture,
                                  out result))
                {
                    return result;
                }
                return 0x00000000;
            }
        }

        public string Origin
        {
            get
            {
                if (!string.IsNullOrEmpty(ITSO_SDF) && ITSO_SDF.Length > 44)
                {
                    return ITSO_SDF.Substring(30, 14);
                }
                return null;
            }
        }
        public string Destination
        {
            get
            {
                if (!string.IsNullOrEmpty(ITSO_SDF) && ITSO_SDF.Length > 30)
                {
                    return ITSO_SDF.Substring(16, 14);
                }
                return null;
            }
        }
        public string DTS
        {
            get
            {
                if (!string.IsNullOrEmpty(ITSO_SDF) && ITSO_SDF.Length > 12)
                {
                    return ITSO_SDF.Substring(6, 6);
                }
                return null;
            }
        }
        public uint FTS
        {
            get
            {
                uint result;
                if (!string.IsNullOrEmpty(FileTransferSequence) &&
                    uint.TryParse(FileTransferSequence,
                                  System.Globalization.NumberStyles.HexNumber,
                                  System.Globalization.CultureInfo.InvariantCulture,
                                  out result))
                {
                    return result;
                }
                return 0x00000000;
            }
        }
        public string FileTransferSequence
        {
            get
            {
                if (!string.IsNullOrEmpty(ITSO_SDF) && ITSO_SDF.Length > 50)
                {
                    return ITSO_SDF.Substring(44, 6);
                }
                return null;
            }
        }
        public bool IsDTSUpdateFrame
        {
            get { return (TDF & 0x04) != 0; }
        }

        public string DTS_DecimalFormatted()
        {
            if (!string.IsNullOrEmpty(DTS))
            {
                return int.Parse(DTS, System.Globalization.NumberStyles.HexNumber).ToString("00000000");
            }
            return string.Empty;
        }

        public string FTS_DecimalFormatted()
        {
            if (!string.IsNullOrEmpty(FileTransferSequence))
            {
                return int.Parse(FileTransferSequence, System.Globalization.NumberStyles.HexNumber).ToString("00000000");
            }
            return string.Empty;
        }
    }
}
