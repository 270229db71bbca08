namespace Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute]
    public enum GenderEnumType {
        
        [System.Xml.Serialization.XmlEnumAttribute("Not Known")]
        NotKnown,
        
        Female,
        
        Male,
        
        [System.Xml.Serialization.XmlEnumAttribute("Not Specified")]
        NotSpecified,
    }
}
