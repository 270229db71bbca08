namespace Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    public enum ServerStatus {
        
        Initializing,
        
        [System.Xml.Serialization.XmlEnumAttribute("Scanning ISAMS")]
        ScanningISAMS,
        
        Running,
        
        [System.Xml.Serialization.XmlEnumAttribute("Shutting Down")]
        ShuttingDown,
        
        [System.Xml.Serialization.XmlEnumAttribute("Requesting Certificate")]
        RequestingCertificate,
        
        [System.Xml.Serialization.XmlEnumAttribute("Generating Certificate Request")]
        GeneratingCertificateRequest,
        
        [System.Xml.Serialization.XmlEnumAttribute("Awaiting Certificate")]
        AwaitingCertificate,
        
        [System.Xml.Serialization.XmlEnumAttribute("Installing Certificate")]
        InstallingCertificate,
        
        Offline,
    }
}
