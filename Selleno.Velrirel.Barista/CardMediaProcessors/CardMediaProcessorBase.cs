using System;
using System.Collections.Generic;
using Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD;
using Selleno.Velrirel.BeanHopper.ITSO.Shell;
using Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs;
using Selleno.Velrirel.Barista.Communications;
using static Selleno.Velrirel.Barista.Processor;
using Session = Selleno.Velrirel.Barista.Communications.Session;

namespace Selleno.Velrirel.Barista.CardMediaProcessors
{
    /// <summary>
    /// What every card media processor shares: its session, how far the session's identify or
    /// modify has got with this card, and the APDU set the card was first read with.
    /// </summary>
    public abstract class CardMediaProcessorBase
    {
        protected CardMediaProcessorBase()
        {
            SupportsAuthentication = true;
        }

        public event EventHandler<ProgressUpdateEventArgs> ProgressUpdate;

        public Session Session { get; set; }

        public InitialAPDUList InitialAPDUSet { get; set; }
        public List<APDUResponse> InitialAPDUResponses { get; set; }

        /// <summary>
        /// The APDUs of the processor's current step, waiting for the client's responses.
        /// </summary>
        protected ResponseRequiringContinue ResponseRequiringContinue { get; set; }

        public bool ProcessedInitialAPDUSet { get; set; }
        public bool IPEsHaveBeenRequested { get; set; }
        public bool IPEsHaveBeenRead { get; set; }
        public bool SupportsAuthentication { get; set; }
        public bool ShellAuthenticated { get; set; }
        public bool ShellVerified { get; set; }
        public bool ShellCreated { get; set; }
        public int CreateShellStep { get; set; }
        public bool ShellModified { get; set; }
        public bool CardUpdated { get; set; }

        /// <summary>
        /// Reads the shell from the initial APDU responses and carries the session's identify on
        /// from there.
        /// </summary>
        public ISelfSerializing IdentifyITSOShell(IdentifyCardRequest req, bool noVerify = false)
        {
            Session.NoVerify = noVerify;
            InitialAPDUResponses = req.APDUResponses;
            if (Session.ParsedShell == null)
                Session.ParsedShell = ITSOShellFromInitialResponse(req);
            Session.LastAPDUSet = APDUSet.ContinueIdentify;
            return Processor.IdentifyITSOShell(Session, null);
        }

        public abstract ITSOShell ITSOShellFromInitialResponse(IdentifyCardRequest initialListResponses);
        public abstract ISelfSerializing Continue(ContinueRequest req);
        public abstract ISelfSerializing WriteBackToCardMedia(IEnumerable<CardMediaFile> filesToUpdate);
        public abstract ISelfSerializing GenerateReadIPEAPDUs(IEnumerable<IPEDirectoryEntry> forDirectoryEntries);
        public abstract ISelfSerializing ProcessReadIPEResponses(ContinueRequest req);
        public abstract ISelfSerializing ConcludeAuthentication(ContinueRequest req);
        public abstract ISelfSerializing CreateShell(ContinueRequest req);
        public abstract IEnumerable<APDUCommand> ConcludeCreateShell();
    }
}
