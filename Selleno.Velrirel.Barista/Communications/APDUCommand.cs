namespace Selleno.Velrirel.Barista.Communications
{
    using System.Xml.Serialization;
    using Selleno.Velrirel.Core.APDU;

    /// <summary>
    /// A command APDU sent to the client's card reader, with the status word that counts as
    /// success.
    /// </summary>
    public class APDUCommand : EntityBase<APDUCommand>
    {
        public APDUCommand()
        {
        }

        public APDUCommand(InternalAPDUCommand command)
        {
            CLAValue = command.Class;
            INSValue = command.Ins;
            P1Value = command.P1;
            P2Value = command.P2;
            Value = command.Data;
            LeField = (byte)command.Le;
            LeSpecified = true;
        }

        [XmlAttribute]
        public byte CLAValue { get; set; }

        [XmlAttribute]
        public byte INSValue { get; set; }

        [XmlAttribute]
        public byte P1Value { get; set; }

        [XmlAttribute]
        public byte P2Value { get; set; }

        public byte? LeField { get; set; }

        [XmlAttribute]
        public bool LeSpecified { get; set; }

        [XmlElement(DataType = "hexBinary")]
        public byte[] Value { get; set; }

        [XmlAttribute(DataType = "hexBinary")]
        public byte[] ExpectedResponseCode { get; set; }
    }
}
