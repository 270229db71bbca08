/*
 * Declares what every card media processor must do. It builds an ITSO shell from the first APDU
 * responses and identifies it. It produces further APDU batches for continuing, reading IPE data,
 * writing files back and creating a shell. It raises progress updates. All of this is bound to the
 * one Session the caller assigns.
 */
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
    interface ICardMediaProcessor
    {
        ITSOShell ITSOShellFromInitialResponse(IdentifyCardRequest initialListResponses);
        ISelfSerializing IdentifyITSOShell(IdentifyCardRequest req, bool noVerify = false);
        ISelfSerializing Continue(ContinueRequest req);
        ISelfSerializing WriteBackToCardMedia(IEnumerable<CardMediaFile> filesToUpdate);
        ISelfSerializing GenerateReadIPEAPDUs(IEnumerable<IPEDirectoryEntry> forDirectoryEntries);
        ISelfSerializing CreateShell(ContinueRequest req);
        IEnumerable<APDUCommand> ConcludeCreateShell();
        event EventHandler<ProgressUpdateEventArgs> ProgressUpdate;

        Session Session { get; set; }
    }
}
