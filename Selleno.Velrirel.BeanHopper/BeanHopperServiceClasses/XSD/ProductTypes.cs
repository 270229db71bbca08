namespace Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD
{
    // The product kinds a create, modify or product detail message names by its xsi:type.

    public class CreateTYP2Product : CreateProduct { }
    public class CreateTYP14Product : CreateProduct { }
    public class CreateTYP16Product : CreateProduct { }
    public class CreateTYP22Product : CreateProduct { }
    public class CreateTYP23Product : CreateProduct { }
    public class CreateTYP27Product : CreateProduct { }
    public class CreateTYP29Product : CreateProduct { }

    public class ModifyProductStatus : ModifyProduct { }
    public class ModifyTYP2Product : ModifyProduct { public Selleno.Velrirel.Barista.Communications.TYP2ProductDetail TYP2ProductDetail { get; set; } }
    public class ModifyTYP14Product : ModifyProduct { }
    public class ModifyTYP16Product : ModifyProduct { }
    public class ModifyTYP22Product : ModifyProduct { }
    public class ModifyTYP23Product : ModifyProduct { }
    public class ModifyTYP27Product : ModifyProduct { }
    public class ModifyTYP29Product : ModifyProduct { }

    public class TYP23ProductDetail : ProductDetail { }
    public class TYP27ProductDetail : ProductDetail { }
    public class TYP29ProductDetail : ProductDetail { }
}
