/*
 * Field-only holder: a required OID plus optional IIN, pool ids, Issn bounds and request id.
 */
namespace Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD
{
	public class Range
	{
		public int? IIN;
		public int OID;
		public int? BeanHopperPoolId;
		public int? BeanHopperPoolRequestId;
		public int? IssnFirst;
		public int? IssnLast;
		public string RequestId;
	}
}
