using System;
using System.Collections.Generic;
using Common.Logging;
using Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD;
using Selleno.Velrirel.BeanHopper.ITSO.Shell;
using Selleno.Velrirel.BeanHopper.ITSO.Shell.CardMediaSpecific;
using Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs;
using Selleno.Velrirel.Barista.Communications;

namespace Selleno.Velrirel.Barista.CardMediaProcessors
{
    /// <summary>
    /// Card media processor for DESFire cards (CMD7). It reads the shell and the directory from
    /// the DesfireMinimal responses, and the IPE files and cyclic log on request, with ReadData
    /// commands to the ITSO application. Writing and shell creation are not handled here.
    /// </summary>
    public class Desfire : CardMediaProcessorBase, ICardMediaProcessor
    {
        static readonly ILog Log = LogManager.GetLogger<Desfire>();

        /// <summary>
        /// Expects the DesfireMinimal responses: [0] GetVersion, whose last frame starts with the
        /// 7 byte UID, [1] the selection of the ITSO application, [2] the shell file and [3] and
        /// [4] the two reads of the directory file.
        /// </summary>
        public override ITSOShell ITSOShellFromInitialResponse(IdentifyCardRequest initialListResponses)
        {
            if (initialListResponses.APDUSet != APDUSet.Initial_DF_Min)
                throw new NotSupportedException("Unexpected APDU set encountered");
            var responses = initialListResponses.APDUResponses;
            if (responses.Count < 2 || responses[0].Errored || responses[1].StatusCode == null)
                throw new TornCommunicationsException();

            ulong uid = 0;
            for (var i = 14; i < 21 && i < responses[0].Value.Length; i++)
                uid = (uid << 8) | responses[0].Value[i];

            // Without the ITSO application, return a blank shell
            if (responses[1].Errored)
            {
                var cmd = new CMD7();
                var blank = cmd.ShellDefaults;
                blank.Files = cmd.CreateDefaultFiles();
                blank.BlankMedia = true;
                blank.UID = uid;
                return blank;
            }
            if (responses.Count < 3 || responses[2].Errored)
                throw new Exception("Invalid shell encountered, possibly not an ITSO card");

            var shell = new ITSOShell(responses[2].Value) { UID = uid };
            shell.Files[CMD7.ShellFile] = new ShellFile(CMD7.ShellFile, responses[2].Value);

            // Choose whichever of the two directory reads has the highest DIRS value, ignoring 255
            APDUResponse chosen = null;
            ITSODirectory directory = null;
            for (var i = 3; i < 5 && i < responses.Count; i++)
            {
                if (responses[i].Errored)
                    continue;
                try
                {
                    var copy = new ITSODirectory(shell, responses[i].Value);
                    if (directory == null || (directory.DIRS < copy.DIRS && copy.DIRS != 255))
                    {
                        directory = copy;
                        chosen = responses[i];
                    }
                }
                catch (Exception e)
                {
                    Log.Error("Failed to parse a copy of the ITSO directory from a DESFire card", e);
                }
            }
            if (directory != null)
            {
                shell.ITSODirectory = directory;
                shell.Files[CMD7.DirectoryFile] = new ShellFile(CMD7.DirectoryFile, chosen.Value);
            }
            return shell;
        }

        /// <summary>
        /// Reads the whole of each file the entries' sector chains run through, and the cyclic
        /// log file when the session asks for it.
        /// </summary>
        public override ISelfSerializing GenerateReadIPEAPDUs(IEnumerable<IPEDirectoryEntry> forDirectoryEntries)
        {
            ResponseRequiringContinue = new ResponseRequiringContinue
            {
                SessionKey = Session.SessionKey
            };
            var filesToLoad = new List<byte>();
            var chainMap = Session.ParsedShell.CardMediaDefinition.GetSectorChainMap(Session.ParsedShell);
            foreach (var entry in forDirectoryEntries)
            {
                foreach (var slot in entry.SectorChainBreadcrumb)
                {
                    if (!filesToLoad.Contains(chainMap[slot]))
                        filesToLoad.Add(chainMap[slot]);
                }
            }
            if (Session.IncludeCyclicLog)
                filesToLoad.Add(CMD7.CyclicLogFile);

            // Use these later to correctly interpret the results of the reads
            Session.FilesToLoad = filesToLoad.ToArray();
            foreach (var file in filesToLoad)
            {
                ResponseRequiringContinue.APDUCommands.Add(new APDUCommand
                {
                    CLAValue = 0x90,
                    INSValue = 0xBD,
                    P1Value = 0x00,
                    P2Value = 0x00,
                    LeField = 0x00,
                    Value = new byte[] { file, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 },
                    ExpectedResponseCode = new byte[] { 0x91, 0x00 }
                });
            }
            return ResponseRequiringContinue;
        }

        /// <summary>
        /// Puts each file read into the shell's files, one response per file in FilesToLoad order.
        /// A file the card does not have is left out; a response that never came means the card
        /// was taken away.
        /// </summary>
        public override ISelfSerializing ProcessReadIPEResponses(ContinueRequest req)
        {
            for (var i = 0; i < Session.FilesToLoad.Length; i++)
            {
                if (i >= req.APDUResponses.Count || req.APDUResponses[i].StatusCode == null)
                    throw new TornCommunicationsException();
                if (req.APDUResponses[i].Errored)
                    continue;
                var file = Session.FilesToLoad[i];
                Session.ParsedShell.Files[file] = new ShellFile(file, req.APDUResponses[i].Value);
            }
            return null;
        }

        /// <summary>
        /// This processor never requests a generic continue.
        /// </summary>
        public override ISelfSerializing Continue(ContinueRequest req)
        {
            throw new NotSupportedException("Unexpected control flow within the DESFire card processor: " + Session.LastAPDUSet);
        }

        public override ISelfSerializing ConcludeAuthentication(ContinueRequest req)
        {
            return null;
        }

        public override ISelfSerializing WriteBackToCardMedia(IEnumerable<CardMediaFile> filesToUpdate)
        {
            throw new NotSupportedException("Writing to DESFire card media is not supported");
        }

        public override ISelfSerializing CreateShell(ContinueRequest req)
        {
            throw new NotSupportedException("DESFire shell creation is not supported");
        }

        public override IEnumerable<APDUCommand> ConcludeCreateShell()
        {
            throw new NotSupportedException("DESFire shell creation is not supported");
        }
    }
}
