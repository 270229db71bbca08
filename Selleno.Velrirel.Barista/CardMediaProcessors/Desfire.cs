using System;
using System.Collections.Generic;
using System.Linq;
using Common.Logging;
using Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD;
using Selleno.Velrirel.BeanHopper.ITSO.Shell;
using Selleno.Velrirel.BeanHopper.ITSO.Shell.CardMediaSpecific;
using Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs;
using Selleno.Velrirel.Barista.Communications;
using Selleno.Velrirel.Core.Helpers;

namespace Selleno.Velrirel.Barista.CardMediaProcessors
{
    /// <summary>
    /// Card media processor for DESFire cards (CMD7). It reads the shell and the directory from
    /// the DesfireMinimal responses, and the IPE files and cyclic log on request, with ReadData
    /// commands to the ITSO application; it writes files back with WriteData and makes the ITSO
    /// application and its files on blank cards for a new shell.
    /// </summary>
    public class Desfire : CardMediaProcessorBase, ICardMediaProcessor
    {
        static readonly ILog Log = LogManager.GetLogger<Desfire>();

        /// <summary>
        /// The most data a native command frame carries; longer commands go on in 90 AF frames.
        /// </summary>
        const int FrameSize = 59;

        /// <summary>
        /// The size of each IPE file made for a new shell. The code gives none: 128 bytes hold any
        /// one sector IPE with its value group file.
        /// </summary>
        const int IPEFileSize = 128;

        bool _applicationCreated;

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
        /// The shell creation steps come back here; the processor requests no other continue.
        /// </summary>
        public override ISelfSerializing Continue(ContinueRequest req)
        {
            if (Session.LastAPDUSet == APDUSet.ContinueCreateShell)
                return CreateShell(req);
            throw new NotSupportedException("Unexpected control flow within the DESFire card processor: " + Session.LastAPDUSet);
        }

        public override ISelfSerializing ConcludeAuthentication(ContinueRequest req)
        {
            return null;
        }

        /// <summary>
        /// One WriteData (90 3D) for each file, its file number and a 3 byte offset 0 and length
        /// (little-endian) ahead of the data, the frames that go on expecting 91 AF; then one
        /// CommitTransaction (90 C7).
        /// </summary>
        public override ISelfSerializing WriteBackToCardMedia(IEnumerable<CardMediaFile> filesToUpdate)
        {
            ResponseRequiringContinue = new ResponseRequiringContinue
            {
                SessionKey = Session.SessionKey
            };
            foreach (var file in filesToUpdate)
            {
                var length = file.Data.Length;
                var data = new byte[] { (byte)file.FileID, 0, 0, 0, (byte)length, (byte)(length >> 8), (byte)(length >> 16) }.Concat(file.Data).ToArray();
                for (var offset = 0; offset < data.Length; offset += FrameSize)
                {
                    ResponseRequiringContinue.APDUCommands.Add(new APDUCommand
                    {
                        CLAValue = 0x90,
                        INSValue = offset == 0 ? (byte)0x3D : (byte)0xAF,
                        Value = data.Skip(offset).Take(FrameSize).ToArray(),
                        ExpectedResponseCode = new byte[] { 0x91, offset + FrameSize < data.Length ? (byte)0xAF : (byte)0x00 }
                    });
                }
            }
            ResponseRequiringContinue.APDUCommands.Add(new APDUCommand
            {
                CLAValue = 0x90,
                INSValue = 0xC7,
                ExpectedResponseCode = new byte[] { 0x91, 0x00 }
            });
            return ResponseRequiringContinue;
        }

        /// <summary>
        /// Step 0 asks the session's BeanHopper for the new shell, which becomes the session's
        /// parsed shell, and sends DesfireCreateITSOApplication; step 1 answers the card's
        /// challenge with the new application's key 0 (all zero); step 2 checks the card's answer
        /// and makes the sixteen files; step 3 hands on to ModifyCard, whose shell creation step
        /// now finds the application made, so that the new shell is written with the closing
        /// commands.
        /// </summary>
        public override ISelfSerializing CreateShell(ContinueRequest req)
        {
            if (_applicationCreated)
                return null;
            if (req != null && req.APDUResponses.Any(x => x.Errored))
                throw new Exception("Creating the ITSO application failed at step " + CreateShellStep + ": " + ByteArrayHelper.ByteArrayToHexString(req.APDUResponses.First(x => x.Errored).StatusCode));
            ResponseRequiringContinue = new ResponseRequiringContinue
            {
                SessionKey = Session.SessionKey
            };
            switch (CreateShellStep++)
            {
                case 0:
                    var uid = BitConverter.GetBytes(Session.ParsedShell.UID).Reverse().Skip(1).ToArray();
                    var response = Session.BeanHopperCaller.CreateShell(new CreateShellRequest
                    {
                        SessionKey = Session.BeanHopperSessionKey,
                        SourceIpAddress = Session.SourceIp,
                        UID = uid,
                        CMD = Session.ParsedShell.FVC,
                        IIN = Session.ParsedShell.IIN,
                        OID = Session.ModifyCardRequest.CreateShellOID,
                        ISRN = Session.ModifyCardRequest.CreateShellISRN,
                        MCRN = Session.ModifyCardRequest.CreateShellMCRN,
                        ShellExpiryDate = Session.ModifyCardRequest.CreateShellExpiryDate
                    });
                    if (response.ServerError != null && response.ServerError.Error != null)
                    {
                        Log.Error("BeanHopper failed to create a shell: " + response.ServerError.Details);
                        var errorResponse = new PollForCardResponse { SessionKey = Session.SessionKey, CardReaderName = Session.CardReader, ShellDetails = { Blank = true } };
                        errorResponse.Errors.Add(response.ServerError.Error);
                        return errorResponse;
                    }
                    Session.CreateShellResponse = response;
                    Session.BeanHopperSessionKey = response.SessionKey;
                    var shell = new ITSOShell(response.ShellImage.CardMediaFile.First(x => x.FileID == CMD7.ShellFile).Data) { UID = Session.ParsedShell.UID };
                    foreach (var file in response.ShellImage.CardMediaFile)
                        shell.Files[file.FileID] = new ShellFile((byte)file.FileID, file.Data);
                    Session.ParsedShell = shell;
                    Session.LastAPDUSet = APDUSet.ContinueCreateShell;
                    ResponseRequiringContinue.APDUCommands.AddRange(InitialAPDULists.DesfireCreateITSOApplication.APDUCommands);
                    break;
                case 1:
                    Session.DesfireHelper = new DesfireHelper();
                    ResponseRequiringContinue.APDUCommands.Add(new APDUCommand(Session.DesfireHelper.GenerateExtAuth(req.APDUResponses.Last().Value, new byte[8]))
                    {
                        ExpectedResponseCode = new byte[] { 0x91, 0x00 }
                    });
                    break;
                case 2:
                    if (!Session.DesfireHelper.VerifyRndA(req.APDUResponses[0].Value))
                        throw new Exception("Authenticating on card media resulted in PICC returning different RND_A");
                    // CreateStdDataFile: plain communication, free access (E for each right),
                    // the size little-endian
                    for (byte file = 0; file < 16; file++)
                    {
                        var size = Session.ParsedShell.Files[file].FileData == null ? IPEFileSize : Session.ParsedShell.Files[file].FileData.Length;
                        ResponseRequiringContinue.APDUCommands.Add(new APDUCommand
                        {
                            CLAValue = 0x90,
                            INSValue = 0xCD,
                            Value = new byte[] { file, 0x00, 0xEE, 0xEE, (byte)size, (byte)(size >> 8), (byte)(size >> 16) },
                            ExpectedResponseCode = new byte[] { 0x91, 0x00 }
                        });
                    }
                    break;
                default:
                    _applicationCreated = true;
                    ShellCreated = false;
                    Session.LastAPDUSet = APDUSet.ContinueModify;
                    return Processor.ModifyCard(Session, req);
            }
            return ResponseRequiringContinue;
        }

        /// <summary>
        /// Changes the application key 0 to the BeanHopper's write key, in the session
        /// authenticated while the application was made.
        /// </summary>
        public override IEnumerable<APDUCommand> ConcludeCreateShell()
        {
            return new[]
            {
                new APDUCommand(Session.DesfireHelper.GenerateChangeKeyCommand(0, Session.CreateShellResponse.WriteKey))
                {
                    ExpectedResponseCode = new byte[] { 0x91, 0x00 }
                }
            };
        }
    }
}
