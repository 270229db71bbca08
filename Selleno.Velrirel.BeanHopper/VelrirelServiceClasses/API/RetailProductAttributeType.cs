using System;

namespace Selleno.Velrirel.BeanHopper.VelrirelServiceClasses.API
{
	using System.Xml.Serialization;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="https://dev.nero.cardvendor.example/Velrirel/API.xsd")]
	public enum RetailProductAttributeType
	{
		
		Text,
		
		Url,
		
		Number,
	}
}
