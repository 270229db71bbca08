namespace Selleno.Velrirel.Barista.Communications {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    public class Session : EntityBase<Session>
    {
        
        private SessionStatus sessionStatusField;
        
        private object lastErrorField;
        
        private System.Collections.Generic.List<ChangeMade> changesListField;
        
        private string sessionKeyField;
        
        private string beanHopperSessionKeyField;
        
        private bool localField;
        
        private string originField;
        
        private string iSRNField;
        
        private System.DateTime lastResponseField;
        
        private System.DateTime startTimeField;
        
        private System.DateTime endTimeField;
        
        private string cardReaderField;
        
        private string sourceIpField;
        
        private string beanHopperAddressField;
        
        private System.DateTime lastStatusChangeField;
        
        private bool warnedAboutWriteErrorsField;
        
        private bool includeCyclicLogField;

        public Session()
        {
            this.changesListField = new System.Collections.Generic.List<ChangeMade>();
        }

        [System.NonSerialized]
        [XmlIgnore]
        public IdentifyCardRequest IdentifyCardRequest;

        [System.NonSerialized]
        [XmlIgnore]
        public Velrirel.BeanHopper.BeanHopperServiceClasses.XSD.RequiredPermissions RequiredPermissions;

        [System.NonSerialized]
        [XmlIgnore]
        public ModifyCardRequest ModifyCardRequest;

        [System.NonSerialized]
        [XmlIgnore]
        public Velrirel.BeanHopper.BeanHopperServiceClasses.XSD.ModifyShellImageResponse ModifyCardResponse;

        [System.NonSerialized]
        [XmlIgnore]
        public Velrirel.Core.Helpers.DesfireHelper DesfireHelper;

        [System.NonSerialized]
        [XmlIgnore]
        public System.Collections.Generic.List<APDUCommand> PendingAPDUs;

        [System.NonSerialized]
        [XmlIgnore]
        public Velrirel.BeanHopper.BeanHopperServiceClasses.XSD.CreateShellResponse CreateShellResponse;

        private BeanHopperCaller _beanHopperCaller;

        /// <remarks/>
        public SessionStatus SessionStatus
        {
            get
            {
                return this.sessionStatusField;
            }
            set
            {
                if (!this.sessionStatusField.Equals(value))
                {
                    this.sessionStatusField = value;
                    this.OnPropertyChanged("SessionStatus");
                }
            }
        }

        /// <remarks/>
        public object LastError
        {
            get
            {
                return this.lastErrorField;
            }
            set
            {
                if ((this.lastErrorField == null) || 
                        (this.lastErrorField.Equals(value) != true))
                {
                    this.lastErrorField = value;
                    this.OnPropertyChanged("LastError");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ChangeMade", IsNullable=false)]
        public System.Collections.Generic.List<ChangeMade> ChangesList
        {
            get
            {
                return this.changesListField;
            }
            set
            {
                if ((this.changesListField == null) || 
                        (this.changesListField.Equals(value) != true))
                {
                    this.changesListField = value;
                    this.OnPropertyChanged("ChangesList");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SessionKey
        {
            get
            {
                return this.sessionKeyField;
            }
            set
            {
                if ((this.sessionKeyField == null) || 
                        (this.sessionKeyField.Equals(value) != true))
                {
                    this.sessionKeyField = value;
                    this.OnPropertyChanged("SessionKey");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string BeanHopperSessionKey
        {
            get
            {
                return this.beanHopperSessionKeyField;
            }
            set
            {
                if ((this.beanHopperSessionKeyField == null) || 
                        (this.beanHopperSessionKeyField.Equals(value) != true))
                {
                    this.beanHopperSessionKeyField = value;
                    this.OnPropertyChanged("BeanHopperSessionKey");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Local
        {
            get
            {
                return this.localField;
            }
            set
            {
                if (this.localField.Equals(value) != true)
                {
                    this.localField = value;
                    this.OnPropertyChanged("Local");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Origin
        {
            get
            {
                return this.originField;
            }
            set
            {
                if ((this.originField == null) || 
                        (this.originField.Equals(value) != true))
                {
                    this.originField = value;
                    this.OnPropertyChanged("Origin");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ISRN
        {
            get
            {
                return this.iSRNField;
            }
            set
            {
                if ((this.iSRNField == null) || 
                        (this.iSRNField.Equals(value) != true))
                {
                    this.iSRNField = value;
                    this.OnPropertyChanged("ISRN");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime LastResponse
        {
            get
            {
                return this.lastResponseField;
            }
            set
            {
                if (this.lastResponseField.Equals(value) != true)
                {
                    this.lastResponseField = value;
                    this.OnPropertyChanged("LastResponse");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime StartTime
        {
            get
            {
                return this.startTimeField;
            }
            set
            {
                if (this.startTimeField.Equals(value) != true)
                {
                    this.startTimeField = value;
                    this.OnPropertyChanged("StartTime");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime EndTime
        {
            get
            {
                return this.endTimeField;
            }
            set
            {
                if (this.endTimeField.Equals(value) != true)
                {
                    this.endTimeField = value;
                    this.OnPropertyChanged("EndTime");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CardReader
        {
            get
            {
                return this.cardReaderField;
            }
            set
            {
                if ((this.cardReaderField == null) || 
                        (this.cardReaderField.Equals(value) != true))
                {
                    this.cardReaderField = value;
                    this.OnPropertyChanged("CardReader");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SourceIp
        {
            get
            {
                return this.sourceIpField;
            }
            set
            {
                if ((this.sourceIpField == null) || 
                        (this.sourceIpField.Equals(value) != true))
                {
                    this.sourceIpField = value;
                    this.OnPropertyChanged("SourceIp");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string BeanHopperAddress
        {
            get
            {
                return this.beanHopperAddressField;
            }
            set
            {
                if ((this.beanHopperAddressField == null) || 
                        (this.beanHopperAddressField.Equals(value) != true))
                {
                    this.beanHopperAddressField = value;
                    this.OnPropertyChanged("BeanHopperAddress");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime LastStatusChange
        {
            get
            {
                return this.lastStatusChangeField;
            }
            set
            {
                if (this.lastStatusChangeField.Equals(value) != true)
                {
                    this.lastStatusChangeField = value;
                    this.OnPropertyChanged("LastStatusChange");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool WarnedAboutWriteErrors
        {
            get
            {
                return this.warnedAboutWriteErrorsField;
            }
            set
            {
                if (this.warnedAboutWriteErrorsField.Equals(value) != true)
                {
                    this.warnedAboutWriteErrorsField = value;
                    this.OnPropertyChanged("WarnedAboutWriteErrors");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IncludeCyclicLog
        {
            get
            {
                return this.includeCyclicLogField;
            }
            set
            {
                if (this.includeCyclicLogField.Equals(value) != true)
                {
                    this.includeCyclicLogField = value;
                    this.OnPropertyChanged("IncludeCyclicLog");
                }
            }
        }

        [XmlIgnore]
        public Velrirel.BeanHopper.ITSO.Shell.ITSOShell ParsedShell { get; set; }


        [XmlIgnore]
        internal CardMediaProcessors.CardMediaProcessorBase CardMediaProcessor { get; set; }

        [XmlIgnore]
        internal byte[] ExternalAuthenticationResponse { get; set; }

        [XmlIgnore]
        public bool NoVerify { get; set; }

        [XmlIgnore]
        public byte[] FilesToLoad { get; set; }

        [XmlIgnore]
        public APDUSet LastAPDUSet { get; set; }

        [XmlAttribute]
        public string Duration
        {
            get
            {
                return EndTime == DateTime.MinValue ?
                    DateTime.Now.Subtract(StartTime).TotalMilliseconds.ToString("N0") + " ms" :
                    EndTime.Subtract(StartTime).TotalMilliseconds.ToString("N0") + " ms";
            }
            set
            {
            }
        }

        [XmlIgnore]
        public bool EndTimeSpecified
        {
            get
            {
                return this.EndTime != DateTime.MinValue;
            }
        }

        [XmlIgnore]
        public int BeanHopperCallerID
        {
            get
            {
                return _beanHopperCaller == null ? 0 : _beanHopperCaller.BeanHopperCallerID;
            }
            set
            {
                //noop
            }
        }

        [XmlIgnore]
        public BeanHopperCaller BeanHopperCaller
        {
            get
            {
                if (_beanHopperCaller != null)
                {
                    return _beanHopperCaller;
                }

                lock (this)
                {
                    if (_beanHopperCaller != null)
                    {
                        return _beanHopperCaller;
                    }

                    _beanHopperCaller = Communications.StatusResponse.Current.GetBestBeanHopperCaller(this);

                    if (_beanHopperCaller == null)
                    {
                        throw new BaristaNoBeanHoppersException();
                    }

                    this.BeanHopperAddress = _beanHopperCaller.Address;
                    return _beanHopperCaller;
                }
            }
            set
            {
                _beanHopperCaller = value;
            }
        }

        [XmlIgnore]
        public Velrirel.BeanHopper.BeanHopperServiceClasses.XSD.VerifyShellImageResponse ShellVerificationResponse
        {
            get; set;
        }

        /// <summary>
        /// A helper method to set the session status and check various criteria that are used to update the session state
        /// </summary>
        /// <param name="newStatus">The new status.</param>
        public void SetStatus(SessionStatus newStatus)
        {
            if (newStatus == Communications.SessionStatus.Ended ||
               newStatus == Communications.SessionStatus.Errored ||
                newStatus == Communications.SessionStatus.Torn)
            {
                if (this.SessionStatus != Communications.SessionStatus.Ended &&
                        this.SessionStatus != Communications.SessionStatus.Errored &&
                        this.SessionStatus != Communications.SessionStatus.Torn)
                {
                    EndTime = DateTime.Now;

                    if (String.IsNullOrWhiteSpace(this.BeanHopperSessionKey) == false)
                    {
                        var request = new Velrirel.BeanHopper.BeanHopperServiceClasses.XSD.EndSessionRequest()
                        {
                            SessionKey = this.BeanHopperSessionKey,
                            SourceIpAddress = this.SourceIp
                        };

                        if (newStatus == Communications.SessionStatus.Torn || newStatus == Communications.SessionStatus.Errored)
                        {
                            request.DueToTornCommunications = true;
                        }

                        this.BeanHopperCaller.EndSession(request);
                    }
                    else
                    {
                        this.CardMediaProcessor = null;
                    }

                    _beanHopperCaller = null;
                }
            }

            if (newStatus == Communications.SessionStatus.CardIdentified)
            {
                this.EndTime = DateTime.Now;
                this.LastResponse = DateTime.Now;
            }

            this.SessionStatus = newStatus;

            this.LastStatusChange = DateTime.Now;
        }

        public void SelectBeanHopper(byte cmd, ushort oid, System.Collections.Generic.IEnumerable<Velrirel.BeanHopper.ITSO.Shell.IPEs.IPEDirectoryEntry> forDirectoryEntries)
        {
            if (this._beanHopperCaller != null)
            {
                throw new Exception("The session already has a bean hopper caller allocated");
            }

            var berthsConsidered = new Dictionary<BeanHopperCaller, Int32>();

            var berths = Communications.StatusResponse.Current.GetBeanHopperCallers(false, false);

            foreach (var b in berths)
            {
                if (b.LastStatus == null || b.LastStatus.ISAMs == null || b.LastStatus.ISAMs.Count == 0)
                {
                    continue;
                }

                var maxIpes = 0;

                foreach (var isam in b.LastStatus.ISAMs)
                {
                    var ipes = 0;

                    //skip checking ipes if the berth doesn't accept the card media.
                    if (isam.CardMediasAccepted.Any(
                        x => x.CMD == cmd && 
                        x.OID == oid) == true)
                    {
                        //work out how many ipes this berth/bean hopper could potentially support.
                        ipes = forDirectoryEntries
                            .Where(x =>
                                x.State != Velrirel.BeanHopper.ITSO.Shell.IPEs.IPEDirectoryEntry.IPEState.Unused
                                && x.TYP != 0
                                )
                                .Count(ipe => isam.Product.Any(x => x.TYP == ipe.TYP && x.PTYP == ipe.PTYP && x.OID == ipe.OID));
                    }


                    if (ipes > maxIpes)
                    {
                        maxIpes = ipes;
                    }
                }


                //only berths that support something required are considered
                if (maxIpes > 0)
                {                                     
                    berthsConsidered.Add(b, maxIpes);
                }
            }

            if (berthsConsidered.Count == 0)
            {
                //there were no Bean Hopper Callers left to service this session, raise an exception.
                throw new Exception("No Bean Hoppers available to service the request");
            }
           
            var maxProductsSupported = berthsConsidered.Max(x => x.Value);

            this._beanHopperCaller =
                berthsConsidered.Where(x => x.Value == maxProductsSupported).Select(x => x.Key)
                    .Where(x => x.Offline == false && x.Active == true).OrderBy(x => x.ServerLoad)
                    .FirstOrDefault();            
        }
    }

    /// <remarks/>
    [SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable = false)]
    public class BeanHopper : EntityBase<BeanHopper>
    {

        private string lastErrorField;

        private int beanHopperIDField;

        private string addressField;

        private System.DateTime lastResponseField;

        private int pingTimeField;

        private double serverLoadField;

        private double messagesPerMinuteField;

        private double messageQueueLengthField;

        private int iSAMCountField;

        private string statusField;

        private string versionField;

        private bool enabledField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LastError
        {
            get
            {
                return this.lastErrorField;
            }
            set
            {
                if ((this.lastErrorField == null) ||
                        (this.lastErrorField.Equals(value) != true))
                {
                    this.lastErrorField = value;
                    this.OnPropertyChanged("LastError");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int BeanHopperID
        {
            get
            {
                return this.beanHopperIDField;
            }
            set
            {
                if (this.beanHopperIDField.Equals(value) != true)
                {
                    this.beanHopperIDField = value;
                    this.OnPropertyChanged("BeanHopperID");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Address
        {
            get
            {
                return this.addressField;
            }
            set
            {
                if ((this.addressField == null) ||
                        (this.addressField.Equals(value) != true))
                {
                    this.addressField = value;
                    this.OnPropertyChanged("Address");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime LastResponse
        {
            get
            {
                return this.lastResponseField;
            }
            set
            {
                if (this.lastResponseField.Equals(value) != true)
                {
                    this.lastResponseField = value;
                    this.OnPropertyChanged("LastResponse");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int PingTime
        {
            get
            {
                return this.pingTimeField;
            }
            set
            {
                if (this.pingTimeField.Equals(value) != true)
                {
                    this.pingTimeField = value;
                    this.OnPropertyChanged("PingTime");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ServerLoad
        {
            get
            {
                return this.serverLoadField;
            }
            set
            {
                if (this.serverLoadField.Equals(value) != true)
                {
                    this.serverLoadField = value;
                    this.OnPropertyChanged("ServerLoad");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MessagesPerMinute
        {
            get
            {
                return this.messagesPerMinuteField;
            }
            set
            {
                if (this.messagesPerMinuteField.Equals(value) != true)
                {
                    this.messagesPerMinuteField = value;
                    this.OnPropertyChanged("MessagesPerMinute");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MessageQueueLength
        {
            get
            {
                return this.messageQueueLengthField;
            }
            set
            {
                if (this.messageQueueLengthField.Equals(value) != true)
                {
                    this.messageQueueLengthField = value;
                    this.OnPropertyChanged("MessageQueueLength");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ISAMCount
        {
            get
            {
                return this.iSAMCountField;
            }
            set
            {
                if (this.iSAMCountField.Equals(value) != true)
                {
                    this.iSAMCountField = value;
                    this.OnPropertyChanged("ISAMCount");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Status
        {
            get
            {
                return this.statusField;
            }
            set
            {
                if ((this.statusField == null) ||
                        (this.statusField.Equals(value) != true))
                {
                    this.statusField = value;
                    this.OnPropertyChanged("Status");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Version
        {
            get
            {
                return this.versionField;
            }
            set
            {
                if ((this.versionField == null) ||
                        (this.versionField.Equals(value) != true))
                {
                    this.versionField = value;
                    this.OnPropertyChanged("Version");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Enabled
        {
            get
            {
                return this.enabledField;
            }
            set
            {
                if (this.enabledField.Equals(value) != true)
                {
                    this.enabledField = value;
                    this.OnPropertyChanged("Enabled");
                }
            }
        }

        public bool LastErrorSpecified
        {
            get
            {
                return string.IsNullOrWhiteSpace(this.LastError) == false;
            }
        }
    }

    /// <remarks/>
    [SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute()]
    [System.Xml.Serialization.XmlRootAttribute("Products", IsNullable = false)]
    public class ProductsType : EntityBase<ProductsType>
    {

        private System.Collections.Generic.List<Product> productField;

        public ProductsType()
        {
            this.productField = new System.Collections.Generic.List<Product>();
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Product")]
        public System.Collections.Generic.List<Product> Product
        {
            get
            {
                return this.productField;
            }
            set
            {
                if ((this.productField == null) ||
                        (this.productField.Equals(value) != true))
                {
                    this.productField = value;
                    this.OnPropertyChanged("Product");
                }
            }
        }
    }
}
