namespace Selleno.Velrirel.Barista.Communications
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// The result of reading a card: its shell details, or why there are none.
    /// </summary>
    public class PollForCardResponse : EntityBase<PollForCardResponse>
    {
        public PollForCardResponse()
        {
            ShellDetails = new ShellDetails();
            ChangesList = new List<ChangeMade>();
            FulfilmentAvailable = new List<FulfilmentProductOrder>();
            Errors = new List<string>();
            Warnings = new List<string>();
        }

        public ShellDetails ShellDetails { get; set; }
        public List<ChangeMade> ChangesList { get; set; }
        public List<FulfilmentProductOrder> FulfilmentAvailable { get; set; }
        public List<string> Errors { get; set; }
        public List<string> Warnings { get; set; }

        [XmlAttribute]
        public bool NoCardInField { get; set; }

        [XmlAttribute]
        public string CardReaderName { get; set; }

        [XmlAttribute]
        public string SessionKey { get; set; }

        [XmlAttribute]
        public string BeanHopperAddress { get; set; }

        [XmlAttribute]
        public string BeanHopperSessionKey { get; set; }
    }
}
