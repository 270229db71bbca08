namespace Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="CreateShellResponse", Namespace="")]
    public class CreateShellResponse : EntityBase<CreateShellResponse>  {
        
        private ServerError serverErrorField;
        
        private ShellImage shellImageField;
        
        private System.Collections.Generic.List<ChangeMade> changesListField;
        
        private byte[] writeKeyField;
        
        private string sessionKeyField;
        
        private uint iINField;
        
        private ushort oIDField;
        
        private uint iSSNField;
        
        private byte cHDField;
        
        public CreateShellResponse() {
            this.changesListField = new System.Collections.Generic.List<ChangeMade>();
            this.shellImageField = new ShellImage();
            this.serverErrorField = new ServerError();
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ServerError ServerError {
            get {
                return this.serverErrorField;
            }
            set {
                this.serverErrorField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ShellImage ShellImage {
            get {
                return this.shellImageField;
            }
            set {
                this.shellImageField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ChangeMade", IsNullable=false)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<ChangeMade> ChangesList {
            get {
                return this.changesListField;
            }
            set {
                this.changesListField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="hexBinary")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] WriteKey {
            get {
                return this.writeKeyField;
            }
            set {
                this.writeKeyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SessionKey {
            get {
                return this.sessionKeyField;
            }
            set {
                this.sessionKeyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public uint IIN {
            get {
                return this.iINField;
            }
            set {
                this.iINField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ushort OID {
            get {
                return this.oIDField;
            }
            set {
                this.oIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public uint ISSN {
            get {
                return this.iSSNField;
            }
            set {
                this.iSSNField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte CHD {
            get {
                return this.cHDField;
            }
            set {
                this.cHDField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="ModifyShellImageRequest", Namespace="")]
    public class ModifyShellImageRequest : EntityBase<ModifyShellImageRequest>  {
        
        private System.Collections.Generic.List<ProductId> deleteProductsField;
        
        private System.Collections.Generic.List<CreateProduct> createProductsField;
        
        private System.Collections.Generic.List<ModifyProduct> modifyProductsField;
        
        private System.Collections.Generic.List<int> fulfilProductOrderField;
        
        private SetShellStatus setShellStatusField;
        
        private ShellImage shellImageField;
        
        private string sourceIpAddressField;
        
        private bool overrideDeleteRulesField;
        
        private string sessionKeyField;
        
        private byte[] externalAuthenticateResponseField;
        
        public ModifyShellImageRequest() {
            this.shellImageField = new ShellImage();
            this.setShellStatusField = new SetShellStatus();
            this.fulfilProductOrderField = new System.Collections.Generic.List<int>();
            this.modifyProductsField = new System.Collections.Generic.List<ModifyProduct>();
            this.createProductsField = new System.Collections.Generic.List<CreateProduct>();
            this.deleteProductsField = new System.Collections.Generic.List<ProductId>();
            this.overrideDeleteRulesField = false;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ProductId", IsNullable=false)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<ProductId> DeleteProducts {
            get {
                return this.deleteProductsField;
            }
            set {
                this.deleteProductsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ProductToCreate", IsNullable=false)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<CreateProduct> CreateProducts {
            get {
                return this.createProductsField;
            }
            set {
                this.createProductsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ProductToModify", IsNullable=false)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<ModifyProduct> ModifyProducts {
            get {
                return this.modifyProductsField;
            }
            set {
                this.modifyProductsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("FulfilProductOrder")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<int> FulfilProductOrder {
            get {
                return this.fulfilProductOrderField;
            }
            set {
                this.fulfilProductOrderField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SetShellStatus SetShellStatus {
            get {
                return this.setShellStatusField;
            }
            set {
                this.setShellStatusField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ShellImage ShellImage {
            get {
                return this.shellImageField;
            }
            set {
                this.shellImageField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SourceIpAddress {
            get {
                return this.sourceIpAddressField;
            }
            set {
                this.sourceIpAddressField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool OverrideDeleteRules {
            get {
                return this.overrideDeleteRulesField;
            }
            set {
                this.overrideDeleteRulesField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SessionKey {
            get {
                return this.sessionKeyField;
            }
            set {
                this.sessionKeyField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="hexBinary")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] ExternalAuthenticateResponse {
            get {
                return this.externalAuthenticateResponseField;
            }
            set {
                this.externalAuthenticateResponseField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="ModifyShellImageResponse", Namespace="")]
    public class ModifyShellImageResponse : EntityBase<ModifyShellImageResponse> {
        
        private ServerError serverErrorField;
        
        private ShellImage shellImageField;
        
        private System.Collections.Generic.List<ChangeMade> changesListField;
        
        private System.Collections.Generic.List<string> errorsField;
        
        private System.Collections.Generic.List<string> warningsField;
        
        private string sessionKeyField;
        
        public ModifyShellImageResponse() {
            this.warningsField = new System.Collections.Generic.List<string>();
            this.errorsField = new System.Collections.Generic.List<string>();
            this.changesListField = new System.Collections.Generic.List<ChangeMade>();
            this.shellImageField = new ShellImage();
            this.serverErrorField = new ServerError();
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ServerError ServerError {
            get {
                return this.serverErrorField;
            }
            set {
                this.serverErrorField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ShellImage ShellImage {
            get {
                return this.shellImageField;
            }
            set {
                this.shellImageField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ChangeMade", IsNullable=false)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<ChangeMade> ChangesList {
            get {
                return this.changesListField;
            }
            set {
                this.changesListField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Error", IsNullable=false)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<string> Errors {
            get {
                return this.errorsField;
            }
            set {
                this.errorsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Warning", IsNullable=false)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<string> Warnings {
            get {
                return this.warningsField;
            }
            set {
                this.warningsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SessionKey {
            get {
                return this.sessionKeyField;
            }
            set {
                this.sessionKeyField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="EndSessionRequest", Namespace="")]
    public class EndSessionRequest : EntityBase<EndSessionRequest> {
        
        private string sourceIpAddressField;
        
        private string sessionKeyField;
        
        private bool dueToTornCommunicationsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SourceIpAddress {
            get {
                return this.sourceIpAddressField;
            }
            set {
                this.sourceIpAddressField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SessionKey {
            get {
                return this.sessionKeyField;
            }
            set {
                this.sessionKeyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool DueToTornCommunications {
            get {
                return this.dueToTornCommunicationsField;
            }
            set {
                this.dueToTornCommunicationsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="RaiseExceptionRequest", Namespace="")]
    public class RaiseExceptionRequest : EntityBase<RaiseExceptionRequest> {
        
        private string sourceIpAddressField;
        
        private string sessionKeyField;
        
        private byte exceptionTypeIdField;
        
        private ushort shellOIDField;
        
        private ushort iPEOIDField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SourceIpAddress {
            get {
                return this.sourceIpAddressField;
            }
            set {
                this.sourceIpAddressField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SessionKey {
            get {
                return this.sessionKeyField;
            }
            set {
                this.sessionKeyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte ExceptionTypeId {
            get {
                return this.exceptionTypeIdField;
            }
            set {
                this.exceptionTypeIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ushort ShellOID {
            get {
                return this.shellOIDField;
            }
            set {
                this.shellOIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ushort IPEOID {
            get {
                return this.iPEOIDField;
            }
            set {
                this.iPEOIDField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="StatusResponse", Namespace="")]
    public class StatusResponse : EntityBase<StatusResponse> {
        
        private System.Collections.Generic.List<ServerISAM> iSAMsField;
        
        private System.Collections.Generic.List<Session> sessionsField;
        
        private ServerStatus serverStatusField;
        
        private System.Collections.Generic.List<string> errorsField;
        
        private System.Collections.Generic.List<ClientDetails> recentClientsField;
        
        private byte[] compressionDictionaryField;
        
        private int currentConnectionsField;
        
        private string totalProcessorTimeField;
        
        private string upTimeField;
        
        private long memoryUsageField;
        
        private System.DateTime responseTimeField;
        
        private string versionField;
        
        private int auditTrailLenField;
        
        private int beanHopperIDField;
        
        public StatusResponse() {
            this.recentClientsField = new System.Collections.Generic.List<ClientDetails>();
            this.errorsField = new System.Collections.Generic.List<string>();
            this.sessionsField = new System.Collections.Generic.List<Session>();
            this.iSAMsField = new System.Collections.Generic.List<ServerISAM>();
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ServerISAM", IsNullable=false)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<ServerISAM> ISAMs {
            get {
                return this.iSAMsField;
            }
            set {
                this.iSAMsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Session", IsNullable=false)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Session> Sessions {
            get {
                return this.sessionsField;
            }
            set {
                this.sessionsField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ServerStatus ServerStatus {
            get {
                return this.serverStatusField;
            }
            set {
                this.serverStatusField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Error", typeof(string), IsNullable=false)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<string> Errors {
            get {
                return this.errorsField;
            }
            set {
                this.errorsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ClientDetails", IsNullable=false)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<ClientDetails> RecentClients {
            get {
                return this.recentClientsField;
            }
            set {
                this.recentClientsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] CompressionDictionary {
            get {
                return this.compressionDictionaryField;
            }
            set {
                this.compressionDictionaryField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int CurrentConnections {
            get {
                return this.currentConnectionsField;
            }
            set {
                this.currentConnectionsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="duration")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TotalProcessorTime {
            get {
                return this.totalProcessorTimeField;
            }
            set {
                this.totalProcessorTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="duration")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UpTime {
            get {
                return this.upTimeField;
            }
            set {
                this.upTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long MemoryUsage {
            get {
                return this.memoryUsageField;
            }
            set {
                this.memoryUsageField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ResponseTime {
            get {
                return this.responseTimeField;
            }
            set {
                this.responseTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int AuditTrailLen {
            get {
                return this.auditTrailLenField;
            }
            set {
                this.auditTrailLenField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int BeanHopperID {
            get {
                return this.beanHopperIDField;
            }
            set {
                this.beanHopperIDField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="ServerISAM", Namespace="")]
    public class ServerISAM : EntityBase<ServerISAM> {
        
        private ISAMStatus iSAMStatusField;
        
        private Batches batchesField;
        
        private System.Collections.Generic.List<Product> productField;
        
        private System.Collections.Generic.List<CardMediaAccepted> cardMediasAcceptedField;
        
        private string iSAMIDField;
        
        private int messagesField;
        
        private int lastSessionDurationField;
        
        private string currentBatchHdrField;
        
        private int batchesSentToHopsField;
        
        private int batchesToSendToHopsField;
        
        private bool inErrorConditionField;
        
        private bool iPELimitsWarningField;
        
        private System.DateTime iSAMExpiryDateField;
        
        private System.DateTime sessionStartDateField;
        
        private string sessionKeyField;
        
        private int sessionCountField;
        
        public ServerISAM() {
            this.cardMediasAcceptedField = new System.Collections.Generic.List<CardMediaAccepted>();
            this.productField = new System.Collections.Generic.List<Product>();
            this.batchesField = new Batches();
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ISAMStatus ISAMStatus {
            get {
                return this.iSAMStatusField;
            }
            set {
                this.iSAMStatusField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Batches Batches {
            get {
                return this.batchesField;
            }
            set {
                this.batchesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Product")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Product> Product {
            get {
                return this.productField;
            }
            set {
                this.productField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("CardMediaAccepted", IsNullable=false)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<CardMediaAccepted> CardMediasAccepted {
            get {
                return this.cardMediasAcceptedField;
            }
            set {
                this.cardMediasAcceptedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ISAMID {
            get {
                return this.iSAMIDField;
            }
            set {
                this.iSAMIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Messages {
            get {
                return this.messagesField;
            }
            set {
                this.messagesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int LastSessionDuration {
            get {
                return this.lastSessionDurationField;
            }
            set {
                this.lastSessionDurationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CurrentBatchHdr {
            get {
                return this.currentBatchHdrField;
            }
            set {
                this.currentBatchHdrField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int BatchesSentToHops {
            get {
                return this.batchesSentToHopsField;
            }
            set {
                this.batchesSentToHopsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int BatchesToSendToHops {
            get {
                return this.batchesToSendToHopsField;
            }
            set {
                this.batchesToSendToHopsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool InErrorCondition {
            get {
                return this.inErrorConditionField;
            }
            set {
                this.inErrorConditionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IPELimitsWarning {
            get {
                return this.iPELimitsWarningField;
            }
            set {
                this.iPELimitsWarningField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ISAMExpiryDate {
            get {
                return this.iSAMExpiryDateField;
            }
            set {
                this.iSAMExpiryDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime SessionStartDate {
            get {
                return this.sessionStartDateField;
            }
            set {
                this.sessionStartDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SessionKey {
            get {
                return this.sessionKeyField;
            }
            set {
                this.sessionKeyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SessionCount {
            get {
                return this.sessionCountField;
            }
            set {
                this.sessionCountField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="Batches", Namespace="")]
    public class Batches : EntityBase<Batches> {
        
        private System.Collections.Generic.List<Batch> fromISAMField;
        
        private System.Collections.Generic.List<Batch> fromStoreField;
        
        public Batches() {
            this.fromStoreField = new System.Collections.Generic.List<Batch>();
            this.fromISAMField = new System.Collections.Generic.List<Batch>();
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Batch", typeof(Batch), IsNullable=false)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Batch> FromISAM {
            get {
                return this.fromISAMField;
            }
            set {
                this.fromISAMField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Batch", typeof(Batch), IsNullable=false)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Batch> FromStore {
            get {
                return this.fromStoreField;
            }
            set {
                this.fromStoreField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="CardMediaAccepted", Namespace="")]
    public class CardMediaAccepted : EntityBase<CardMediaAccepted> {
        
        private byte cMDField;
        
        private uint iINField;
        
        private ushort oIDField;
        
        private uint iSSNsAvailableField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte CMD {
            get {
                return this.cMDField;
            }
            set {
                this.cMDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public uint IIN {
            get {
                return this.iINField;
            }
            set {
                this.iINField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ushort OID {
            get {
                return this.oIDField;
            }
            set {
                this.oIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public uint ISSNsAvailable {
            get {
                return this.iSSNsAvailableField;
            }
            set {
                this.iSSNsAvailableField = value;
            }
        }
    }
}
