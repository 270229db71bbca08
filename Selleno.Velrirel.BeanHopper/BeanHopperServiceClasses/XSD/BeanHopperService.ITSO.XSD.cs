namespace Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name = "AllocateISAMRequest", Namespace="")]
    public class AllocateISAMRequest: EntityBase<AllocateISAMRequest> {
        
        private System.Collections.Generic.List<Product> requiredPermissionsField;
        
        private string sourceIpAddressField;
        
        private string sessionKeyField;
        
        private byte[] shellFileField;
        
        private ulong uIDField;
        
        private byte cMDField;
        
        private byte[] challengeDataField;
        
        public AllocateISAMRequest() {
            this.requiredPermissionsField = new System.Collections.Generic.List<Product>();
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("Product", IsNullable=false)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Product> RequiredPermissions {
            get {
                return this.requiredPermissionsField;
            }
            set {
                this.requiredPermissionsField = value;
            }
        }
        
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
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="hexBinary")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] ShellFile {
            get {
                return this.shellFileField;
            }
            set {
                this.shellFileField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ulong UID {
            get {
                return this.uIDField;
            }
            set {
                this.uIDField = value;
            }
        }
        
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
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="hexBinary")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] ChallengeData {
            get {
                return this.challengeDataField;
            }
            set {
                this.challengeDataField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name = "Product", Namespace="")]
    public class Product: EntityBase<Product> {
        
        private int productIndexField;
        
        private int oIDField;
        
        private byte tYPField;
        
        private byte pTYPField;
        
        private byte iFRField;
        
        private bool sellenoSTRField;
        
        private bool creationAllowedField;
        
        private bool deletionAllowedField;
        
        private bool verificationAllowedField;
        
        private bool modificationAllowedField;
        
        private bool addValueAllowedField;
        
        private bool deductValueAllowedField;
        
        private string productNameField;
        
        private string productVariantField;
        
        private string productDescriptionField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ProductIndex {
            get {
                return this.productIndexField;
            }
            set {
                this.productIndexField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int OID {
            get {
                return this.oIDField;
            }
            set {
                this.oIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte TYP {
            get {
                return this.tYPField;
            }
            set {
                this.tYPField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte PTYP {
            get {
                return this.pTYPField;
            }
            set {
                this.pTYPField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte IFR {
            get {
                return this.iFRField;
            }
            set {
                this.iFRField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SellenoSTR {
            get {
                return this.sellenoSTRField;
            }
            set {
                this.sellenoSTRField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool CreationAllowed {
            get {
                return this.creationAllowedField;
            }
            set {
                this.creationAllowedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool DeletionAllowed {
            get {
                return this.deletionAllowedField;
            }
            set {
                this.deletionAllowedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool VerificationAllowed {
            get {
                return this.verificationAllowedField;
            }
            set {
                this.verificationAllowedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ModificationAllowed {
            get {
                return this.modificationAllowedField;
            }
            set {
                this.modificationAllowedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AddValueAllowed {
            get {
                return this.addValueAllowedField;
            }
            set {
                this.addValueAllowedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool DeductValueAllowed {
            get {
                return this.deductValueAllowedField;
            }
            set {
                this.deductValueAllowedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProductName {
            get {
                return this.productNameField;
            }
            set {
                this.productNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProductVariant {
            get {
                return this.productVariantField;
            }
            set {
                this.productVariantField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProductDescription {
            get {
                return this.productDescriptionField;
            }
            set {
                this.productDescriptionField = value;
            }
        }
        
        public bool SellenoSTRSpecified {
            get {
                return this.SellenoSTR;
            }
        }
        
        public bool ProductIndexSpecified {
            get {
                return this.ProductIndex != 0;
            }
        }
        
        public bool CreationAllowedSpecified {
            get {
                return this.CreationAllowed;
            }
        }
        
        public bool DeletionAllowedSpecified {
            get {
                return this.DeletionAllowed;
            }
        }
        
        public bool VerificationAllowedSpecified {
            get {
                return this.VerificationAllowed;
            }
        }
        
        public bool ModificationAllowedSpecified {
            get {
                return this.ModificationAllowed;
            }
        }
        
        public bool AddValueAllowedSpecified {
            get {
                return this.AddValueAllowed;
            }
        }
        
        public bool DeductValueAllowedSpecified {
            get {
                return this.DeductValueAllowed;
            }
        }
        
        public bool ProductVariantSpecified {
            get {
                return !string.IsNullOrWhiteSpace(this.ProductVariant);
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name = "AllocateISAMResponse", Namespace="")]
    public class AllocateISAMResponse: EntityBase<AllocateISAMResponse> {
        
        private ServerError serverErrorField;
        
        private string sessionKeyField;
        
        private byte[] challengeDataField;
        
        public AllocateISAMResponse() {
            this.serverErrorField = new ServerError();
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ServerError ServerError {
            get {
                return this.serverErrorField;
            }
            set {
                this.serverErrorField = value;
            }
        }
        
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
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="hexBinary")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] ChallengeData {
            get {
                return this.challengeDataField;
            }
            set {
                this.challengeDataField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name = "GenerateISRNRequest", Namespace="")]
    public class GenerateISRNRequest: EntityBase<GenerateISRNRequest> {
        
        private string sourceIpAddressField;
        
        private string sessionKeyField;
        
        private int oIDField;
        
        private byte cMDField;
        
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
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int OID {
            get {
                return this.oIDField;
            }
            set {
                this.oIDField = value;
            }
        }
        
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
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name = "GenerateISRNResponse", Namespace="")]
    public class GenerateISRNResponse: EntityBase<GenerateISRNResponse> {
        
        private ServerError serverErrorField;
        
        private string sessionKeyField;
        
        private string iSRNField;
        
        private byte[] mediaWriteKeyField;
        
        public GenerateISRNResponse() {
            this.serverErrorField = new ServerError();
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ServerError ServerError {
            get {
                return this.serverErrorField;
            }
            set {
                this.serverErrorField = value;
            }
        }
        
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
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ISRN {
            get {
                return this.iSRNField;
            }
            set {
                this.iSRNField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="hexBinary")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] MediaWriteKey {
            get {
                return this.mediaWriteKeyField;
            }
            set {
                this.mediaWriteKeyField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name = "VerifyShellImageRequest", Namespace="")]
    public class VerifyShellImageRequest: EntityBase<VerifyShellImageRequest> {
        
        private ShellImage shellImageField;
        
        private string sourceIpAddressField;
        
        private bool ignoreFailedSealsField;
        
        private string sessionKeyField;
        
        private byte[] externalAuthenticateResponseField;
        
        private bool doNotCheckFulfilmentServicesField;
        
        public VerifyShellImageRequest() {
            this.shellImageField = new ShellImage();
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ShellImage ShellImage {
            get {
                return this.shellImageField;
            }
            set {
                this.shellImageField = value;
            }
        }
        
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
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IgnoreFailedSeals {
            get {
                return this.ignoreFailedSealsField;
            }
            set {
                this.ignoreFailedSealsField = value;
            }
        }
        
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
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool DoNotCheckFulfilmentServices {
            get {
                return this.doNotCheckFulfilmentServicesField;
            }
            set {
                this.doNotCheckFulfilmentServicesField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name = "ShellImage", Namespace="")]
    public class ShellImage: EntityBase<ShellImage> {
        
        private System.Collections.Generic.List<CardMediaFile> cardMediaFileField;
        
        private ulong uIDField;
        
        private byte cMDField;
        
        public ShellImage() {
            this.cardMediaFileField = new System.Collections.Generic.List<CardMediaFile>();
        }
        
        [System.Xml.Serialization.XmlElementAttribute("CardMediaFile")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<CardMediaFile> CardMediaFile {
            get {
                return this.cardMediaFileField;
            }
            set {
                this.cardMediaFileField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ulong UID {
            get {
                return this.uIDField;
            }
            set {
                this.uIDField = value;
            }
        }
        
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
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name = "CardMediaFile", Namespace="")]
    public class CardMediaFile: EntityBase<CardMediaFile> {
        
        private int fileIDField;
        
        private bool modifiedField;
        
        private byte[] updateMACField;
        
        private byte[] dataField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int FileID {
            get {
                return this.fileIDField;
            }
            set {
                this.fileIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Modified {
            get {
                return this.modifiedField;
            }
            set {
                this.modifiedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="hexBinary")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] UpdateMAC {
            get {
                return this.updateMACField;
            }
            set {
                this.updateMACField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="hexBinary")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] Data {
            get {
                return this.dataField;
            }
            set {
                this.dataField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name = "VerifyShellImageResponse", Namespace="")]
    public class VerifyShellImageResponse: EntityBase<VerifyShellImageResponse> {
        
        private ServerError serverErrorField;
        
        private ShellImage shellImageField;
        
        private System.Collections.Generic.List<ChangeMade> changesListField;
        
        private System.Collections.Generic.List<FulfilmentProductOrder> fulfilmentAvailableField;
        
        private System.Collections.Generic.List<VerifyShellImageResponseProductVerificationFailure> productVerificationFailureField;
        
        private bool directoryFailedVerificationField;
        
        private string sessionKeyField;
        
        public VerifyShellImageResponse() {
            this.productVerificationFailureField = new System.Collections.Generic.List<VerifyShellImageResponseProductVerificationFailure>();
            this.fulfilmentAvailableField = new System.Collections.Generic.List<FulfilmentProductOrder>();
            this.changesListField = new System.Collections.Generic.List<ChangeMade>();
            this.shellImageField = new ShellImage();
            this.serverErrorField = new ServerError();
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ServerError ServerError {
            get {
                return this.serverErrorField;
            }
            set {
                this.serverErrorField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ShellImage ShellImage {
            get {
                return this.shellImageField;
            }
            set {
                this.shellImageField = value;
            }
        }
        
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
        
        [System.Xml.Serialization.XmlArrayItemAttribute("FulfilmentProductOrder", IsNullable=false)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<FulfilmentProductOrder> FulfilmentAvailable {
            get {
                return this.fulfilmentAvailableField;
            }
            set {
                this.fulfilmentAvailableField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ProductVerificationFailure")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<VerifyShellImageResponseProductVerificationFailure> ProductVerificationFailure {
            get {
                return this.productVerificationFailureField;
            }
            set {
                this.productVerificationFailureField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool DirectoryFailedVerification {
            get {
                return this.directoryFailedVerificationField;
            }
            set {
                this.directoryFailedVerificationField = value;
            }
        }
        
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name = "ChangeMade", Namespace="")]
    public class ChangeMade: EntityBase<ChangeMade> {
        
        private string iPE_ISAMIDField;
        
        private string iPE_SeqField;
        
        private string actionPerformedField;
        
        private string errorField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IPE_ISAMID {
            get {
                return this.iPE_ISAMIDField;
            }
            set {
                this.iPE_ISAMIDField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IPE_Seq {
            get {
                return this.iPE_SeqField;
            }
            set {
                this.iPE_SeqField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ActionPerformed {
            get {
                return this.actionPerformedField;
            }
            set {
                this.actionPerformedField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Error {
            get {
                return this.errorField;
            }
            set {
                this.errorField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Runtime.Serialization.DataContractAttribute(Name = "VerifyShellImageResponseProductVerificationFailure", Namespace="")]
    public class VerifyShellImageResponseProductVerificationFailure: EntityBase<VerifyShellImageResponseProductVerificationFailure> {
        
        private byte productIndexField;
        
        private string iSAMIDField;
        
        private string iSAMSeqField;
        
        private string errorField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte ProductIndex {
            get {
                return this.productIndexField;
            }
            set {
                this.productIndexField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ISAMID {
            get {
                return this.iSAMIDField;
            }
            set {
                this.iSAMIDField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ISAMSeq {
            get {
                return this.iSAMSeqField;
            }
            set {
                this.iSAMSeqField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Error {
            get {
                return this.errorField;
            }
            set {
                this.errorField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name = "CreateShellRequest", Namespace="")]
    public class CreateShellRequest: EntityBase<CreateShellRequest> {
        
        private byte[] uIDField;
        
        private string baristaIdField;
        
        private string transactionRefField;
        
        private System.Nullable<System.DateTime> shellExpiryDateField;
        
        private string sourceIpAddressField;
        
        private string sessionKeyField;
        
        private byte cMDField;
        
        private uint iINField;
        
        private ushort oIDField;
        
        private string mCRNField;
        
        private string iSRNField;
        
        private byte[] externalAuthenticateResponseField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="hexBinary")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] UID {
            get {
                return this.uIDField;
            }
            set {
                this.uIDField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BaristaId {
            get {
                return this.baristaIdField;
            }
            set {
                this.baristaIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TransactionRef {
            get {
                return this.transactionRefField;
            }
            set {
                this.transactionRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> ShellExpiryDate {
            get {
                return this.shellExpiryDateField;
            }
            set {
                this.shellExpiryDateField = value;
            }
        }
        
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
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MCRN {
            get {
                return this.mCRNField;
            }
            set {
                this.mCRNField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ISRN {
            get {
                return this.iSRNField;
            }
            set {
                this.iSRNField = value;
            }
        }
        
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
}
