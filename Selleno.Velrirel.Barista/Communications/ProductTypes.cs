namespace Selleno.Velrirel.Barista.Communications
{
    // The product kinds a create request names by its xsi:type.

    public class CreateTYP2Product : CreateProduct { }
    public class CreateTYP14Product : CreateProduct { }
    public class CreateTYP16Product : CreateProduct { }
    public class CreateTYP22Product : CreateProduct { }
    public class CreateTYP23Product : CreateProduct { }
    public class CreateTYP27Product : CreateProduct { }
    public class CreateTYP29Product : CreateProduct { }
}
