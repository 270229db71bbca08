namespace Selleno.Velrirel.BeanHopper.ITSO.Messages
{
	/// <summary>
	/// An interface that describes a message data structure that indicates requested Method Of Payment
	/// </summary>
	public interface IMessageDataWithMethodOfPayment
	{
		/// <summary>
		/// Null means the message carries no requested method of payment.
		/// </summary>
		byte? MethodOfPayment { get; }
	}
}
