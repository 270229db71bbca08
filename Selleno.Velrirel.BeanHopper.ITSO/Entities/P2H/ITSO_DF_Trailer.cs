namespace Selleno.Velrirel.BeanHopper.ITSO.Entities.P2H {
    using System.Xml.Serialization;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ITSO_DF_Trailer : EntityBase<ITSO_DF_Trailer> {
        
        private string iTSO_Trailer_LengthField;
        
        private string iTSO_KIDField;
        
        private string iTSO_SealerIDField;
        
        private string iTSO_Seq_NumField;
        
        private string iTSO_SealField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ITSO_Trailer_Length {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string ITSO_KID {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string ITSO_SealerID {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string ITSO_Seq_Num {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string ITSO_Seal {
            get;
            set;
        }
    }
}
