using System.Linq;
using PCLCrypto;

namespace Selleno.Velrirel.BeanHopper.VelrirelServiceClasses.API {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="https://schemas.cardservices.example/Velrirel/API.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="https://schemas.cardservices.example/Velrirel/API.xsd", IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="KeyList", Namespace="https://schemas.cardservices.example/Velrirel/API.xsd")]
    public class KeyList : Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD.EntityBase<KeyList> {
        private System.Collections.Generic.List<PublicKey> publicKeyListField;
        private System.Collections.Generic.List<PrivateKey> privateKeyListField;

        public KeyList() {
            this.privateKeyListField = new System.Collections.Generic.List<PrivateKey>();
            this.publicKeyListField = new System.Collections.Generic.List<PublicKey>();
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<PublicKey> PublicKeyList {
            get {
                return this.publicKeyListField;
            }
            set {
                this.publicKeyListField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<PrivateKey> PrivateKeyList {
            get {
                return this.privateKeyListField;
            }
            set {
                this.privateKeyListField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://schemas.cardservices.example/Velrirel/API.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="https://schemas.cardservices.example/Velrirel/API.xsd", IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="PublicKey", Namespace="https://schemas.cardservices.example/Velrirel/API.xsd")]
    public class PublicKey : PublicKeyBaseType {

        public enum PermissionFlags {
            AllocateISAM = 1,
            
            VerifyShellImage = 2,
            
            RaiseExceptionMessage = 4,
            
            ModifyCard = 8,
            
            CreateShell = 16,
            
            CreateShellWithISRN = 32,
        }

        public PublicKey()
        {
            
        }

        public PublicKey(KeyType keyType, int id, string privateKeyXml, int permissions)
        {
            KeyType = keyType;
            Id = id;
            Permissions = permissions;

            if (!string.IsNullOrEmpty(privateKeyXml))
            {
                var cryptoProvider = PCLCrypto.WinRTCrypto.AsymmetricKeyAlgorithmProvider.OpenAlgorithm(PCLCrypto.AsymmetricAlgorithm.RsaSignPkcs1Sha512);
                PCLCrypto.RSAParameters cryptoBlob;
                using (var reader = new System.IO.StringReader(privateKeyXml))
                {
                    /** Load XML Keys from the string. **/
                   var xDoc = System.Xml.Linq.XDocument.Load(reader);

                   var mod = xDoc.Descendants("Modulus").FirstOrDefault();
                   if (mod != null)
                   {
                       Modulus = Core.Helpers.ByteArrayHelper.HexStringToByteArray(mod.Value, false);
                   }

                   var exponent = xDoc.Descendants("Exponent").FirstOrDefault();
                   if (exponent != null)
                   {
                       Exponent = Core.Helpers.ByteArrayHelper.HexStringToByteArray(exponent.Value, false);
                   }
                }
                cryptoBlob = new PCLCrypto.RSAParameters
                {
                    Modulus = Modulus,
                    Exponent = Exponent
                };

                cryptoProvider.ImportParameters(cryptoBlob);
                _cryptoProvider = cryptoProvider;
            }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CanAllocateISAM
        {
            get { return (Permissions & (int)PermissionFlags.AllocateISAM) != 0; }
            set
            {
                Permissions = Permissions | ((int) PermissionFlags.AllocateISAM);
                if (!value)
                {
                    Permissions -= (int) PermissionFlags.AllocateISAM;
                }
            }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CanVerifyShellImage
        {
            get { return (Permissions & (int)PermissionFlags.VerifyShellImage) != 0; }
            set
            {
                Permissions = Permissions | ((int) PermissionFlags.VerifyShellImage);
                if (!value)
                {
                    Permissions -= (int) PermissionFlags.VerifyShellImage;
                }
            }
            
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CanRaiseExceptionMessage
        {
            get { return (Permissions & (int)PermissionFlags.RaiseExceptionMessage) != 0; }
            set
            {
                Permissions = Permissions | ((int) PermissionFlags.RaiseExceptionMessage);
                if (!value)
                {
                    Permissions -= (int) PermissionFlags.RaiseExceptionMessage;
                }
            }

        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CanModifyCard
        {
            get { return (Permissions & (int)PermissionFlags.ModifyCard) != 0; }
            set
            {
                Permissions = Permissions | ((int) PermissionFlags.ModifyCard);
                if (!value)
                {
                    Permissions -= (int) PermissionFlags.ModifyCard;
                }
            }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CanCreateShell
        {
            get { return (Permissions & (int)PermissionFlags.CreateShell) != 0; }
            set
            {
                Permissions = Permissions | ((int) PermissionFlags.CreateShell);
                if (!value)
                {
                    Permissions -= (int) PermissionFlags.CreateShell;
                }
            }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CanCreateShellWithISRN
        {
            get { return (Permissions & (int)PermissionFlags.CreateShellWithISRN) != 0; }
            set
            {
                Permissions = Permissions | ((int) PermissionFlags.CreateShellWithISRN);
                if (!value)
                {
                    Permissions -= (int) PermissionFlags.CreateShellWithISRN;
                }
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string SoftwareVersion { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PrivateKey))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PublicKey))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://schemas.cardservices.example/Velrirel/API.xsd")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PublicKeyBaseType", Namespace="https://schemas.cardservices.example/Velrirel/API.xsd")]
    public class PublicKeyBaseType : Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD.EntityBase<PublicKeyBaseType> {
        private System.Nullable<KeyType> keyTypeField;
        private System.Nullable<int> idField;
        private byte[] modulusField;
        private byte[] exponentField;
        private System.Nullable<int> permissionsField;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public KeyType KeyType {
            get {
                if (this.keyTypeField.HasValue) {
                    return this.keyTypeField.Value;
                }
                else {
                    return KeyType.Unknown;
                }
            }
            set {
                this.keyTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool KeyTypeSpecified {
            get {
                return this.keyTypeField.HasValue;
            }
            set {
                if ((value == false)) {
                    this.keyTypeField = null;
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Id {
            get {
                if (this.idField.HasValue) {
                    return this.idField.Value;
                }
                else {
                    return 0;
                }
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IdSpecified {
            get {
                return this.idField.HasValue;
            }
            set {
                if ((value == false)) {
                    this.idField = null;
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] Modulus {
            get {
                return this.modulusField;
            }
            set {
                this.modulusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] Exponent {
            get {
                return this.exponentField;
            }
            set {
                this.exponentField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Permissions {
            get {
                if (this.permissionsField.HasValue) {
                    return this.permissionsField.Value;
                }
                else {
                    return 0;
                }
            }
            set {
                this.permissionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool PermissionsSpecified {
            get {
                return this.permissionsField.HasValue;
            }
            set {
                if ((value == false)) {
                    this.permissionsField = null;
                }
            }
        }

        public bool ForBarista
        {
            get
            {
                return KeyType == KeyType.Barista;
            }
        }
        public bool ForBeanHopper
        {
            get
            {
                return KeyType == KeyType.BeanHopper;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnknownCertificate { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual PCLCrypto.IAsymmetricKeyAlgorithmProvider CryptoProvider
        {
            get
            {
                var cryptoProvider = _cryptoProvider;
                if (cryptoProvider != null)
                {
                    return cryptoProvider;
                }
                lock (this)
                {
                    cryptoProvider = _cryptoProvider;
                    if (cryptoProvider != null)
                    {

                        return cryptoProvider;
                    }
                    cryptoProvider = PCLCrypto.WinRTCrypto.AsymmetricKeyAlgorithmProvider.OpenAlgorithm(PCLCrypto.AsymmetricAlgorithm.RsaSignPkcs1Sha512);
                    var cryptoBlob = new PCLCrypto.RSAParameters
                    {
                        Modulus = Modulus,
                        Exponent = Exponent
                    };

                    cryptoProvider.ImportParameters(cryptoBlob);
                    _cryptoProvider = cryptoProvider;

                    return cryptoProvider;
                }

            }
        }

        internal volatile PCLCrypto.IAsymmetricKeyAlgorithmProvider _cryptoProvider;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://schemas.cardservices.example/Velrirel/API.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="https://schemas.cardservices.example/Velrirel/API.xsd", IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="PrivateKey", Namespace="https://schemas.cardservices.example/Velrirel/API.xsd")]
    public class PrivateKey : PublicKeyBaseType {
        
        private byte[] pField;
        
        private byte[] qField;
        
        private byte[] dpField;
        
        private byte[] dqField;
        
        private byte[] inverseQField;
        
        private byte[] dField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] P {
            get {
                return this.pField;
            }
            set {
                this.pField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] Q {
            get {
                return this.qField;
            }
            set {
                this.qField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] DP {
            get {
                return this.dpField;
            }
            set {
                this.dpField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] DQ {
            get {
                return this.dqField;
            }
            set {
                this.dqField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] InverseQ {
            get {
                return this.inverseQField;
            }
            set {
                this.inverseQField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] D {
            get {
                return this.dField;
            }
            set {
                this.dField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public new virtual PCLCrypto.IAsymmetricKeyAlgorithmProvider CryptoProvider
        {
            get
            {
                var cryptoProvider = _cryptoProvider;
                if (cryptoProvider != null)
                {
                    return cryptoProvider;
                }
                lock (this)
                {
                    cryptoProvider = _cryptoProvider;
                    if (cryptoProvider != null)
                    {

                        return cryptoProvider;
                    }
                    cryptoProvider = PCLCrypto.WinRTCrypto.AsymmetricKeyAlgorithmProvider.OpenAlgorithm(PCLCrypto.AsymmetricAlgorithm.RsaSignPkcs1Sha512);
                    var cryptoBlob = new PCLCrypto.RSAParameters
                    {
                        Modulus = Modulus,
                        Exponent = Exponent,
                        P = P,
                        Q = Q,
                        DP = DP,
                        DQ = DQ,
                        InverseQ = InverseQ,
                        D = D
                    };
                    cryptoProvider.ImportParameters(cryptoBlob);
                    _cryptoProvider = cryptoProvider;

                    return cryptoProvider;
                }

            }
            set
            {
                if (value == null)
                {
                    _cryptoProvider = null;
                    return;
                }
                _cryptoProvider = value;

            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="https://schemas.cardservices.example/Velrirel/API.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="https://schemas.cardservices.example/Velrirel/API.xsd", IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="PublicKeyList", Namespace="https://schemas.cardservices.example/Velrirel/API.xsd")]
    public class PublicKeyList : Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD.EntityBase<PublicKeyList> {
        
        private System.Collections.Generic.List<PublicKey> publicKeyField;

        public PublicKeyList() {
            this.publicKeyField = new System.Collections.Generic.List<PublicKey>();
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PublicKey")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<PublicKey> PublicKey {
            get {
                return this.publicKeyField;
            }
            set {
                this.publicKeyField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="https://schemas.cardservices.example/Velrirel/API.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="https://schemas.cardservices.example/Velrirel/API.xsd", IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="PrivateKeyList", Namespace="https://schemas.cardservices.example/Velrirel/API.xsd")]
    public class PrivateKeyList : Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD.EntityBase<PrivateKeyList> {
        
        private System.Collections.Generic.List<PrivateKey> privateKeyField;

        public PrivateKeyList() {
            this.privateKeyField = new System.Collections.Generic.List<PrivateKey>();
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PrivateKey")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<PrivateKey> PrivateKey {
            get {
                return this.privateKeyField;
            }
            set {
                this.privateKeyField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="https://schemas.cardservices.example/Velrirel/API.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="https://schemas.cardservices.example/Velrirel/API.xsd", IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="PrivateKeyRequest", Namespace="https://schemas.cardservices.example/Velrirel/API.xsd")]
    public class PrivateKeyRequest : Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD.EntityBase<PrivateKeyRequest> {
        
        private KeyType keyTypeField;
        
        private System.Nullable<int> idField;
        
        private string passwordField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public KeyType KeyType {
            get {
                return this.keyTypeField;
            }
            set {
                this.keyTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Id {
            get {
                if (this.idField.HasValue) {
                    return this.idField.Value;
                }
                else {
                    return 0;
                }
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IdSpecified {
            get {
                return this.idField.HasValue;
            }
            set {
                if ((value == false)) {
                    this.idField = null;
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="https://schemas.cardservices.example/Velrirel/API.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="https://schemas.cardservices.example/Velrirel/API.xsd", IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="AuditTrailEntries", Namespace="https://schemas.cardservices.example/Velrirel/API.xsd")]
    public class AuditTrailEntries : Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD.EntityBase<AuditTrailEntries> {
        
        private System.Collections.Generic.List<AuditTrailEntry> auditTrailEntryField;
        
        private System.Nullable<int> beanHopperIdField;

        public AuditTrailEntries() {
            this.auditTrailEntryField = new System.Collections.Generic.List<AuditTrailEntry>();
        }
        
        [System.Xml.Serialization.XmlElementAttribute("AuditTrailEntry")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<AuditTrailEntry> AuditTrailEntry {
            get {
                return this.auditTrailEntryField;
            }
            set {
                this.auditTrailEntryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int BeanHopperId {
            get {
                if (this.beanHopperIdField.HasValue) {
                    return this.beanHopperIdField.Value;
                }
                else {
                    return 0;
                }
            }
            set {
                this.beanHopperIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BeanHopperIdSpecified {
            get {
                return this.beanHopperIdField.HasValue;
            }
            set {
                if ((value == false)) {
                    this.beanHopperIdField = null;
                }
            }
        }
    }
}
