using Selleno.Velrirel.BeanHopper.ITSO.LocationDefinitions;
using System;
using System.Linq;
using Selleno.Velrirel.Core.EN1545;

namespace Selleno.Velrirel.BeanHopper.ITSO.Messages
{
    /// <summary>
    /// top-level interface for generic value transactions
    /// </summary>
    public interface IMessageData
    {
        /// <summary>
        /// Two wire forms must stay consistent: a raw byte form and a text form that
        /// FromTransmissionFormat reads back.
        /// </summary>
        byte[] ToByteArray();
        string ToTransmissionFormat();
        ushort MessageCode { get; }
        // number of 'data elements' used in operation messages 
        // op messages to/from pos, tom and shell
        byte DataElements { get; }
        byte[] ITSOShellReferenceNumberEncrypted { get; set; }
        /// <summary>
        /// Parses the comma-separated text made by ToTransmissionFormat back into this object, so
        /// the field order has to match on both sides.
        /// </summary>
        void FromTransmissionFormat(string csv);
        // routing information for keys
        bool SendToPOSTOwner { get; }
        bool SendToShellOwner { get; }
        bool SendToIPEOwner { get; }
    }

    /// <summary>
    /// Message data with location
    /// </summary>
    public interface IMessageDataWithLocation
    {
        /// <summary>
        /// The optional interfaces below add single fields; a message type implements only the ones
        /// its layout carries.
        /// </summary>
        LocationDefinition Location { get; }
    }

    public interface IMessageDataWithCPICC
    {
        ushort CPICC { get; }
    }

    /// <summary>
    /// Message data with value
    /// </summary>
    public interface IMessageDataWithValue
    {
        /// <summary>
        /// Signed, so a value can be negative, for example a refund or a deduction.
        /// </summary>
        short Value { get; }
    }

    /// <summary>
    /// Message data with concessionary authority
    /// </summary>
    public interface IMessageDataWithConcessionaryAuthority
    {
        ushort ConcessionaryAuthority { get; }
    }
    
    public interface IMessageDataWithEntitlementCodeAndConcessionaryClass
    {
        byte EntitlementCode { get; }
        byte ConcessionaryClass { get; }
    }
    
    public interface IMessageDataWithTransactionType
    {
        byte TransactionType { get; }
    }
    
    public interface IMessageDataWithDestination
    {
        LocationDefinition Destination { get; }
    }

    public interface IMessageDataWithIFR
    {
        byte IPEFormatRevision { get; }
    }

    public interface IMessageDataWithServiceNumber
    {
        string ServiceNumber { get; }
    }

    public interface IMessageDataWithTransactionSequenceNumber
    {
        ushort TransactionSequenceNumber { get; }
    }

    public interface IMessageDataWithIPEDetails
    {
        uint IPE_ISAMID { get; }
        uint IPE_SAMSequenceNumber { get; }
    }

    public interface IMessageDataWithIPEExpiryDate
    {
        /// <summary>
        /// Nullable because the expiry date may be missing or unknown.
        /// </summary>
        DateTime? IPEExpiryDate { get; set; }
    }
    public interface IMessageDataWithIPESequenceNumber
    {
        byte IPE_IterationNumber { get; }
    }

}
