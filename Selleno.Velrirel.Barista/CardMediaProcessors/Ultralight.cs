/*
 * Handles an Ultralight card carrying a CMD4 shell. ITSOShellFromInitialResponse spreads four
 * 16-byte read responses over shell files 0 to 15, one 4-byte page each. It extracts the UID and
 * decides from three bytes of file 6 whether a shell is present. IdentifyITSOShell creates or
 * reuses a Session and parses the shell once. Unless verification is off or the card is blank, it
 * has the BeanHopper verify the shell image and records the per-product results. Writes are one
 * Update Binary per file, with the file index as the page number. Shell creation is split:
 * CreateShell only sets a flag, and ConcludeCreateShell then yields the lock-byte write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Logging;
using Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD;
using Selleno.Velrirel.BeanHopper.ITSO.Shell;
using Selleno.Velrirel.BeanHopper.ITSO.Shell.CardMediaSpecific;
using Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs;
using Selleno.Velrirel.Barista.Communications;
using static Selleno.Velrirel.Barista.Processor;
using Session = Selleno.Velrirel.Barista.Communications.Session;
using StatusResponse = Selleno.Velrirel.Barista.Communications.StatusResponse;
using SessionStatus = Selleno.Velrirel.Barista.Communications.SessionStatus;
using Selleno.Velrirel.Core.Helpers;

namespace Selleno.Velrirel.Barista.CardMediaProcessors
{
    public class Ultralight : CardMediaProcessorBase, ICardMediaProcessor
    {
        static readonly ILog Log = LogManager.GetLogger<Ultralight>();

        /// <summary>
        /// The shell counts as authenticated from the start and the processor reports no
        /// authentication support; the authentication and IPE-read overrides below all return null.
        /// </summary>
        public Ultralight()
        {
            ShellAuthenticated = true;
            SupportsAuthentication = false;
        }

        public override ITSOShell ITSOShellFromInitialResponse(IdentifyCardRequest req)
        {
            // Starts from CMD4 defaults and default files, then overwrites the first 16 files. The
            // 16 bytes of response n fill files 4n to 4n+3, four bytes each; e.g. bytes 8-11 of
            // response 1 become file 6. This needs at least four responses of at least 16 bytes.
            CMD4 cmd = new CMD4();
            var rc = cmd.ShellDefaults;
            rc.Files = cmd.CreateDefaultFiles();
            // put the data we got from the UL into shell files 0 through 15
            for (int sector = 0; sector < 4; sector++)
            {
                var sectorData = req.APDUResponses[sector].Value;
                for (int block = 0; block < 4; block++)
                {
                    var destFile = rc.Files[sector * 4 + block];
                    destFile.FileData = new byte[4];
                    Array.Copy(sectorData, block * 4, destFile.FileData, 0, 4);
                }
            }
            // Read-only flags are set only after the file data is in place, and the blank-card
            // check below tests them.
            cmd.SetReadOnlyFlags(rc);
            // Put the UID in.
            byte[] uid = new byte[8];
            // Bytes 0-2 and 4-7 of response 0 go into positions 1-7 of an 8-byte buffer whose byte
            // 0 stays 0. Reversing it makes BitConverter, on a little-endian host, read them most
            // significant first: e.g. 04 A1 B2 xx C3 D4 E5 F6 gives 0x0004A1B2C3D4E5F6.
            Array.Copy(req.APDUResponses[0].Value, 0, uid, 1, 3);
            Array.Copy(req.APDUResponses[0].Value, 4, uid, 4, 4);
            Array.Reverse(uid);
            // the fourth byte is skipped - it isn't part of the ISO 14443-3 UID, and likely a checksum
            rc.UID = BitConverter.ToUInt64(uid, 0);
            // read the three bytes of the loyalty id
            var loyaltyId = new byte[3];
            // Bytes 8-10 of response 1, the first three bytes of file 6, must equal 24, 1, 4 for
            // the card to count as carrying a CMD4 shell.
            Array.Copy(req.APDUResponses[1].Value, 8, loyaltyId, 0, 3);
            // Is this a CMD4 shell? If not, this should be a blank ultralight card.
            if (ByteArrayHelper.Compare(loyaltyId, new byte[] { 24, 01, 04 }) != 0)
            {
                // if some read-only flags are set on certain files, then throw an exception.
                if (rc.Files.Exists(x => x.ReadOnly))
                    throw new Exception("The card media doesn't contain an ITSO shell but some of the files are marked as read only");
                // Use the one-time-programmable area of the UL to detect whether this is a blank ultralight card
                if (ByteArrayHelper.Compare(rc.Files[3].FileData, new byte[] { 0, 0, 0, 0 }) != 0)
                    throw new Exception("The card media doesn't contain an ITSO shell but the one time programmable area is not blank");
                // Don't bother getting the ITSO directory, it isn't populated since we are dealing with an ultralight card with no shell;
                rc.BlankMedia = true;
                // A card without that marker is returned as blank media only if no file is
                // read-only and file 3 is all zero; otherwise one of the exceptions above is
                // thrown.
                return rc;
            }
            // read the directory and populate it
            var dirData = cmd.GetITSODirectoryData(rc);
            // Only directory entry 0 is filled, from the directory data CMD4 extracts out of the
            // shell files.
            rc.ITSODirectory.DirectoryEntries[0] = new IPEDirectoryEntry(rc, dirData, 0);
            return rc;
        }

        /// <summary>
        /// With no Session yet, the session found under the request's key is marked Ended and
        /// dropped, and a new Session bound to this processor is created. An existing Session is
        /// reused as it is.
        /// </summary>
        public ISelfSerializing IdentifyITSOShell(IdentifyCardRequest req, bool noVerify = false)
        {
            // End any old session which used this session key
            if (Session == null)
            {
                Session = StatusResponse.LookupSessionKey(req.SessionKey, false);
                Session.SetStatus(SessionStatus.Ended);
                Session = null;
            }
            if (Session == null)
            {
                Session = StatusResponse.CreateNewSession();
                Session.CardMediaProcessor = this;
            }
            Session.NoVerify = noVerify;
            // The shell is parsed only once per session; later calls reuse it.
            if (Session.ParsedShell == null)
            {
                Session.ParsedShell = ITSOShellFromInitialResponse(req);
            }
            PollForCardResponse response = new PollForCardResponse()
            {
                SessionKey = Session.SessionKey
            };
            // When neither NoVerify nor blank media applies, the whole shell image is sent to the
            // BeanHopper with the source IP, each file marked as unmodified.
            if (!Session.NoVerify && !Session.ParsedShell.BlankMedia)
            {
                var shellValidation = Session.BeanHopperCaller.VerifyShellImage(new VerifyShellImageRequest()
                {
                    SessionKey = Session.BeanHopperSessionKey,
                    ShellImage = new ShellImage()
                    {
                        CMD = Session.ParsedShell.FVC,
                        UID = Session.ParsedShell.UID,
                        CardMediaFile = Session.ParsedShell.Files.Select(x => new CardMediaFile() { Data = x.FileData, FileID = x.FileIndex, Modified = false }).ToList()
                    },
                    SourceIpAddress = Session.SourceIp
                });
                // A server error is logged and thrown. On success the new BeanHopper session key
                // is stored and also echoed in the response.
                if (shellValidation != null && shellValidation.ServerError != null && shellValidation.ServerError.Error != null)
                {
                    Log.Error("Invalid response from Bean Hopper when calling VerifyShellImage: " + shellValidation.ServerError.Details);
                    throw new Exception("Invalid response from Bean Hopper: " + shellValidation.ServerError.Error);
                }
                Session.BeanHopperSessionKey = shellValidation.SessionKey;
                response.BeanHopperSessionKey = Session.BeanHopperSessionKey;
                // Each change is copied by serializing it and deserializing it as the
                // Communications ChangeMade type.
                foreach (var bhchange in shellValidation.ChangesList)
                    Session.ChangesList.Add(Communications.ChangeMade.Deserialize(bhchange.Serialize()));
                Session.ParsedShell.ITSODirectory.Verified = !shellValidation.DirectoryFailedVerification;
                // Every entry is first marked verified, then each product failure clears the flag
                // on the entry at its ProductIndex. Failure messages are joined with newlines and
                // only logged, so identification still returns a response.
                foreach (var dirEnt in Session.ParsedShell.ITSODirectory.DirectoryEntries)
                {
                    dirEnt.Verified = true;
                }
                if (shellValidation.DirectoryFailedVerification || shellValidation.ProductVerificationFailure.Count > 0)
                {
                    string error = "";
                    foreach (var failure in shellValidation.ProductVerificationFailure)
                    {
                        if (!string.IsNullOrEmpty(failure.Error))
                            error += failure.Error + "\n";
                        Session.ParsedShell.ITSODirectory.DirectoryEntries[(int)failure.ProductIndex].Verified = false;
                    }
                    Log.ErrorFormat("The verify shell image request failed: {0}", error);
                }
            }
            // For blank media or a shell with no products, the product list is emptied and the
            // card capabilities are recomputed from the session.
            response.ShellDetails.PopulateFrom(Session.ParsedShell);
            if (Session.ParsedShell.BlankMedia || Session.ParsedShell.Products.Count == 0)
            {
                response.ShellDetails.Products.Clear();
                response.ShellDetails.UpdateCardCapabilities(Session);
            }
            return response;
        }

        /// <summary>
        /// Always throws NotImplementedException.
        /// </summary>
        public override ISelfSerializing Continue(ContinueRequest req)
        {
            throw new NotImplementedException();
        }

        public override ISelfSerializing WriteBackToCardMedia(IEnumerable<CardMediaFile> filesToUpdate)
        {
            // An empty list returns null. Otherwise each file becomes one Update Binary (FF D6)
            // expecting 90 00, with P2 set to the file ID. Given the one-page-per-file layout
            // built above, file 6 writes page 6. The commands are kept on the instance and
            // returned.
            if (!(filesToUpdate.Any()))
                return null;
            ResponseRequiringContinue = new ResponseRequiringContinue()
            {
                SessionKey = Session.SessionKey
            };
            foreach (var fileToUpdate in filesToUpdate)
            {
                ResponseRequiringContinue.APDUCommands.Add(
                    new Selleno.Velrirel.Barista.Communications.APDUCommand(new Selleno.Velrirel.Core.APDU.InternalAPDUCommand(0xFF, 0xD6, 0x00, (byte)fileToUpdate.FileID, fileToUpdate.Data, 0))
                    {
                        ExpectedResponseCode = new byte[] { 0x90, 0x00 },
                        LeSpecified = false
                    }
                );
            }
            return ResponseRequiringContinue;
        }

        /// <summary>
        /// Reading IPEs, processing their responses and concluding authentication produce nothing
        /// for this media; each returns null.
        /// </summary>
        public override ISelfSerializing GenerateReadIPEAPDUs(System.Collections.Generic.IEnumerable<Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs.IPEDirectoryEntry> forDirectoryEntries)
        {
            return null;
        }

        public override ISelfSerializing ProcessReadIPEResponses(ContinueRequest req)
        {
            return null;
        }

        public override ISelfSerializing ConcludeAuthentication(ContinueRequest req)
        {
            return null;
        }

        /// <summary>
        /// Set by CreateShell and read by ConcludeCreateShell on the same instance.
        /// </summary>
        private bool _creatingShell;
        /// <summary>
        /// Marks that a shell is being created on a blank ultralight. The writes themselves are produced by ConcludeCreateShell.
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public override ISelfSerializing CreateShell(ContinueRequest req)
        {
            this._creatingShell = true;
            return null;
        }

        public override IEnumerable<APDUCommand> ConcludeCreateShell()
        {
            // Without a preceding CreateShell, an empty array is returned, not null.
            if (!_creatingShell)
                return new APDUCommand[] { };
            // write the lock bytes into page 2 of the ultralight
            byte[] lockBytes = new byte[]
            {
                0x00, 0x00, 0xC0, 0x3F // read only
            };
            
            // A single Update Binary to page 2 writes the four lock bytes and expects status 90
            // 00; the first two bytes are zero and the last two carry the lock values.
            return new APDUCommand[] { 
                    new APDUCommand(new Selleno.Velrirel.Core.APDU.InternalAPDUCommand(0xFF, 0xD6, 0x00, 0x02, lockBytes, 0))
                        {
                            ExpectedResponseCode = new byte[] { 0x90, 0x00 },
                            LeSpecified = false
                        }
                };

        }
    }
}
