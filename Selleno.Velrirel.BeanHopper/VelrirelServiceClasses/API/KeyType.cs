using System.Xml.Serialization;

namespace Selleno.Velrirel.BeanHopper.VelrirelServiceClasses.API
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="https://dev.nero.cardvendor.example/Velrirel/API.xsd")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="https://dev.nero.cardvendor.example/Velrirel/API.xsd", IsNullable=false)]
	public enum KeyType
	{
		
		Unknown,
		
		Barista,
		
		BeanHopper,
	}
}
