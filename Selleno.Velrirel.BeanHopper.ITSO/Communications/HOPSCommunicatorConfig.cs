/*
 * Plain settings holder with public fields for one communicator: identity, active flag,
 * certificate name, URL, upload and download method names, credentials, node identifier and batch
 * size and age limits.
 */
namespace Selleno.Velrirel.BeanHopper.ITSO.Communications
{
    public class HOPSCommunicatorConfig
    {
        public int    HOPSConfigId;
        public string DisplayName;
        public bool   Active;

        public string CertificateName;
        public string Url;
        public string MsgUploadMethod;
        public string MsgDownloadMethod;
        public string Username;
        public string Password;
        public string NodeIdent;
        public int MaxMessageBatchSize;
        public int MaxMessageBatchAge;
    }
}
