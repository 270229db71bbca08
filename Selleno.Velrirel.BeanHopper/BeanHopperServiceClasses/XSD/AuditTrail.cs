/*
 * Field-only record of one audit entry, with no behaviour, linking a session, hopper and barista
 * to a dated detail, addresses, action code and upload state.
 */
namespace Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD
{
	public class AuditTrail
	{
		public System.DateTime SessionStartDate;
		public int BeanHopperId;
		public int BaristaId;
		/// <summary>
		/// A byte, so row values range from 0 to 255.
		/// </summary>
		public byte RowId;
		public System.DateTime DetailDate;
		public string SourceIpAddress;
		public string BaristaIpAddress;
		public byte SessionAuditTrailActionId;
		public string Detail;
		public int IIN;
		public short OID;
		public byte TYP;
		public byte PTYP;
		public byte IFR;
		public long? IPE_ISAMID;
		public int? IPE_ISAMSequenceNumber;
		public bool UploadedToNero;
		public int? UploadStatus;
	}
}
