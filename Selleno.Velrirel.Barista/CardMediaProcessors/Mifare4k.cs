/*
 * Turns a Mifare 4K card's responses into an ITSO shell and produces the APDUs that read its IPE
 * sectors. ITSOShellFromInitialResponse builds the shell and picks the better of two directory
 * copies. GenerateReadIPEAPDUs derives the files to read from that directory and stores their
 * order in Session.FilesToLoad; unless verification is off, it also allocates an ISAM through the
 * BeanHopper caller. ProcessReadIPEResponses must be given the responses to those exact commands,
 * because it relies on the same order and per-file response count to put the data back into
 * Session.ParsedShell.Files. This processor carries out no writing, no shell creation and no
 * Continue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD;
using Selleno.Velrirel.BeanHopper.ITSO.Shell;
using Selleno.Velrirel.BeanHopper.ITSO.Shell.CardMediaSpecific;
using Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs;
using Selleno.Velrirel.Barista.Communications;
using static Selleno.Velrirel.Barista.Processor;
using Session = Selleno.Velrirel.Barista.Communications.Session;
using Selleno.Velrirel.Core.Helpers;
using Common.Logging;

namespace Selleno.Velrirel.Barista.CardMediaProcessors
{
    public class Mifare4k : CardMediaProcessorBase, ICardMediaProcessor
    {
        static readonly ILog Log = LogManager.GetLogger<Mifare4k>();

        public override ITSOShell ITSOShellFromInitialResponse(IdentifyCardRequest initialListResponses)
        {
            ITSOShell rc = null;
            // Only the Initial_MF4K_Min response set is accepted; the fixed response positions
            // read below depend on that set's layout.
            if (initialListResponses.APDUSet != APDUSet.Initial_MF4K_Min)
                throw new NotSupportedException("Unexpected APDU set encountered");
            ulong uid = 0;
            // The UID is taken only from a first response of exactly 4 bytes; otherwise it stays
            // 0. BitConverter reads it in host byte order, e.g. bytes 01 02 03 04 give 0x04030201
            // on a little-endian host.
            if (initialListResponses.APDUResponses.Count > 0 &&
                initialListResponses.APDUResponses[0].Value.Length == 4)
                uid = BitConverter.ToUInt32(initialListResponses.APDUResponses[0].Value, 0);
            // If there's no shell, return a blank shell
            if (initialListResponses.APDUResponses[2].Errored ||
                (initialListResponses.APDUResponses[2].StatusCode == null) ||
                (initialListResponses.APDUResponses[2].StatusCode[0] != 0x90) ||
                (initialListResponses.APDUResponses[2].StatusCode[1] != 0)
                )
            {
                // Response 2 is read without a count check, so the set needs at least three
                // responses. Anything other than a non-errored 90 00 status on it, including a
                // missing status, yields CMD4.Shell marked as blank media with a placeholder ISRN.
                rc = CMD4.Shell;
                rc.BlankMedia = true;
                rc.ISRN = "Blank / Unknown Mifare 4K";
                return rc;
            }
            // The shell image is responses 3 and 4 joined in order, which needs at least five
            // responses; with fewer, rc stays null and the exception below is thrown.
            if (initialListResponses.APDUResponses.Count > 4)
            {
                using (var bs_shell = new BitStream())
                {
                    bs_shell.Write(initialListResponses.APDUResponses[3].Value);
                    bs_shell.Write(initialListResponses.APDUResponses[4].Value);
                    rc = new ITSOShell(bs_shell.ToByteArray())
                    {
                        UID = uid
                    };
                }
            }
            // if we didn't get a shell after all, give up
            if (rc == null) throw new Exception("Invalid shell encountered, possibly not an ITSO card");
            // now try to create an ITSO directory. First check copy 1
            ITSODirectory dirs1 = null, dirs2 = null;
            // Directory copy 1 is the seven responses 6 to 12 joined, and copy 2 is responses 13
            // to 19. A copy that fails to parse is logged and left null instead of aborting, so
            // one damaged copy still leaves the other usable.
            if (initialListResponses.APDUResponses.Count > 12)
            {
                using (var bs = new BitStream())
                {
                    for (byte i = 6; i < 13; i++)
                    {
                        bs.Write(initialListResponses.APDUResponses[i].Value);
                    }
                    try
                    {
                        dirs1 = new ITSODirectory(rc, bs.ToByteArray());
                    }
                    catch (Exception)
                    {
                        Log.Error("Failed to parse copy 1 of the ITSO directory from a Mifare 4k card");

                    }
                }
            }
            // Copy 2 is only attempted when there are at least 20 responses.
            if (initialListResponses.APDUResponses.Count > 19)
            {
                using (var bs = new BitStream())
                {
                    for (byte i = 13; i < 20; i++)
                    {
                        bs.Write(initialListResponses.APDUResponses[i].Value);
                    }
                    try
                    {
                        dirs2 = new ITSODirectory(rc, bs.ToByteArray());
                    }
                    catch (Exception)
                    {
                        Log.Error("Failed to parse copy 2 of the ITSO directory from a Mifare 4k card");
                    }
                }
            }
            // Choose whichever of the two directories has the highest DIRS value, ignoring 255
            if (dirs1 != null && dirs2 != null && dirs1.DIRS < dirs2.DIRS && dirs2.DIRS != 255)
                dirs1 = dirs2;
            // With the test above: copies at DIRS 3 and 4 pick copy 2; if copy 2 has DIRS 255,
            // copy 1 is kept even if lower; a tie keeps copy 1; if only copy 2 parsed, it is used.
            // If neither parsed, the shell gets no directory and no directory file is stored.
            if (dirs1 == null && dirs2 != null)
                dirs1 = dirs2;
            rc.ITSODirectory = dirs1;
            // if we got a directory, store it as the file data for File #39
            if (dirs1 != null)
                rc.Files[CMD3.DirectorySector] = new ShellFile(CMD3.DirectorySector, dirs1.ToByteArray(false));
            return rc;
        }

        /// <summary>
        /// Always throws, naming the session's last APDU set so the unexpected flow can be traced.
        /// </summary>
        public override ISelfSerializing Continue(ContinueRequest req)
        {
            throw new NotImplementedException("Unexpected control flow within the Mifare 4k card processor: " + Session.LastAPDUSet.ToString());
        }

        public override ISelfSerializing WriteBackToCardMedia(IEnumerable<CardMediaFile> filesToUpdate)
        {
            // Callers get null either way: null or empty input returns at once, and otherwise only
            // a warning is logged and no commands are produced.
            if (filesToUpdate == null || !(filesToUpdate.Any()))
                return null;
            Log.Warn("Attempt to write to a Mifare4k which is not supported");
            return null;
        }


        public override ISelfSerializing GenerateReadIPEAPDUs(System.Collections.Generic.IEnumerable<Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs.IPEDirectoryEntry> forDirectoryEntries)
        {
            // The new ResponseRequiringContinue is kept on the instance, tagged with the current
            // session key; the loops below append to its command list and it is returned at the
            // end.
            ResponseRequiringContinue = new ResponseRequiringContinue()
            {
                SessionKey = Session.SessionKey
            };
            System.Collections.Generic.List<byte> filesToLoad = new System.Collections.Generic.List<byte>();

            // The scan covers every entry of the parsed directory; forDirectoryEntries is only
            // passed on to SelectBeanHopper. Entries with no breadcrumb, state 0 or TYP 0 are
            // skipped. Each breadcrumb value is mapped through the sector chain map, values of 0
            // or outside the map are ignored, and a file is listed once, in first-seen order.
            foreach (var dirEntry in Session.ParsedShell.ITSODirectory.DirectoryEntries)
            {
                var seq = dirEntry.SectorChainBreadcrumb;
                var ipeState = dirEntry.State;
                if (seq != null && ipeState != 0 && dirEntry.TYP != 0)
                {
                    var chainMap = Session.ParsedShell.CardMediaDefinition.GetSectorChainMap(Session.ParsedShell);
                    foreach (var seqEntry in seq)
                    {
                        if (seqEntry > 0 && seqEntry < chainMap.Length)
                        {
                            var fileIndex = chainMap[seqEntry];
                            if (!filesToLoad.Contains(fileIndex))
                                filesToLoad.Add(fileIndex);
                        }
                    }
                }
            }

            // Use these later to correctly interpret the results of the reads
            Session.FilesToLoad = filesToLoad.ToArray();
            // Create the authentications and reads
            foreach (var fileToLoad in filesToLoad)
            {
                // Each file gets one authenticate command, then SectorBlockCount - 1 Read Binary
                // commands of 16 bytes. For example, a count of 4 gives the authenticate plus
                // reads of blocks 0, 1 and 2: four responses, the stride ProcessReadIPEResponses
                // expects.
                var fileSectorCount = CMD3.SectorBlockCount(fileToLoad);
                var myAPDUCommands = ResponseRequiringContinue.APDUCommands;

                // PC/SC General Authenticate (FF 86). Its data carries version 1, the Mifare block
                // mapped from the file's block 0, key type 0x60 and key number 0.
                var apduCommand = new APDUCommand()
                {
                    CLAValue = 0xFF,
                    INSValue = 0x86,
                    P1Value = 0x00,
                    P2Value = 0x00,
                    LeField = null,
                    Value = new byte[] {
                                    0x01,
                                    0x00,
                                    CMD3.ITSOSectorBlockToMifareBlock(fileToLoad, 0),
                                    0x60,
                                    0x00,
                                },
                    ExpectedResponseCode = new byte[] { 0x90, 0x00 }
                };
                myAPDUCommands.Add(apduCommand);

                // The loop stops one short of SectorBlockCount, so the file's last block is not
                // requested.
                for (byte i = 0; i < fileSectorCount - 1; i++)
                {
                    myAPDUCommands = ResponseRequiringContinue.APDUCommands;

                    apduCommand = new APDUCommand()
                    {
                        CLAValue = 0xFF,
                        INSValue = 0xB0,
                        P1Value = 0x00,
                        P2Value = CMD3.ITSOSectorBlockToMifareBlock(fileToLoad, i),
                        LeField = 0x10,
                        Value = null,
                        ExpectedResponseCode = new byte[] { 0x90, 0x00 }
                    };
                    myAPDUCommands.Add(apduCommand);
                }
            }
            // When verification is on, any earlier external authentication response is cleared
            // first. The BeanHopper is then selected for the shell's FVC, OID and the given
            // entries. AllocateISAM is sent an 8-byte challenge buffer with the UID and shell
            // data.
            if (!Session.NoVerify)
            {
                Session.ExternalAuthenticationResponse = null;
                Session.SelectBeanHopper(Session.ParsedShell.FVC, Session.ParsedShell.OID, forDirectoryEntries);
                var allocResponse = Session.BeanHopperCaller.AllocateISAM(new AllocateISAMRequest()
                {
                    CMD = Session.ParsedShell.FVC,
                    ChallengeData = new byte[8],
                    UID = Session.ParsedShell.UID,
                    ShellFile = Session.ParsedShell.ShellData,
                    SessionKey = Session.BeanHopperSessionKey
                });
                // A server error is logged with its details and thrown with its error text. On
                // success, the returned session key replaces the BeanHopper session key for later
                // calls.
                if (allocResponse != null && allocResponse.ServerError != null && allocResponse.ServerError.Error != null)
                {
                    Log.Error("Error during Allocate ISAM: " + allocResponse.ServerError.Details);
                    throw new Exception("Error during Allocate ISAM: " + allocResponse.ServerError.Error);
                }
                Session.BeanHopperSessionKey = allocResponse.SessionKey;
            }

            return ResponseRequiringContinue;
        }

        public override ISelfSerializing ProcessReadIPEResponses(ContinueRequest req)
        {
            // Responses are consumed in the order GenerateReadIPEAPDUs issued the commands: for
            // each file in Session.FilesToLoad, one authenticate response is skipped, then
            // SectorBlockCount - 1 block responses follow. For example, two files with counts 4
            // and 3 use responses 1-3 and 5-6.
            byte fileIdx = 0;
            int respIdx = 0;
            // walk over the files which were loaded
            for (; fileIdx < Session.FilesToLoad.Length; fileIdx++)
            {
                // skip the authentication response which precedes the file blocks
                respIdx++;
                byte file = Session.FilesToLoad[fileIdx];
                byte fileSectorCount = CMD3.SectorBlockCount(file);
                // Each file's joined block data replaces the entry at that file index in
                // Session.ParsedShell.Files; the method always returns null.
                using (var bs = new BitStream())
                {
                    for (int j = 0; j < fileSectorCount - 1; j++)
                    {
                        // walk over these in the same order, and combine the responses into a single output stream
                        // only if the response wasn't errored
                        if (!req.APDUResponses[respIdx].Errored)
                            bs.Write(req.APDUResponses[respIdx].Value);
                        // The index advances even past an errored block, so later blocks stay
                        // aligned; the errored block's data is just left out, which makes the file
                        // shorter.
                        respIdx++;
                    }
                    // Find out which sector id from the itso shell maps to this file
                    var idx = CMD3.GetITSOSectorIDForCardMediaSector(file);
                    // write the shell file back to the parsed shell card
                    Session.ParsedShell.Files[Session.FilesToLoad[fileIdx]] = new ShellFile(Session.FilesToLoad[fileIdx], bs.ToByteArray());
                }
            }
            return null;
        }

        public override ISelfSerializing CreateShell(ContinueRequest req)
        {
            // Always throws; shell creation is not carried out for this media.
            throw new NotImplementedException("Mifare 4k card creation is not implemented");
        }

        /// <summary>
        /// Returns null rather than an empty sequence.
        /// </summary>
        public override IEnumerable<APDUCommand> ConcludeCreateShell()
        {
            return null;
        }


        /// <summary>
        /// Returns null; this processor produces no commands to conclude authentication.
        /// </summary>
        public override ISelfSerializing ConcludeAuthentication(ContinueRequest req)
        {
            return null;
        }

    }
}
