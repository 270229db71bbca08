/*
 * Runs card sessions that identify a card's shell, verify it through BeanHopper and modify it,
 * either on a local reader or for a remote caller that relays APDUs. Each public entry point finds
 * or creates a Session. The session's CardMediaProcessor carries a set of step flags, so
 * IdentifyITSOShell(session, req) and ModifyCard(session, req) can be called again and again and
 * resume at the first unfinished step. A call that needs the card returns a
 * ResponseRequiringContinue holding APDU commands, and Continue routes the card's answers back by
 * the session's LastAPDUSet. For local sessions the entry points run that loop themselves through
 * ApplyAPDUs, while AwaitCardOnReader picks the processor and initial APDU list by card type and
 * RepopulateShellFiles keeps the parsed shell in step with what is written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Logging;
using System.Security.AccessControl;
using Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD;
using Selleno.Velrirel.BeanHopper.ITSO;
using Selleno.Velrirel.BeanHopper.ITSO.Shell;
using Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs;

using Selleno.Velrirel.Barista.Communications;
using Selleno.Velrirel.Barista.CardMediaProcessors;
using Selleno.Velrirel.Core.APDU;
using Selleno.Velrirel.Core.Helpers;
using APDU = Selleno.Velrirel.Core.APDU;
using XSD = Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD;
using Session = Selleno.Velrirel.Barista.Communications.Session;
using StatusResponse = Selleno.Velrirel.Barista.Communications.StatusResponse;
using SessionStatus = Selleno.Velrirel.Barista.Communications.SessionStatus;
using ModifyTYP2Product = Selleno.Velrirel.Barista.Communications.ModifyTYP2Product;
using IPEState = Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs.IPEDirectoryEntry.IPEState;


namespace Selleno.Velrirel.Barista
{
	public class Processor
	{
		private static readonly ILog Log = LogManager.GetLogger(typeof(Processor));
		/// <summary>
		/// Starts with an empty delegate so it always has an invocation list. Where processors
		/// subscribe with "+= ProgressUpdate", they take the handler list as it is at that moment,
		/// so listeners added later get only this class's own notifications.
		/// </summary>
		public static event EventHandler<ProgressUpdateEventArgs> ProgressUpdate = delegate {};

		/// <summary>
		/// Shared by every session and thread. AwaitCardOnReader sets it when a card's initial
		/// answers fail to parse, and only PollForCard clears it, after a read that ends with no
		/// errors. While it is set, a parse failure no longer hides the card.
		/// </summary>
		static bool _previousSessionHadErrors = false;

		private static bool? _extendedLogging;

		/// <summary>
		/// Result of AwaitCardOnReader: the reader that answered, whether a readable card or blank
		/// media was seen, the initial APDU list and its answers, the processor chosen for the card
		/// type and the shell parsed from those answers. ModifyCard also builds one for remote
		/// sessions from the relayed answers.
		/// </summary>
		private class FoundCardResponse
		{
			public InitialAPDUList APDUList;
			public string ReaderName;
			public bool CardFound;
			public bool BlankCard;
			public List<APDUResponse> ApduResponses;
			public CardMediaProcessorBase CardMediaProcessor;
			public ITSOShell Shell;
		}
		/// <summary>
		/// Each NotifyProgressUpdate overload fills only some of these properties, and the rest
		/// keep their defaults; for example SessionKey stays Guid.Empty unless the five-argument
		/// overload is used.
		/// </summary>
		public class ProgressUpdateEventArgs : EventArgs
		{
			public string ActivityType {get;set;}
			public string ReaderName {get;set;}
			public string ProgressInfo { get; set; }
			public double ProgressValue {get;set;}

			public Guid SessionKey {get;set;}
		}

		/// <summary>
		///     Take in a card reader and use it to interact with an it-so card once wrapped in APDU calls, then unwrap and
		///     return the APDU responses
		/// </summary>
		public static List<APDUResponse> ApplyAPDUs(APDU.CardBase reader, IEnumerable<APDUCommand> commands) 
		{
			// Holds one entry per command sent. The list stops early on a reader failure or an
			// exception, so a caller can compare its count with the command count to spot an
			// incomplete run, as ModifyCard does.
			var responses = new List<APDUResponse>();

			foreach (APDUCommand command in commands)
			{
				try
				{
					// A null LeField is sent as 0, but the lifted comparison null != 0 is true, so
					// DummyBuffer is still set for it. ExpectedResponseCode needs two bytes; a
					// shorter one throws here and ends up as an error entry through the catch
					// below.
					InternalAPDUResponse response = reader.Transmit(new InternalAPDUCommand(command.CLAValue, command.INSValue, command.P1Value, command.P2Value, command.Value, command.LeField ?? 0)
						{
							DummyBuffer = command.LeSpecified || command.LeField != 0,
							OmmitExpectedLength = !command.LeSpecified, 
							StopOn0xAF = command.ExpectedResponseCode[1] == 0xaf
						});

					// A status word that differs from the expected pair marks the entry Errored
					// but does not stop the run. For example, if 90 00 is expected and 91 AE comes
					// back, an error is recorded and the next command is still sent.
					if (response.Errored || response.SW1 != command.ExpectedResponseCode[0] || response.SW2 != command.ExpectedResponseCode[1])
					{
						responses.Add(new APDUResponse { StatusCode = new[] { response.SW1, response.SW2 }, Value = response.Data, Errored = true, ErrorMessage = response.ErrorMessage });
					}
					else
					{
						responses.Add(new APDUResponse { StatusCode = new[] { response.SW1, response.SW2 }, Value = response.Data });
					}

					// Only a failure reported by the reader itself ends the run, and the failed
					// entry is already in the list at that point.
					if (response.Errored)
						break;
				}
				catch (Exception e)
				{
					// An exception yields an entry with no status code or data, and nothing
					// further is sent.
					responses.Add(new APDUResponse { Errored=true, ErrorMessage=e.Message});
					break;
				}
			}

			return responses;
		}

		/// <summary>
		/// Resumes a session after its caller has applied the APDUs of a ResponseRequiringContinue.
		/// A session passed in takes priority over req.SessionKey, and if neither is given the
		/// method throws. LastAPDUSet picks the route: ContinueIdentify goes back into
		/// IdentifyITSOShell, ContinueModify goes into ModifyCard, and any other value goes to the
		/// processor's own Continue. Exceptions from those routes become a PollForCardResponse
		/// carrying the error text and shell details, and the session is set to Errored.
		/// </summary>
		public static ISelfSerializing Continue(ContinueRequest req, Session session = null)
		{
			//If a session wasn't passed in, find one based on the session key in the request
			if (session == null)
			{
				if (req.SessionKey != null)
				{
					// A key that no longer maps to a session throws here, outside the try below,
					// so the caller gets an exception rather than an error response.
					session = StatusResponse.LookupSessionKey(req.SessionKey, false);
					if (session == null)
					{
						Log.ErrorFormat("Failed to look up session with key {0}", req.SessionKey);
						throw new Exception("Failed to look up session with key " + req.SessionKey+", it was most likely terminated");
					}
				}
			}
			
			//No session found
			if (session == null)
			{
				Log.Error("No session in request to Continue Method: " + req.Serialize());
				throw new Exception("Request must contain a SessionKey");
			}

			try
			{
				switch (session.LastAPDUSet)
				{
					case APDUSet.ContinueIdentify:
						//Wrap up the identify commands
						return IdentifyITSOShell(session, req);

					case APDUSet.ContinueModify:
						ISelfSerializing result = ModifyCard(session, req);
						// For local sessions this drives the card directly: each round applies the
						// returned APDUs on the session's reader and feeds the answers back into
						// ModifyCard. It stops at any other response type, or when
						// RequiredMediaISRN is set. That field is used by the torn-communications
						// reply and the locked-file warning to hand control back to the caller.
						while (session.Local && result.GetType() == typeof(ResponseRequiringContinue) && string.IsNullOrEmpty(((ResponseRequiringContinue)result).RequiredMediaISRN))
						{
							// The reader is looked up again on every round, so a reader that
							// disappears mid-run fails the call, and the catch below turns that
							// into an error response.
							APDU.CardBase reader = StatusResponse.Current.LocalCardReaders.FirstOrDefault(x => x.ReaderName == session.CardReader);
							if (reader == null)
								throw new Exception("Card was found on reader " + session.CardReader + " but it is no longer available");
							req = new ContinueRequest
							{
								APDUResponses = ApplyAPDUs(reader, ((ResponseRequiringContinue)result).APDUCommands),
								SessionKey = ((ResponseRequiringContinue)result).SessionKey
							};
							result = ModifyCard(session, req);
						}
						return result;

					default:
						// Any other LastAPDUSet is handled by the processor. If the session has no
						// processor, this throws into the catch below.
						return session.CardMediaProcessor.Continue(req);
				}
			}
			catch (Exception e)
			{
				Log.Error("Exception during Continue", e);
				//Respond with an error record
				var errorResponse = new PollForCardResponse {SessionKey = session.SessionKey};
				errorResponse.Errors.Add(e.ToString());
				errorResponse.ShellDetails.PopulateFrom(session.ParsedShell);
				session.SetStatus(SessionStatus.Errored);
				return errorResponse;
			}
		}

		/// <summary>
		/// Terminate the local session requested
		/// </summary>
		/// <param name="req"></param>
		public static void EndSession(EndSessionRequest req)
		{
			// An unknown or missing key is only logged, and the call then returns without error.
			Session session = null;

			if (req.SessionKey != null)
			{
				session = StatusResponse.LookupSessionKey(req.SessionKey, false);
				if (session == null)
				{
					Log.ErrorFormat("EndSession: Failed to look up session with key {0}", req.SessionKey);
				}
			}

			if (session == null)
				return;

			// Ending only changes the session's status; no card traffic or BeanHopper call happens
			// here.
			session.SetStatus(SessionStatus.Ended);
			Log.Debug("Session " + session.SessionKey + " ended");
		}

		/// <summary>
		///     Now for me to validate this card and see what value it contains
		/// </summary>
		public static ISelfSerializing IdentifyITSOShell(IdentifyCardRequest req, bool noVerify = false, bool includeCyclicLog=false)
		{
			// Create a new session
			Session session = StatusResponse.CreateNewSession();
			// A new session is created for every identify request. The reader name is copied only
			// when one was given, which lets the session keep whatever reader it started with.
			session.NoVerify = noVerify;
			if (!string.IsNullOrWhiteSpace(req.CardReader))
				session.CardReader = req.CardReader;
			//Ensure all other local sessions are terminated
			StatusResponse.AbortSession("Local client handling reader communications");
			
			session.IdentifyCardRequest = req;
			// Clearing the processor makes the session overload start at step 1, where it builds a
			// processor from the request's APDUSet.
			session.CardMediaProcessor = null;

			session.IncludeCyclicLog = includeCyclicLog;
			// req is null on this first pass, because step 1 takes the card data from
			// session.IdentifyCardRequest instead.
			ISelfSerializing result = IdentifyITSOShell(session, null);
			// Local sessions are driven to a final response here: the reader is looked up once,
			// then each ResponseRequiringContinue is applied and routed through Continue by the
			// session's LastAPDUSet. A remote caller instead gets the first
			// ResponseRequiringContinue back and must call Continue itself.
			if (session.Local && result.GetType() == typeof(ResponseRequiringContinue))
			{
				APDU.CardBase reader = StatusResponse.Current.LocalCardReaders.FirstOrDefault(x => x.ReaderName == session.CardReader);
				if (reader == null)
					throw new NotSupportedException("Cannot call continue as the card reader " + session.CardReader + " is no longer available");
				while (session.Local && result.GetType() == typeof(ResponseRequiringContinue))
				{
					result =
								Continue(new ContinueRequest
								{
									APDUResponses = ApplyAPDUs(reader, ((ResponseRequiringContinue)result).APDUCommands),
									SessionKey = session.SessionKey
								}, session);
				}
			}
			return result;
		}

		/// <summary>
		///     Call this to start a verify on a card found with . Will loop through ATR and CSN if not specified
		/// </summary>
		public static ISelfSerializing IdentifyITSOShell(Session session, ContinueRequest req)
		{
			// Works as a state machine over the processor flags IPEsHaveBeenRequested,
			// IPEsHaveBeenRead, ShellAuthenticated, ShellVerified and CardUpdated. Each flag is
			// set before its step runs, so a step that returns APDUs is not repeated when the
			// answers come back through Continue. A step that throws is also not retried on the
			// next call. Step 1 runs only when there is no processor, and it hands the whole first
			// pass to that processor.
			ISelfSerializing result = null;

			// step records the last stage reached and is written into the error log by both catch
			// blocks; for example, "5B" means the VerifyShellImage call failed.
			var step = "0";
			try
			{
				step = "1";
				ExtendedLogging("Step 1 - Create a card media processor and call IdentifyITSOShell on it", session);
				// Only the DESFire, Mifare 4K and Ultralight initial sets are handled here; any
				// other set throws and becomes an error response below. The processor's own
				// IdentifyITSOShell result is returned as is, and later passes arrive through
				// Continue with the processor already in place.
				if (session.CardMediaProcessor == null)
				{
					switch (session.IdentifyCardRequest.APDUSet)
					{
						case APDUSet.Initial_DF_Min:
							session.CardMediaProcessor = new Desfire { Session = session };
							session.CardMediaProcessor.ProgressUpdate += ProgressUpdate;
							return ((Desfire)session.CardMediaProcessor).IdentifyITSOShell(session.IdentifyCardRequest, session.NoVerify);
						case APDUSet.Initial_MF4K_Min:
							session.CardMediaProcessor = new Mifare4k { Session = session };
							session.CardMediaProcessor.ProgressUpdate += ProgressUpdate;
							return ((Mifare4k)session.CardMediaProcessor).IdentifyITSOShell(session.IdentifyCardRequest, session.NoVerify);
						case APDUSet.Initial_UL_Full:
							session.CardMediaProcessor = new Ultralight { Session = session };
							session.CardMediaProcessor.ProgressUpdate += ProgressUpdate;
							return ((Ultralight)session.CardMediaProcessor).IdentifyITSOShell(session.IdentifyCardRequest, session.NoVerify);
						default:
							throw new Exception("Unhandled APDU set used when calling IdentifyITSOShell: " + session.IdentifyCardRequest.APDUSet);
					}
				}

				step = "2";
				ExtendedLogging("Step 2 - Request the IPE and value group data for all IPEs", session);
				// The directory must already have been parsed. A shell without directory entries
				// raises exception type 28 with BeanHopper and fails the call.
				if (!session.CardMediaProcessor.IPEsHaveBeenRequested)
				{
					session.CardMediaProcessor.IPEsHaveBeenRequested = true;
					if (session == null || session.ParsedShell == null || session.ParsedShell.ITSODirectory == null ||
						session.ParsedShell.ITSODirectory.DirectoryEntries == null)
					{
						step = "2A";
						ExtendedLogging("Step 2A", session);
						Log.Debug("IdentifyITSOShell Step 2A, ExceptionTypeId = 28");
						session.BeanHopperCaller.RaiseException(new RaiseExceptionRequest { ExceptionTypeId = 28, SourceIpAddress = session.SourceIp });
						throw new Exception("Shell format problem, card is not formatted correctly");
					}
					//                Reference 7.4.2.3.1
					//                There shall be four IPEs in the shell (IPE0 to IPE3). IPE0 shall be reserved for 
					//                   transit use if required, otherwise it may be used for general purpose data.
					//                IPE1, IPE2 and IPE3 shall be reserved for transit use if required, otherwise 
					//                   they may be used for general purpose data.
					//                7.4.2.4.1
					//                Directory entries shall be packed to the left in the shell directory.
					List<IPEDirectoryEntry> ipesToRead =
						session.ParsedShell.ITSODirectory.DirectoryEntries.Where(x => x.State != IPEState.IPE_DELETED).ToList();
					// Entries in any state except IPE_DELETED are read. A null from the processor
					// means nothing more has to be fetched, so the flow falls straight through to
					// step 3 in the same call.
					var command = session.CardMediaProcessor.GenerateReadIPEAPDUs(ipesToRead);
					if (command != null)
						return command;
				}

				step = "3";
				ExtendedLogging("Step 3 - Read in the additional IPE information", session);
				// req carries the answers to the step 2 APDUs. If the processor returns more
				// commands, step 4 waits for the next Continue.
				if (!session.CardMediaProcessor.IPEsHaveBeenRead)
				{
					session.CardMediaProcessor.IPEsHaveBeenRead = true;
					var command = session.CardMediaProcessor.ProcessReadIPEResponses(req);
					if (command != null)
						return command;
				}

				step = "4";
				ExtendedLogging("Step 4 - Conclude the authentication process", session);
				// Authentication is concluded only once, and its return value is not used here,
				// unlike in ModifyCard.
				if (!session.CardMediaProcessor.ShellAuthenticated)
				{
					session.CardMediaProcessor.ShellAuthenticated = true;
					session.CardMediaProcessor.ConcludeAuthentication(req);
				}

				step = "5";
				ExtendedLogging("Step 5 - Validate the seals using BeanHopper", session);
				// This step is skipped for NoVerify sessions, which then never get a
				// ShellVerificationResponse, so steps 6 and 7A do nothing for them.
				if (!session.NoVerify && !session.CardMediaProcessor.ShellVerified)
				{
					session.CardMediaProcessor.ShellVerified = true;
					//Shell image contains all media files
					var shellImage = new VerifyShellImageRequest
					{
						SessionKey = session.BeanHopperSessionKey,
						ExternalAuthenticateResponse = session.ExternalAuthenticationResponse,
						ShellImage = new ShellImage { CMD = session.ParsedShell.FVC, UID = session.ParsedShell.UID },
						SourceIpAddress = session.SourceIp
					};
					step = "5A";
					ExtendedLogging("Step 5A", session);
					// FileID is the position in ParsedShell.Files, not the file's own FileIndex,
					// so the list order has to match the card's file numbering.
					for (var i = 0; i < session.ParsedShell.Files.Count; i++)
					{
						shellImage.ShellImage.CardMediaFile.Add(new CardMediaFile
						{
							Data = session.ParsedShell.Files[i].FileData,
							FileID = i,
							Modified = session.ParsedShell.Files[i].Modified,
							UpdateMAC = session.ParsedShell.Files[i].MAC,
						});
					}

					step = "5B";
					ExtendedLogging("Step 5B", session);
					session.ShellVerificationResponse = session.BeanHopperCaller.VerifyShellImage(shellImage);
					step = "5C";
					ExtendedLogging("Step 5C", session);
					// The BeanHopper session key is taken from the first verification reply and
					// reused by later BeanHopper calls such as ModifyShellImage.
					if (session.BeanHopperSessionKey == null)
						session.BeanHopperSessionKey = session.ShellVerificationResponse.SessionKey;
					// A server error ends identification with an error response. ShellVerified
					// stays set, so a repeat call moves on to step 6 instead of verifying again.
					if (session.ShellVerificationResponse.ServerError != null && session.ShellVerificationResponse.ServerError.Error != null)
					{
						Log.Error("BeanHopper failed to verify shell: " + session.ShellVerificationResponse.ServerError.Details);
						var errorResponse = new PollForCardResponse { SessionKey = session.SessionKey };
						errorResponse.ShellDetails.PopulateFrom(session.ParsedShell);
						errorResponse.Errors.Add(session.ShellVerificationResponse.ServerError.Error);
						return errorResponse;
					}

					NotifyProgressUpdate("PollForCard", "Reading Card Details", 80);

					step = "5D";
					ExtendedLogging("Step 5D", session);
					// Every entry is first marked verified, then each reported product failure
					// clears the flag on the entry at its ProductIndex. For example, failures for
					// products 1 and 3 leave entries 0 and 2 verified. A ProductIndex outside the
					// directory throws and becomes an error response.
					session.ParsedShell.ITSODirectory.Verified = !session.ShellVerificationResponse.DirectoryFailedVerification;
					foreach (IPEDirectoryEntry entry in session.ParsedShell.ITSODirectory.DirectoryEntries)
					{
						entry.Verified = true;
					}
					if (session.ShellVerificationResponse.DirectoryFailedVerification || session.ShellVerificationResponse.ProductVerificationFailure.Count > 0)
					{
						string error = "";
						foreach (VerifyShellImageResponseProductVerificationFailure productVerificationFailure in session.ShellVerificationResponse.ProductVerificationFailure)
						{
							if (!string.IsNullOrEmpty(productVerificationFailure.Error))
								error += productVerificationFailure.Error + "\n";
							session.ParsedShell.ITSODirectory.DirectoryEntries[productVerificationFailure.ProductIndex].Verified = false;
						}
						Log.ErrorFormat("The verify shell image request failed: {0}", error);
					}
				}

				step = "6";
				ExtendedLogging("Step 6 - Apply and changes back to the card media, i.e. in the case of action listing / hotlisting / key rollover", session);
				if (session.ShellVerificationResponse != null && session.ShellVerificationResponse.ShellImage != null && session.ShellVerificationResponse.ShellImage.CardMediaFile != null)
				{
					//BeanHopper can modify a card by actions and key rollovers, profiling, i.e. get updated values and call writeback
					List<CardMediaFile> updatedFiles =
						session.ShellVerificationResponse.ShellImage.CardMediaFile.Where(x => x.Modified).ToList();
					// Files that BeanHopper flagged Modified are written back, and only once per
					// processor. The changes BeanHopper reports are copied into the session by
					// serializing each XSD ChangeMade and reading it back as the Communications
					// type.
					if (!session.CardMediaProcessor.CardUpdated && updatedFiles.Count > 0)
					{
						step = "6A";
						ExtendedLogging("6A", session);
						session.CardMediaProcessor.CardUpdated = true;
						foreach (XSD.ChangeMade change in session.ShellVerificationResponse.ChangesList)
							session.ChangesList.Add(Communications.EntityBase<Communications.ChangeMade>.Deserialize(change.Serialize()));

						result = session.CardMediaProcessor.WriteBackToCardMedia(updatedFiles);
						// ContinueIdentify routes the write's answers back into this method
						// through Continue. Because CardUpdated is now set, that next pass goes on
						// to step 7.
						session.SetStatus(SessionStatus.AuthenticatedPendingWrites);
						session.LastAPDUSet = APDUSet.ContinueIdentify;
						// remove the files from the session's parsed shell, and repopulate with the same ones returned in the update list we are just about to write back to the card
						RepopulateShellFiles(session, updatedFiles);
						return result;
					}
				}

				step = "7";
				ExtendedLogging("Step 7 Finally - Create the PollForCard response which signifies the end of the process", session);
				var response = new PollForCardResponse { SessionKey = session.SessionKey };
				response.ShellDetails.PopulateFrom(session.ParsedShell);

				step = "7A";
				ExtendedLogging("Step 7A", session);
				if (session.ShellVerificationResponse != null)
				{
					// A failed directory check is added to ChangesList rather than Errors, so it
					// does not count as an error wherever callers such as PollForCard check
					// Errors.
					if (!session.ParsedShell.ITSODirectory.Verified)
						response.ChangesList.Add(new Communications.ChangeMade { ActionPerformed = "Shell Directory failed verification", Error = "Shell Directory failed verification" });

					if (session.ShellVerificationResponse.FulfilmentAvailable != null)
						response.FulfilmentAvailable = session.ShellVerificationResponse.FulfilmentAvailable.Select(x => new Communications.FulfilmentProductOrder { Description = x.Description, ProductOrderId = x.ProductOrderId, RetailProductId = x.RetailProductId }).ToList();

					if (session.ShellVerificationResponse.DirectoryFailedVerification || session.ShellVerificationResponse.ProductVerificationFailure.Count >= 0)
					{
						// Each product verification failure is listed as a change whose action
						// text and error are the same message.
						foreach (VerifyShellImageResponseProductVerificationFailure productVerificationFailure in session.ShellVerificationResponse.ProductVerificationFailure)
						{
							response.ChangesList.Add(new Communications.ChangeMade { ActionPerformed = productVerificationFailure.Error, Error = productVerificationFailure.Error });
						}
					}
				}

				step = "7B";
				ExtendedLogging("Step 7B", session);
				response.ShellDetails.UpdateCardCapabilities(session);
				response.SessionKey = session.SessionKey;
				response.BeanHopperAddress = session.BeanHopperAddress;
				response.BeanHopperSessionKey = session.BeanHopperSessionKey;
				// The session's ISRN is what ModifyCard later uses to tell an existing card from
				// blank media.
				session.ISRN = session.ParsedShell.ISRN;
				step = "7C";
				ExtendedLogging("Step 7C", session);

				result = response;
			}
			catch (ShellFormatException e)
			{
				// Shell format problems are reported to BeanHopper as exception type 5 with the
				// shell's OID, or 0 when no shell was parsed. The error response gets empty
				// ShellDetails.
				var errorResponse = new PollForCardResponse();
				if (session != null)
				{
					errorResponse.SessionKey = session.SessionKey;
				}

				Log.Error(string.Format("$TRL$ IdentifyITSOShell.cs:IdentifyITSOShell()ShellFormatException ex. SessionKey {0} Step {1} ", errorResponse.SessionKey, step), e);
				errorResponse.ShellDetails = new ShellDetails();
				errorResponse.Errors.Add(e.ToString());
				session.BeanHopperCaller.RaiseException(new RaiseExceptionRequest { ExceptionTypeId = 5, SourceIpAddress = session.SourceIp,
					SessionKey = session.BeanHopperSessionKey, ShellOID = session.ParsedShell == null ? (ushort)0 : session.ParsedShell.OID
				});
				session.SetStatus(SessionStatus.Errored);
				result = errorResponse;
			}
			catch (Exception e)
			{
				// Any other failure keeps the shell details when a shell was parsed and marks the
				// session Errored.
				var errorResponse = new PollForCardResponse();
				if (session != null)
					errorResponse.SessionKey = session.SessionKey;

				Log.Error(string.Format("$TRL$ IdentifyITSOShell.cs:IdentifyITSOShell()Exception e. SessionKey {0} Step {1} ", errorResponse.SessionKey, step), e);
				errorResponse.ShellDetails = new ShellDetails();
				if (session != null && session.ParsedShell != null)
				{
					errorResponse.ShellDetails.PopulateFrom(session.ParsedShell);
				}
				errorResponse.Errors.Add(e.ToString());
				session.SetStatus(SessionStatus.Errored);
				result = errorResponse;
			}

			return result;
		}

		private static  void ExtendedLogging(string message, Session session)
		{
		}

		/// <summary>
		/// Starts a modify on a session that has already identified the card. It stores the request
		/// and clears the processor so the session overload re-acquires the card, then, for local
		/// sessions, drives APDUs until a final response or one that names a RequiredMediaISRN. The
		/// local-reader check applies to every call, so this entry point throws on a machine with
		/// no reader even for remote sessions.
		/// </summary>
		public static ISelfSerializing ModifyCard(ModifyCardRequest req)
		{
			if (StatusResponse.Current.LocalCardReaders == null || StatusResponse.Current.LocalCardReaders.Count == 0)
				throw new NotSupportedException("Cannot modify the card as there is no local card reader");

			Session session = null;
			if (req.SessionKey != null)
			{
				session = StatusResponse.LookupSessionKey(req.SessionKey, true);
				if (session == null)
				{
					Log.ErrorFormat("ModifyCard: Failed to look up session with key {0}", req.SessionKey);
				}
			}

			if (session == null)
				throw new Exception("Failed to look up session with key " + req.SessionKey);
			session.ModifyCardRequest = req;
			session.CardMediaProcessor = null;
			ISelfSerializing result = ModifyCard(session, null);
			// A response naming RequiredMediaISRN comes from a torn write or a locked-file
			// warning. It is returned so the caller can present the card again or confirm the
			// write, and then call Continue.
			if (session.Local && result.GetType() == typeof(ResponseRequiringContinue) && string.IsNullOrEmpty(((ResponseRequiringContinue)result).RequiredMediaISRN))
			{
				APDU.CardBase reader = StatusResponse.Current.LocalCardReaders.FirstOrDefault(x => x.ReaderName == session.CardReader);
				if (reader == null)
					throw new NotSupportedException("Cannot call continue as the card reader " + session.CardReader + " is no longer available");
				while (session.Local && result.GetType() == typeof(ResponseRequiringContinue) && string.IsNullOrEmpty(((ResponseRequiringContinue)result).RequiredMediaISRN))
				{
					result =
								Continue(new ContinueRequest
								{
									APDUResponses = ApplyAPDUs(reader, ((ResponseRequiringContinue)result).APDUCommands),
									SessionKey = session.SessionKey
								}, session);
				}
			}
			return result;
		}

		/// <summary>
		/// Modify state machine, resumed by every Continue while LastAPDUSet is ContinueModify. The
		/// order is: build the required permissions, acquire the card and its initial answers,
		/// check it is the same card or blank, optionally create a shell, read the IPEs involved,
		/// authenticate, get the modified shell image from BeanHopper, write the modified files,
		/// then check the write's answers. Each stage is guarded by a processor flag that is set
		/// before the stage runs, and any stage may return early with APDUs or an error response.
		/// </summary>
		public static ISelfSerializing ModifyCard(Session session, ContinueRequest req)
		{
			const string step = "Modify Card";
			ISelfSerializing result = null;
			//Calculate the required permissions, i.e. delete product object, add product ojbect etc
			if (session.RequiredPermissions == null || session.RequiredPermissions.Product == null || session.RequiredPermissions.Product.Count == 0)
			{
				// Permissions are rebuilt only while the list is empty. Delete lookups also
				// compare IFR, so a delete merges with an earlier entry only when that entry's IFR
				// matches the IPE's revision. Modify lookups ignore IFR and merge with any earlier
				// entry that has the same OID, TYP and PTYP.
				session.RequiredPermissions = new RequiredPermissions();
				foreach (Communications.CreateProduct product in session.ModifyCardRequest.CreateProducts)
				{
					session.RequiredPermissions.Product.Add(new XSD.Product { TYP = product.TYP, OID = (int)product.OID, PTYP = product.PTYP, CreationAllowed = true });
				}
				foreach (Communications.ProductId product in session.ModifyCardRequest.DeleteProducts)
				{
					// Product indexes are matched against DirectoryIndex on the parsed shell's
					// products. An unknown index fails the whole request before any card traffic.
					IPEDirectoryEntry ipe = session.ParsedShell.Products.FirstOrDefault(x=> x.DirectoryIndex == product.ProductIndex);
					if(ipe == null)
					{
						Log.ErrorFormat("The request was to delete product {0} which is not found on the parsed shell", product.ProductIndex);
						throw new Exception("Invalid product specified, check your ProductID is correct");
					}
					var parsedIpe = ipe.ParsedIPE;
					var currentRequiredPermission = session.RequiredPermissions.Product.FirstOrDefault(x => x.OID == ipe.OID && x.TYP == ipe.TYP && x.PTYP == ipe.PTYP && x.IFR == (parsedIpe != null ? parsedIpe.IPEFormatRevision : 0));
					if (currentRequiredPermission != null)
						currentRequiredPermission.DeletionAllowed = true;
					else
						session.RequiredPermissions.Product.Add(new XSD.Product { TYP = ipe.TYP, OID = (int)ipe.OID, PTYP = ipe.PTYP, IFR = (byte)(parsedIpe != null ? parsedIpe.IPEFormatRevision : 0), DeletionAllowed = true });
				}
				foreach (Communications.ModifyProduct product in session.ModifyCardRequest.ModifyProducts)
				{
					IPEDirectoryEntry ipe = session.ParsedShell.Products.FirstOrDefault(x=> x.DirectoryIndex == product.ProductIndex);
					if(ipe == null)
					{
						Log.ErrorFormat("The request was to modify product {0} which is not found on the parsed shell", product.ProductIndex);
						throw new Exception("Invalid product specified, check your ProductID is correct");
					}
					var parsedIpe = ipe.ParsedIPE;
					var currentRequiredPermission = session.RequiredPermissions.Product.FirstOrDefault(x => x.OID == ipe.OID && x.TYP == ipe.TYP && x.PTYP == ipe.PTYP);
					if (currentRequiredPermission != null)
					{
						currentRequiredPermission.ModificationAllowed = true;
						// Products of TYP 14 and 16 may be modified but never get add-value or
						// deduct-value permission.
						currentRequiredPermission.AddValueAllowed = ipe.TYP != 16 && ipe.TYP != 14;
						currentRequiredPermission.DeductValueAllowed = ipe.TYP != 16 && ipe.TYP != 14;
					}
					else
					{
						session.RequiredPermissions.Product.Add(new XSD.Product { TYP = ipe.TYP, OID = (int)ipe.OID, PTYP = ipe.PTYP, IFR = (byte)(parsedIpe != null ? parsedIpe.IPEFormatRevision : 0), ModificationAllowed = true, AddValueAllowed = ipe.TYP != 16 && ipe.TYP != 14, DeductValueAllowed = ipe.TYP != 16 && ipe.TYP != 14 });
					}
				}
			}
			FoundCardResponse foundCardResponse = null;
			// The card is acquired again when there is no processor, when there are no initial
			// answers and none came with this call, or when the stored answers do not match the
			// initial set's command count, for example 5 commands but only 3 answers after
			// ApplyAPDUs stopped early. req is not read when the processor is null, which is why
			// ModifyCard(req) can pass null here.
			if (session.CardMediaProcessor == null || (session.CardMediaProcessor.InitialAPDUResponses == null && req.APDUResponses.Count == 0 ||
				 (session.CardMediaProcessor.InitialAPDUResponses != null && session.CardMediaProcessor.InitialAPDUResponses.Count != session.CardMediaProcessor.InitialAPDUSet.APDUCommands.Count)))
			{
				Log.Info("ModifyingCard " + session.ParsedShell.ISRN);
				APDU.CardBase cardReader = null;
				if (session.Local)
				{
                    NotifyProgressUpdate(step, "Polling for card", 0);
					cardReader = StatusResponse.Current.LocalCardReaders.FirstOrDefault(x => x.ReaderName == session.CardReader);
					if (cardReader == null)
						throw new NotSupportedException("Cannot poll for a card as the card reader " + session.CardReader + " is no longer available");
					PollForCardResponse pollForCardResponse = new PollForCardResponse();
					result = pollForCardResponse;
					// Local sessions wait up to 5 seconds on the session's reader. If neither an
					// identified card nor blank media shows up, a torn reply naming the expected
					// ISRN is returned.
					foundCardResponse = AwaitCardOnReader(cardReader.ReaderName, 5);
					if (!foundCardResponse.CardFound && !foundCardResponse.BlankCard)
						return GenerateTornCommunicationsResponse(session);
					string readerName = foundCardResponse.ReaderName;
					// The reader is looked up again by the name that answered, because
					// AwaitCardOnReader falls back to the first reader when the requested name is
					// unknown.
					cardReader = StatusResponse.Current.LocalCardReaders.FirstOrDefault(x => x.ReaderName == readerName);
					if(cardReader == null)
						throw new Exception("Card was found on reader " + readerName + " but it is no longer available");
					pollForCardResponse.CardReaderName = cardReader.ReaderName;
                    NotifyProgressUpdate(step, foundCardResponse.ReaderName, "Card Detected", 10, session.SessionKey);
					// A processor kept from an earlier pass is reused along with its step flags;
					// only its initial APDU set and answers are replaced. This is how a retry
					// after a torn write resumes part-way.
					if (session.CardMediaProcessor == null)
						session.CardMediaProcessor = foundCardResponse.CardMediaProcessor;
					session.CardMediaProcessor.InitialAPDUSet = foundCardResponse.APDUList;
					session.CardMediaProcessor.InitialAPDUResponses = foundCardResponse.ApduResponses;
					session.CardMediaProcessor.Session = session;
				}
				else
				{
					// Remote sessions choose the processor from the shell's FVC: 3 gives Mifare4k,
					// 4 gives Ultralight and 7 gives Desfire, and any other value throws. The
					// initial APDU set is sent to the caller, and its answers come back through
					// Continue.
					switch (session.ParsedShell.FVC)
					{
						case 3:
							session.CardMediaProcessor = new Mifare4k();
							session.CardMediaProcessor.InitialAPDUSet = InitialAPDULists.Mifare4KMinimal;
							break;
						case 4:
							session.CardMediaProcessor = new Ultralight();
							session.CardMediaProcessor.InitialAPDUSet = InitialAPDULists.UltralightFull;
							break;
						case 7:
							session.CardMediaProcessor = new Desfire();
							session.CardMediaProcessor.InitialAPDUSet = InitialAPDULists.DesfireMinimal;
							break;
					}
					if (session.CardMediaProcessor == null)
						throw new Exception("Could not build card media processor during Modify Card for card media type " + session.ParsedShell.FVC);
					session.CardMediaProcessor.Session = session;
					session.LastAPDUSet = APDUSet.ContinueModify;
					return new ResponseRequiringContinue
					{
						SessionKey = session.SessionKey,
						APDUCommands = session.CardMediaProcessor.InitialAPDUSet.APDUCommands
					};
				}
			}
			// The initial answers are handled once per acquisition. The failed-write path clears
			// ProcessedInitialAPDUSet, so a card presented again is checked again.
			if (!session.CardMediaProcessor.ProcessedInitialAPDUSet)
			{
				session.CardMediaProcessor.ProcessedInitialAPDUSet = true;
				if (!session.Local)
				{
					session.CardMediaProcessor.InitialAPDUResponses = req.APDUResponses;
					foundCardResponse = new FoundCardResponse
					{
						APDUList = session.CardMediaProcessor.InitialAPDUSet,
						ApduResponses = req.APDUResponses,
						CardMediaProcessor = session.CardMediaProcessor
					};
				}
				// A session with an ISRN was identified earlier, so the card now presented must
				// rebuild into a shell with the same ISRN and UID. A mismatch or a torn read drops
				// the processor and asks for the card again.
				if (!string.IsNullOrWhiteSpace(session.ISRN))
				{
					try
					{
						ITSOShell itsoShell = session.CardMediaProcessor.ITSOShellFromInitialResponse(new IdentifyCardRequest
						{
							APDUResponses = session.CardMediaProcessor.InitialAPDUResponses ?? req.APDUResponses,
							APDUSet = session.CardMediaProcessor.InitialAPDUSet.APDUSet,
							SessionKey = session.SessionKey
						});

						if (itsoShell == null || itsoShell.ISRN != session.ParsedShell.ISRN || itsoShell.UID != session.ParsedShell.UID)
						{
							Log.Warn("The card media to be updated must be the same as the previously verified card on the session, returning no card in field");
							session.CardMediaProcessor = null;
							return GenerateTornCommunicationsResponse(session);
						}

						NotifyProgressUpdate(step, session.CardReader, "Card Identified", 20, session.SessionKey);
					}
					catch (TornCommunicationsException)
					{
						session.CardMediaProcessor = null;
						return GenerateTornCommunicationsResponse(session);
					}
				}
				else
				{
					// Without an ISRN a new shell is to be created, which needs blank media. A
					// card that already holds a shell is refused with NoCardInField rather than
					// with an error.
					if (foundCardResponse == null)
						throw new Exception("Unexpected lack of card information during ModifyCard");

					if (!foundCardResponse.BlankCard)
					{
						Log.Warn("Was expecting a blank card to create a new shell on but found a card with ISRN " + foundCardResponse.Shell.ISRN + " instead");
						return new PollForCardResponse
						{
							SessionKey = session.SessionKey,
							CardReaderName = session.CardReader,
							NoCardInField = true
						};
					}
				}
			}
			if (session.CardMediaProcessor == null)
				throw new Exception("Unexpected lack of card media processor during ModifyCard");
			// From here on the card's answers come back to ModifyCard, and the session waits for
			// authentication.
			session.LastAPDUSet = APDUSet.ContinueModify;
			session.SetStatus(SessionStatus.AwaitingExternalAuthentication);
			bool creatingShell = false;
			// Shell creation runs once. creatingShell records that it started in this call, so the final
			// write can have the shell-concluding APDUs added to it.
			if (string.IsNullOrWhiteSpace(session.ISRN) && !session.CardMediaProcessor.ShellCreated)
			{
				// An expiry date earlier than the local clock aborts before anything is written,
				// and the reply marks the shell as blank.
				DateTime? shellExpiryDate = session.ModifyCardRequest.CreateShellExpiryDate;
				if (shellExpiryDate.HasValue)
				{
					shellExpiryDate = session.ModifyCardRequest.CreateShellExpiryDate;
					if (shellExpiryDate.Value < DateTime.Now)
					{
						PollForCardResponse errorResponse = new PollForCardResponse()
						{
							SessionKey = session.SessionKey,
							CardReaderName = session.CardReader,
							ShellDetails = {
								Blank = true
							}
						};
						errorResponse.Errors.Add("The shell expiry must be in the future");
						return errorResponse;
					}
				}
				creatingShell = true;
				session.CardMediaProcessor.ShellCreated = true;
				session.CardMediaProcessor.CreateShellStep = 0;
				if (!string.IsNullOrEmpty(session.ModifyCardRequest.CreateShellMCRN))
				{
					// The MCRN is normalised by removing spaces, upper-casing and trimming
					// trailing F characters, and what remains must be all digits. For example,
					// "1234 5678 FF" becomes "12345678".
					string input = session.ModifyCardRequest.CreateShellMCRN.Replace(" ", "").ToUpper().TrimEnd('F');
					foreach (char chr in input)
					{
						if ("0123456789".IndexOf(chr) == -1)
						{
							PollForCardResponse errorResponse = new PollForCardResponse()
							{
								SessionKey = session.SessionKey,
								CardReaderName = session.CardReader,
								ShellDetails = {
									Blank = true
								}
							};
							errorResponse.Errors.Add("The specified MCRN has an incorrect character: " + chr.ToString());
							return errorResponse;
						}
					}
					// The last digit is the check digit: the remaining digits go to
					// Luhn.AddCheckDigit and the result must equal the whole input, so "12345678"
					// is compared with AddCheckDigit("1234567"). An MCRN that is trimmed to
					// nothing skips this check, and the error reply quotes the MCRN with the
					// correct digit.
					if (input.Length > 0)
					{
						string checksum = Luhn.AddCheckDigit(input.Substring(0, input.Length - 1));
						if (input != checksum)
						{
							PollForCardResponse errorResponse = new PollForCardResponse()
							{
								SessionKey = session.SessionKey,
								CardReaderName = session.CardReader,
								ShellDetails = {
									Blank = true
								}
							};
							errorResponse.Errors.Add("The specified MCRN has an incorrect check digit. The card creation has been aborted and the media has not been modified. The MCRN with the correct check digit is " + checksum);
							return errorResponse;
						}
					}
				}
				// CreateShell starts from step 0, and a non-null reply is more APDUs for the
				// caller. Only when it returns null in this same call are the read and
				// authentication stages marked done and the session set to Authenticated.
				ISelfSerializing selfSerializing = session.CardMediaProcessor.CreateShell(null);
				if (selfSerializing != null)
					return selfSerializing;
				session.CardMediaProcessor.IPEsHaveBeenRequested = true;
				session.CardMediaProcessor.IPEsHaveBeenRead = true;
				session.CardMediaProcessor.ShellAuthenticated = true;
				session.SetStatus(SessionStatus.Authenticated);
			}
			if (!session.CardMediaProcessor.IPEsHaveBeenRequested)
			{
				session.CardMediaProcessor.IPEsHaveBeenRequested = true;
				// Only the IPEs named in DeleteProducts and ModifyProducts are read. Indexes
				// outside the directory are skipped, and an index that appears in both lists is
				// added twice.
				List<IPEDirectoryEntry> ipesToRead = new List<IPEDirectoryEntry>();
				foreach (Communications.ProductId product in session.ModifyCardRequest.DeleteProducts)
				{
					if (product.ProductIndex >= 0 && product.ProductIndex < session.ParsedShell.ITSODirectory.DirectoryEntries.Length)
						ipesToRead.Add(session.ParsedShell.ITSODirectory.DirectoryEntries[product.ProductIndex]);
				}
				foreach (Communications.ModifyProduct modifyProduct in session.ModifyCardRequest.ModifyProducts)
				{
					if (modifyProduct.ProductIndex >= 0 && modifyProduct.ProductIndex < session.ParsedShell.ITSODirectory.DirectoryEntries.Length)
						ipesToRead.Add(session.ParsedShell.ITSODirectory.DirectoryEntries[modifyProduct.ProductIndex]);
				}
				result = session.CardMediaProcessor.GenerateReadIPEAPDUs(ipesToRead);
				if (result != null)
					return result;
			}
			if (!session.CardMediaProcessor.IPEsHaveBeenRead)
			{
				// A torn read drops the processor, so the next call goes back to card acquisition.
				session.CardMediaProcessor.IPEsHaveBeenRead = true;
				try
				{
					ISelfSerializing selfSerializing = session.CardMediaProcessor.ProcessReadIPEResponses(req);
					if (selfSerializing != null)
						return selfSerializing;
				}
				catch (TornCommunicationsException)
				{
					session.CardMediaProcessor = null;
					return GenerateTornCommunicationsResponse(session);
				}
			}
			// Authentication runs only for processors that support it. When this call brings no
			// answers, the processor is asked for APDUs with an empty IPE list. If it returns any,
			// IPEsHaveBeenRead is cleared so their answers pass through ProcessReadIPEResponses on
			// the next call before authentication is concluded.
			if (!session.CardMediaProcessor.ShellAuthenticated && session.CardMediaProcessor.SupportsAuthentication)
			{
				if (req.APDUResponses.Count == 0)
				{
					ResponseRequiringContinue requiringContinue = session.CardMediaProcessor.GenerateReadIPEAPDUs(new IPEDirectoryEntry[0]) as ResponseRequiringContinue;
					if (requiringContinue != null && requiringContinue.APDUCommands.Count > 0)
					{
						session.CardMediaProcessor.IPEsHaveBeenRead = false;
						return requiringContinue;
					}
				}
				session.CardMediaProcessor.ShellAuthenticated = true;
				try
				{
					// The session counts as Authenticated once ConcludeAuthentication returns,
					// even if it also returns more APDUs to send.
					ISelfSerializing selfSerializing = session.CardMediaProcessor.ConcludeAuthentication(req);
					session.SetStatus(SessionStatus.Authenticated);
					if (selfSerializing != null)
						return selfSerializing;
				}
				catch (TornCommunicationsException)
				{
					session.CardMediaProcessor = null;
					return GenerateTornCommunicationsResponse(session);
				}
			}
			// A ModifyCardResponse kept on the session means BeanHopper already built the changes,
			// for example before a torn write. After re-authentication BeanHopper is asked again
			// with only the session key and the new authentication response. Its Modified files
			// then replace the Modified files in the stored response.
			if (session.ModifyCardResponse != null && !session.CardMediaProcessor.ShellModified && session.CardMediaProcessor.SupportsAuthentication)
			{
                NotifyProgressUpdate("ModifyCard", "Re-MACing the files on the new session", 50);
				ModifyShellImageRequest request = new ModifyShellImageRequest
				{
					SessionKey = session.BeanHopperSessionKey,
					SourceIpAddress = session.SourceIp,
					ExternalAuthenticateResponse = session.ExternalAuthenticationResponse
				};
				ModifyShellImageResponse shellImage = session.BeanHopperCaller.ModifyShellImage(request);
				if (shellImage.Warnings.Any())
				{
					foreach (string warning in shellImage.Warnings)
					{
						Log.Error("The call to ModifyShellImage on BeanHopper resulted in the following warning: " + warning);
					}
				}
				if (shellImage.Errors.Any())
				{
					session.SetStatus(SessionStatus.Errored);
					PollForCardResponse errorResponse = new PollForCardResponse()
					{
						SessionKey = session.SessionKey
					};
					errorResponse.ShellDetails.PopulateFrom(session.ParsedShell);
					foreach (string error in shellImage.Errors)
					{
						Log.Error("The call to ModifyShellImage on BeanHopper resulted in an error: " + error);
						errorResponse.Errors.Add(error);
					}
					return errorResponse;
				}
				List<CardMediaFile> list = shellImage.ShellImage.CardMediaFile.Where(x => x.Modified).ToList();
				session.ModifyCardResponse.ShellImage.CardMediaFile.RemoveAll(x => x.Modified);
				session.ModifyCardResponse.ShellImage.CardMediaFile.AddRange(list);
				session.CardMediaProcessor.ShellModified = true;
			}
			// This is the first BeanHopper modify for this processor: the ModifyShellImageRequest
			// is built from the request and the parsed shell, then sent. ShellModified is set
			// before the call is made.
			if (!session.CardMediaProcessor.ShellModified)
			{
				session.CardMediaProcessor.ShellModified = true;
                NotifyProgressUpdate("ModifyCard", "Modifying shell image", 50);
				List<XSD.Product> products = BeanHopperProductRepository.Current.GetProducts(false).Product;
				ModifyShellImageRequest request = new ModifyShellImageRequest
				{
					SessionKey = session.BeanHopperSessionKey,
					SourceIpAddress = session.SourceIp,
					ShellImage = {
						CMD = session.ParsedShell.FVC,
						UID = session.ParsedShell.UID
					},
					OverrideDeleteRules = session.ModifyCardRequest.OverrideDeleteRules,
					ExternalAuthenticateResponse = session.ExternalAuthenticationResponse
				};
				// SetShellStatus is sent only when the request asks for a blocked state; otherwise
				// it stays null.
				if (session.ModifyCardRequest.SetShellStatus != null)
				{
					request.SetShellStatus = new SetShellStatus
					{
						Blocked = session.ModifyCardRequest.SetShellStatus.Blocked
					};
				}
				else
				{
					request.SetShellStatus = null;
				}
				// BeanHopper identifies products to delete by the ISAM ID and sequence of the
				// parsed IPE, not by directory index.
				foreach (Communications.ProductId deleteProduct in session.ModifyCardRequest.DeleteProducts)
				{
					if (deleteProduct.ProductIndex >= 0 && deleteProduct.ProductIndex < session.ParsedShell.ITSODirectory.DirectoryEntries.Length)
					{
						IPETYP parsedIpe = session.ParsedShell.ITSODirectory.DirectoryEntries[deleteProduct.ProductIndex].ParsedIPE;
						request.DeleteProducts.Add(new XSD.ProductId
						{
							ISAM_ID = parsedIpe.ISAMID,
							ISAM_Seq = parsedIpe.ISAMS
						});
					}
				}
				// Create products are converted by serializing the Communications type and
				// deserializing the result as the XSD type, so both types must share the same
				// serialized shape.
				foreach (Communications.CreateProduct createProduct in session.ModifyCardRequest.CreateProducts)
					request.CreateProducts.Add(XSD.EntityBase<XSD.CreateProduct>.Deserialize(createProduct.Serialize()));
				request.FulfilProductOrder = session.ModifyCardRequest.FulfilProductOrder;
				foreach (Communications.ModifyProduct modifyProduct in session.ModifyCardRequest.ModifyProducts)
				{
					IPEDirectoryEntry ipeDirectoryEntry = session.ParsedShell.ITSODirectory.DirectoryEntries[modifyProduct.ProductIndex];
					Communications.ModifyProduct serializable = modifyProduct;
					// A stored-value modify is turned into a TYP 2 modify of the parsed IPE, and
					// then the increment and decrement are applied. For example, an STRValue of
					// 500 with increment 200 and decrement 50 becomes 650. Auto top-up changes
					// only when the request says Enabled or Disabled.
					if (modifyProduct.GetType() == typeof(ModifySTRValue))
					{
						ModifySTRValue modifyStrValue = (ModifySTRValue)modifyProduct;
						ModifyTYP2Product modifyTyP2Product = modifyStrValue.ToITSOModify((IPETYP2)ipeDirectoryEntry.ParsedIPE);
						serializable = modifyTyP2Product;
						if (modifyStrValue.IncrementSTRValue != 0U)
							modifyTyP2Product.TYP2ProductDetail.STRValue += (int)modifyStrValue.IncrementSTRValue;
						if (modifyStrValue.DecrementSTRValue != 0U)
							modifyTyP2Product.TYP2ProductDetail.STRValue -= (int)modifyStrValue.DecrementSTRValue;
						if (modifyStrValue.AutoTopUpState == EnabledOrDisabled.Enabled)
							modifyTyP2Product.TYP2ProductDetail.AutoTopUpEnabled = true;
						if (modifyStrValue.AutoTopUpState == EnabledOrDisabled.Disabled)
							modifyTyP2Product.TYP2ProductDetail.AutoTopUpEnabled = false;
						modifyTyP2Product.MethodOfPayment = modifyStrValue.MethodOfPayment;
						modifyTyP2Product.TransactionReference = modifyStrValue.TransactionReference;
						modifyTyP2Product.ExpiryDate = modifyStrValue.ExpiryDate;
					}
					XSD.ModifyProduct beanHopperModifyProduct = XSD.EntityBase<XSD.ModifyProduct>.Deserialize(serializable.Serialize());
					// Each modify is sent with the ISAM ID and sequence of the entry at its
					// ProductIndex; entries outside the directory are left out.
					if (modifyProduct.ProductIndex >= 0 && modifyProduct.ProductIndex < session.ParsedShell.ITSODirectory.DirectoryEntries.Length)
					{
						IPETYP parsedIpe = ipeDirectoryEntry.ParsedIPE;
						beanHopperModifyProduct.ISAM_ID = parsedIpe.ISAMID;
						beanHopperModifyProduct.ISAM_Seq = parsedIpe.ISAMS;
						request.ModifyProducts.Add(beanHopperModifyProduct);
					}
				}
				// The full current image goes to BeanHopper, with each file under its own
				// FileIndex.
				foreach (ShellFile file in session.ParsedShell.Files)
				{
					request.ShellImage.CardMediaFile.Add(new CardMediaFile
					{
						FileID = file.FileIndex,
						Data = file.FileData
					});
				}
				// The reply is kept on the session so the write stage, and a re-MAC after a torn
				// write, can use it.
				session.ModifyCardResponse = session.BeanHopperCaller.ModifyShellImage(request);
				if (session.ModifyCardResponse.Warnings.Any())
				{
					foreach (string warning in session.ModifyCardResponse.Warnings)
					{
						Log.Error("The call to ModifyShellImage on BeanHopper resulted in the following warning: " + warning);
					}
				}
				if (session.ModifyCardResponse.Errors.Any())
				{
					session.SetStatus(SessionStatus.Errored);
					PollForCardResponse errorResponse = new PollForCardResponse()
					{
						SessionKey = session.SessionKey
					};
					errorResponse.ShellDetails.PopulateFrom(session.ParsedShell);
					foreach (string error in session.ModifyCardResponse.Errors)
					{
						Log.Error("The call to ModifyShellImage on BeanHopper resulted in an error: " + error);
						errorResponse.Errors.Add(error);
					}
					return errorResponse;
				}
			}
			if (!session.CardMediaProcessor.CardUpdated)
			{
				// The write stage runs once per processor unless something resets it. With no
				// modified files it throws, except when creating a shell with an OID or ISRN; then
				// there may be nothing to write and the flow goes on to the final response.
				session.CardMediaProcessor.CardUpdated = true;
				List<CardMediaFile> list = session.ModifyCardResponse.ShellImage.CardMediaFile.Where(x => x.Modified).ToList();
				if ((session.ModifyCardRequest.CreateShellOID == 0 && string.IsNullOrWhiteSpace(session.ModifyCardRequest.CreateShellISRN)) || list.Count != 0)
				{
					if (list.Count == 0)
						throw new Exception("The call to ModifyShellImage resulted in no changed card media");
					session.SetStatus(SessionStatus.AuthenticatedPendingWrites);
					if (!session.WarnedAboutWriteErrors)
					{
						// Before the first write, the modified files are checked against files
						// marked ReadOnly in the parsed shell; a FileID past the parsed list
						// counts as not locked. If any match, every file is logged, with old and
						// new contents for the locked ones. A ResponseRequiringContinue with no
						// APDUs but with RequiredMediaISRN is then returned, and resetting
						// CardUpdated lets the next Continue write anyway.
						List<CardMediaFile> lockedFiles = list.Where(x =>
						{
							if (session.ParsedShell.Files.Count > x.FileID)
								return session.ParsedShell.Files[x.FileID].ReadOnly;
							else
								return false;
						}).ToList();
						if (lockedFiles.Any())
						{
							Log.WarnFormat("Attempting to update a media file that appears to be locked, dumping recovery information.");
							foreach (ShellFile file in session.ParsedShell.Files)
							{
								CardMediaFile cardMediaFile = lockedFiles.FirstOrDefault(x => x.FileID == file.FileIndex);
								if (cardMediaFile == null)
									Log.DebugFormat("File {0} was {1}", file.FileIndex.ToString("X2"), ByteArrayHelper.ByteArrayToHexString(file.FileData));
								else
									Log.WarnFormat("Attempting to update a media file that appears to be locked. File {0} previously contained {1} becomming {2}", cardMediaFile.FileID.ToString("X2"), ByteArrayHelper.ByteArrayToHexString(file.FileData), ByteArrayHelper.ByteArrayToHexString(cardMediaFile.Data));
							}
							session.CardMediaProcessor.CardUpdated = false;
							session.LastAPDUSet = APDUSet.ContinueModify;
							session.WarnedAboutWriteErrors = true;
							return new ResponseRequiringContinue
							{
								RequiredMediaISRN = session.ISRN,
								SessionKey = session.SessionKey,
								ProgressInfo = "The requested change involves modifying locked files on the media, this will most likely fail. Call continue to attempt the write anyway"
							};
						}
					}
					if (session.WarnedAboutWriteErrors)
						Log.Info("The user has attempted to write to the card media anyway");
					// WriteBackToCardMedia returns the write APDUs. When this call created the
					// shell, the processor's concluding APDUs are appended to the same batch.
					ISelfSerializing command = session.CardMediaProcessor.WriteBackToCardMedia(list);

					if (command.GetType() == typeof(ResponseRequiringContinue) & creatingShell)
						((ResponseRequiringContinue)command).APDUCommands.AddRange(session.CardMediaProcessor.ConcludeCreateShell());
					session.LastAPDUSet = APDUSet.ContinueModify;
					// The session's shell takes the new data before the card confirms the write; a
					// failed write is caught below on the next call.
					RepopulateShellFiles(session, list);
					NotifyProgressUpdate("ModifyCard", "Writing changes back to card media", 70);
					if (command != null)
						return command;
				}
			}
			// The write's answers are checked here, on the call after the write. Any errored
			// answer resets the processor to card acquisition but keeps IPEsHaveBeenRead set. Once
			// the card is presented again, the flow re-authenticates, asks BeanHopper to re-MAC
			// through the stored ModifyCardResponse, and writes again.
			APDUResponse errored = req.APDUResponses.FirstOrDefault(x => x.Errored);
			if (errored != null)
			{
				Log.Warn("The write back to the card media was unsuccessful for ISRN " + session.ParsedShell.ISRN + " response was " + ByteArrayHelper.ByteArrayToHexString(errored.StatusCode));
				session.CardMediaProcessor.InitialAPDUSet = null;
				session.CardMediaProcessor.InitialAPDUResponses = null;
				session.CardMediaProcessor.ProcessedInitialAPDUSet = false;
				session.CardMediaProcessor.IPEsHaveBeenRead = true;
				session.CardMediaProcessor.ShellAuthenticated = false;
				session.CardMediaProcessor.CardUpdated = false;
				session.CardMediaProcessor.ShellModified = false;
				return GenerateTornCommunicationsResponse(session);
			}
			PollForCardResponse response = new PollForCardResponse()
			{
				SessionKey = session.SessionKey
			};
			response.ShellDetails.PopulateFrom(session.ParsedShell);
			response.CardReaderName = session.CardReader;
			if (session.ModifyCardResponse.Warnings.Any())
				response.Warnings.AddRange(session.ModifyCardResponse.Warnings);
			// Clearing the stored BeanHopper reply keeps a later modify on this session from
			// taking the re-MAC path.
			session.ModifyCardResponse = null;
			session.SetStatus(SessionStatus.Ended);
			if (response.Errors.Count > 0)
			{
				session.SetStatus(SessionStatus.Errored);
				result = response;
			}
			else
			{
				session.SetStatus(SessionStatus.Ended);
				result = response;
			}
			return result;
		}

		/// <summary>
		/// Builds the reply used when the card is missing or different, or a write failed. It
		/// carries no APDUs and sets the expected ISRN as RequiredMediaISRN, so local loops stop.
		/// LastAPDUSet becomes ContinueModify so the next Continue re-enters ModifyCard, and the
		/// session is set to Torn. For remote sessions that have a processor, the next initial APDU
		/// set is DesfireMinimal.
		/// </summary>
		private static ResponseRequiringContinue GenerateTornCommunicationsResponse(Session session)
		{
			ResponseRequiringContinue requiringContinue = new ResponseRequiringContinue();
			requiringContinue.SessionKey = session.SessionKey;
			requiringContinue.RequiredMediaISRN = session.ParsedShell.ISRN;
			session.LastAPDUSet = APDUSet.ContinueModify;
			if (!session.Local && session.CardMediaProcessor != null)
				session.CardMediaProcessor.InitialAPDUSet = InitialAPDULists.DesfireMinimal;
			session.SetStatus(SessionStatus.Torn);
			return requiringContinue;
		}

		/// <summary>
		/// Copies written files into the session's parsed shell so later steps see the card's new
		/// contents. If any written file is a directory sector, the directory is replaced and the
		/// Verified flags are carried over by index. Otherwise, products whose sector chain maps to
		/// a written file lose their ParsedIPE.
		/// </summary>
		private static void RepopulateShellFiles(Session session, IEnumerable<CardMediaFile> updatedFiles)
		{
			List<IPEDirectoryEntry> ipeDirectoryEntryList = new List<IPEDirectoryEntry>();
			bool rebuildIPEList = false;
			foreach (CardMediaFile updatedFile in updatedFiles)
			{
				if (session.ParsedShell.Files == null)
					session.ParsedShell.Files = new List<ShellFile>();
				// The file list is padded with empty, unmodified entries up to the written FileID;
				// for example, writing FileID 5 to a list of 3 files adds files 3, 4 and 5.
				if (session.ParsedShell.Files.Count <= updatedFile.FileID)
				{
					for (int count = session.ParsedShell.Files.Count; count <= updatedFile.FileID; ++count)
						session.ParsedShell.Files.Add(new ShellFile
						{
							FileIndex = (byte)count,
							Modified = false
						});
				}
				session.ParsedShell.Files[updatedFile.FileID].FileData = updatedFile.Data;
				if (session.ParsedShell.CardMediaDefinition.DirectorySectors.Contains(updatedFile.FileID))
					rebuildIPEList = true;
				foreach (IPEDirectoryEntry product in session.ParsedShell.Products)
				{
					if (product != null && product.SectorChainBreadcrumb != null && product.SectorChainBreadcrumb.Count != 0 && !ipeDirectoryEntryList.Exists(x => x == product))
					{
						foreach (int sct in product.SectorChainBreadcrumb)
						{
							if (session.ParsedShell.CardMediaDefinition.GetSectorNumberForSCT((ushort)sct, session.ParsedShell) == updatedFile.FileID)
								ipeDirectoryEntryList.Add(product);
						}
					}
				}
			}
			if (rebuildIPEList)
			{
				// The old directory is held so each entry's Verified flag can be copied by index
				// onto the directory the shell returns after being set to null, and that directory
				// as a whole is marked verified.
				ITSODirectory itsoDirectory = session.ParsedShell.ITSODirectory;
				session.ParsedShell.ITSODirectory = null;
				session.ParsedShell.ITSODirectory.Verified = true;
				for (int index = 0; index < itsoDirectory.DirectoryEntries.Length; ++index)
				{
					if (itsoDirectory.DirectoryEntries[index].Verified)
						session.ParsedShell.ITSODirectory.DirectoryEntries[index].Verified = true;
				}
			}
			else
			{
				foreach (IPEDirectoryEntry ipeDirectoryEntry in ipeDirectoryEntryList)
					ipeDirectoryEntry.ParsedIPE = null;
			}
		}

		/// <summary>
		/// Default poll window in seconds, used when AwaitCardOnReader gets a timeout of 0. It is
		/// set to 10 on first use and cached.
		/// </summary>
		private static int PollForCardTimeout {
			get
			{
				if (_pollForCardTimeout != null)
					return _pollForCardTimeout.Value;

				_pollForCardTimeout = 10;
				return _pollForCardTimeout.Value;
			}
		}
		
		private static int? _pollForCardTimeout;

		/// <summary>
		/// Polls until a card is identified, blank media is seen on a later pass, or time runs out.
		/// With a reader name it stays on that reader, or on the first reader if the name is
		/// unknown; with no name it cycles through all readers. ReaderName is set only when
		/// something was found, which lets callers tell a timeout apart.
		/// </summary>
		private static FoundCardResponse AwaitCardOnReader(string readerName = "", int timeout = 0)
		{
			APDU.CardBase cardReader = null;
			var firstRun = true;
			if (!string.IsNullOrWhiteSpace(readerName))
				cardReader = StatusResponse.Current.LocalCardReaders.FirstOrDefault(x => x.ReaderName == readerName);

			if (cardReader == null)
				cardReader = StatusResponse.Current.LocalCardReaders.FirstOrDefault();

			if (cardReader == null)
				throw new NotSupportedException("Cannot poll for a card as there is no local card reader");

			//Clear the commands log
			if (cardReader._commandsLog.Count > 0)
				cardReader._commandsLog.Clear();

			if (!string.IsNullOrWhiteSpace(readerName) && cardReader.ReaderName != readerName)
				Log.WarnFormat("Could not locate a reader with name {0} using {1} instead", readerName, cardReader.ReaderName);

			// timeout is in seconds. ModifyCard waits 5, and PollForCard passes none, so it gets
			// the 10-second default.
			var until = DateTime.Now.AddSeconds(timeout == 0 ? PollForCardTimeout : timeout);
			var currentReader = StatusResponse.Current.LocalCardReaders.IndexOf(cardReader);
			var foundCardResponse = new FoundCardResponse {ApduResponses = null};
			// Each pass resets the flags, reads the ATR and lets ATRConverter decide whether a
			// card is present and what type it is. The converter's answer overrides the simple
			// non-empty-ATR check.
			while (!foundCardResponse.CardFound && DateTime.Now < until)
			{
				foundCardResponse.CardFound = false;
				foundCardResponse.BlankCard = false;
				var atr = cardReader.GetATR();
				foundCardResponse.CardFound = (atr != null && atr.Length > 0);
				var pAtrConverter = new ATRConverter(atr);
				cardReader.CardType = pAtrConverter.CardType;
				foundCardResponse.CardFound = pAtrConverter.CardFound;

				//Try to talk to the card if present
                if (foundCardResponse.CardFound)
                {
                    cardReader.Connect("", APDU.SHARE.Shared, APDU.PROTOCOL.Any);
                }

				if (foundCardResponse.CardFound)
				{
					// Mifare Classic 1K and 4K are handled with the 4K processor and APDU set. These
					// and Ultralight and DESFire are all the card types ATRConverter finds.
					switch (cardReader.CardType)
					{
						case CardType.MifareUltralight:
							foundCardResponse.APDUList = InitialAPDULists.UltralightFull;
							foundCardResponse.CardMediaProcessor = new Ultralight();
							foundCardResponse.CardMediaProcessor.ProgressUpdate += ProgressUpdate;
							break;
						case CardType.DESFire:
							foundCardResponse.APDUList = InitialAPDULists.DesfireMinimal;
							foundCardResponse.CardMediaProcessor = new Desfire();
							foundCardResponse.CardMediaProcessor.ProgressUpdate += ProgressUpdate;
							break;
						case CardType.MifareClassic1k:
						case CardType.MF4K:
							foundCardResponse.APDUList = InitialAPDULists.Mifare4KMinimal;
							foundCardResponse.CardMediaProcessor = new Mifare4k();
							foundCardResponse.CardMediaProcessor.ProgressUpdate += ProgressUpdate;
							break;
					}
					// The initial list is applied and parsed straight away, so the caller gets the
					// shell, the processor and the processor's initial answers together.
					foundCardResponse.ApduResponses = ApplyAPDUs(cardReader, foundCardResponse.APDUList.APDUCommands);
					ITSOShell shell = null;
					try
					{
						foundCardResponse.Shell = foundCardResponse.CardMediaProcessor.ITSOShellFromInitialResponse(new IdentifyCardRequest
						{
							APDUResponses = foundCardResponse.ApduResponses,
							APDUSet = foundCardResponse.APDUList.APDUSet
						});
						foundCardResponse.CardMediaProcessor.InitialAPDUSet = foundCardResponse.APDUList;
						foundCardResponse.CardMediaProcessor.InitialAPDUResponses = foundCardResponse.ApduResponses;
						shell = foundCardResponse.Shell;
					}
					catch (Exception e)
					{
						
						Log.Warn("Exception while processing card media", e);
						// A failed parse hides the card only when no earlier parse failure is
						// still flagged. Otherwise the card stays found and the caller goes on
						// with it.
						if (!_previousSessionHadErrors)
							foundCardResponse.CardFound = false;
						_previousSessionHadErrors = true;
					}

				    // Blank media is reported as BlankCard with CardFound cleared.
				    if (shell != null && shell.BlankMedia)
				    {
				        foundCardResponse.BlankCard = true;
				        foundCardResponse.CardFound = false;
				    }
				}
				// Blank media ends the wait only after firstRun is cleared by a 50 ms pause. On
				// the first pass the loop goes round again and has to see blank media a second
				// time.
				if (foundCardResponse.CardFound || (foundCardResponse.BlankCard && !firstRun))
				{
					break;
				}
				if (string.IsNullOrWhiteSpace(readerName))
				{
					// With no reader name, readers are tried in turn and the 50 ms pause happens
					// once per full round. For example, with three readers the pause comes after
					// readers 0, 1 and 2 have each been tried.
					currentReader = (currentReader + 1) % StatusResponse.Current.LocalCardReaders.Count;
					cardReader = StatusResponse.Current.LocalCardReaders[currentReader];
					//As we're polling for cards, we need to sleep a bit so we don't pop...
					if (currentReader == 0)
					{
						PCLTimer.Sleep(50);
						firstRun = false;
					}
				}
				else
				{
					PCLTimer.Sleep(50);
					firstRun = false;
				}
			}
			if (cardReader != null)
			{
				// The loop breaks before moving on, so this is the reader that answered.
				if (foundCardResponse.CardFound || foundCardResponse.BlankCard)
					foundCardResponse.ReaderName = cardReader.ReaderName;
			}
            return foundCardResponse;
		}

		/// <summary>
		/// Create a PollForCard with the given parameters
		/// </summary>
		/// <param name="readerName">The card reader to use, send in a blank string to poll all readers</param>
		/// <param name="noVerify">Do not talk to BeanHopper to perform seal verification and operator override checks</param>
		/// <param name="caller"></param>
		/// <param name="includeCyclicLog"></param>
		/// <returns></returns>
		public static PollForCardResponse PollForCard(string readerName, bool noVerify = false, BeanHopperCaller caller = null, bool includeCyclicLog=false)
		{
			var response = new PollForCardResponse();
			
			// If no readers are known, detection runs once more. If there are still none,
			// NoReaderConnected is raised with BeanHopper and the call throws.
			if(StatusResponse.Current.LocalCardReaders == null || StatusResponse.Current.LocalCardReaders.Count == 0)
			{
				//In case the startup detected no readers, but now one is plugged in, we should double check our assumption
				StatusResponse.Current.DetectCardReaders();
				if (StatusResponse.Current.LocalCardReaders == null || StatusResponse.Current.LocalCardReaders.Count == 0)
				{
					BeanHopperCaller.Current.RaiseException(new RaiseExceptionRequest {ExceptionTypeId= (byte)SystemExceptions.NoReaderConnected});
					throw new NotSupportedException("Cannot poll for a card as there is no local card reader");
				}
			}

            APDU.CardBase cardReader = null;

			Session session = null;
			string cardReaderName = readerName;
			
			// Waits for the 10-second default; an empty readerName polls every reader.
			FoundCardResponse foundCardResponse = AwaitCardOnReader(readerName);
			HasProducts(foundCardResponse);

			// Any local session on the reader that answered is aborted, and a failure to abort is
			// only logged.
			if (!string.IsNullOrWhiteSpace(foundCardResponse.ReaderName))
			{
				response.CardReaderName = foundCardResponse.ReaderName;
				cardReaderName = "Local: " + foundCardResponse.ReaderName;
				try
				{
					StatusResponse.AbortSession(cardReaderName);
				}
				catch (Exception ex)
				{
					Log.Error("Exception while aborting the local session", ex);
				}
			}

			// Blank media gets a new local session with the raw shell and no processor, and is
			// reported without an ISRN. What may be created depends on the initial set: DESFire
			// lists every creatable product, Ultralight lists only creatable products of TYP 27 to
			// 29, and Mifare 4K lists no creatable products or shells.
			if (foundCardResponse.BlankCard && foundCardResponse.APDUList.APDUSet == APDUSet.Initial_DF_Min)
			{
				session = StatusResponse.CreateNewSession();
				session.ParsedShell = foundCardResponse.Shell;
				session.CardReader = foundCardResponse.ReaderName;
				session.Local = true;
				response.NoCardInField = false;
				response.ShellDetails = new ShellDetails();
				response.ShellDetails.PopulateFrom(foundCardResponse.Shell);
				response.SessionKey = session.SessionKey; 
				
				response.ShellDetails.ISRN = "";
				response.ShellDetails.CardCapabilities.CreatableProducts.AddRange(BeanHopperProductRepository.Current.GetProducts(false).Product.Where(x=> x.CreationAllowed).Select(x=> new Communications.Product(x)));
				response.ShellDetails.CardCapabilities.CreatableShells.AddRange(StatusResponse.Current.GetCreatableShells(session.ParsedShell.FVC));
				return response;
			}
			if (foundCardResponse.BlankCard && foundCardResponse.APDUList.APDUSet == APDUSet.Initial_UL_Full)
			{
				//Lite card, just for sales information
				session = StatusResponse.CreateNewSession();
				session.CardReader = foundCardResponse.ReaderName;
				session.ParsedShell = foundCardResponse.Shell;
				session.Local = true;
				response.NoCardInField = false;
				response.ShellDetails = new ShellDetails();
				response.ShellDetails.PopulateFrom(foundCardResponse.Shell);
				response.SessionKey = session.SessionKey; 
				response.ShellDetails.ISRN = "Blank Ultralight Card";
				//Only allow the creation of sales information, set this to allowed if additional P2J types are ever allowed to be created
				response.ShellDetails.CardCapabilities.CreatableProducts.AddRange(BeanHopperProductRepository.Current.GetProducts(false).Product.Where(x => x.CreationAllowed && x.TYP >= 27 && x.TYP <= 29).Select(x => new Communications.Product(x)));
				response.ShellDetails.CardCapabilities.CreatableShells.AddRange(StatusResponse.Current.GetCreatableShells(session.ParsedShell.FVC));
				return response;
			}
			if (foundCardResponse.BlankCard && foundCardResponse.APDUList.APDUSet == APDUSet.Initial_MF4K_Min)
			{
				session = StatusResponse.CreateNewSession();
				session.CardReader = foundCardResponse.ReaderName;
				session.ParsedShell = foundCardResponse.Shell;
				session.Local = true;
				response.NoCardInField = false;
				response.ShellDetails = new ShellDetails();
				response.ShellDetails.PopulateFrom(foundCardResponse.Shell);
				response.SessionKey = session.SessionKey; 
				response.ShellDetails.ISRN = "Blank Mifare 4K Card";
				return response;
			}
			if (!foundCardResponse.CardFound)
			{
				// If nothing is found before the timeout, the reply is NoCardInField and no
				// session is made.
				response.NoCardInField = true;
				return response;
			}
            NotifyProgressUpdate("PollForCard", "Card Detected", 0);
            readerName = foundCardResponse.ReaderName;
			cardReader = StatusResponse.Current.LocalCardReaders.FirstOrDefault(x => x.ReaderName == readerName);
			if(cardReader == null)
				throw new Exception("Card was found on reader " + readerName + " but it is no longer available");
			// An identified card gets a new local session that adopts the processor and shell from
			// the poll. Because the processor is already set, step 1 of IdentifyITSOShell is
			// skipped and identification starts by reading the IPEs.
			session = StatusResponse.CreateNewSession();
			session.Local = true;
			session.IncludeCyclicLog = includeCyclicLog;
			session.ParsedShell = foundCardResponse.Shell;
			session.NoVerify = noVerify;
			session.CardMediaProcessor = foundCardResponse.CardMediaProcessor;
			session.CardMediaProcessor.Session = session;
			session.CardReader = foundCardResponse.ReaderName;
			// A caller passed in replaces the session's BeanHopper caller for all later
			// verification and modify calls.
			if (caller != null)
				session.BeanHopperCaller = caller;
			session.IdentifyCardRequest = new IdentifyCardRequest
			{
				APDUResponses = foundCardResponse.ApduResponses.ToList(),
				APDUSet = foundCardResponse.APDUList.APDUSet,
				CardReader = readerName,
				SessionKey = session.SessionKey
			};

            NotifyProgressUpdate("PollForCard", "Reading Card Details", 25);

            ISelfSerializing resp = IdentifyITSOShell(session, null);
			// The identify loop runs to its final response here, with Continue routing each round
			// by the session's LastAPDUSet.
			while (resp.GetType() == typeof (ResponseRequiringContinue))
			{
				resp =
					Continue(new ContinueRequest
					{
						APDUResponses = ApplyAPDUs(cardReader, ((ResponseRequiringContinue) resp).APDUCommands),
						SessionKey = session.SessionKey
					}, session);
			}

			// Anything other than a PollForCardResponse at the end is treated as a failure.
			var responseSerializing = resp as PollForCardResponse;

			if (responseSerializing == null)
				throw new Exception("Unknown failure reading card media");

			responseSerializing.CardReaderName = response.CardReaderName;

			if (responseSerializing.ShellDetails != null)
			{
				session.ISRN = responseSerializing.ShellDetails.ISRN;
			}

			// A clean read clears the shared error flag that AwaitCardOnReader checks.
			if (responseSerializing.Errors.Count == 0)
				_previousSessionHadErrors = false;
			session.SetStatus(SessionStatus.CardIdentified);
			return responseSerializing;
		}

		/// <summary>
		/// Any failure, such as a missing shell, counts as having no products.
		/// </summary>
		private static bool HasProducts(Session session)
		{
			try
			{
				return session.ParsedShell.Products.Any();
			}
			catch (Exception)
			{
				return false;
			}
		}

		private static bool HasProducts(FoundCardResponse foundCardResponse)
		{
			try
			{
				return foundCardResponse.Shell.Products.Any();
			}
			catch (Exception)
			{
				return false;
			}
		}
		/// <summary>
		/// Each overload raises the event with a null sender and sets only the fields it takes.
		/// </summary>
		private static void NotifyProgressUpdate(string info)
		{
		    if (ProgressUpdate != null)
			    ProgressUpdate(null, new ProgressUpdateEventArgs {ProgressInfo = info});
		}
		private static void NotifyProgressUpdate(double progressValue)
		{
		    if (ProgressUpdate != null)
		        ProgressUpdate(null, new ProgressUpdateEventArgs {ProgressValue = progressValue});
		}
		private static void NotifyProgressUpdate(string activity, string info, double progressValue)
		{
		    if (ProgressUpdate != null)
		        ProgressUpdate(null, new ProgressUpdateEventArgs {ActivityType = activity, ProgressInfo = info, ProgressValue = progressValue});
		}

		private static void NotifyProgressUpdate(string activity,string reader, string info, double progressValue, string sessionKey)
		{
			if (ProgressUpdate != null)
			{
				// sessionKey must be empty or a Guid string. Empty gives Guid.Empty, and any other
				// text makes the Guid constructor throw FormatException.
				Guid session = string.IsNullOrEmpty(sessionKey) ? Guid.Empty : new Guid(sessionKey);
				ProgressUpdate(null, new ProgressUpdateEventArgs { ActivityType = activity, ReaderName = reader, ProgressInfo = info, ProgressValue = progressValue, SessionKey = session });
			}
		}

		private static void NotifyProgressUpdate(ProgressUpdateEventArgs args)
		{
			if (ProgressUpdate != null)
				ProgressUpdate(null, args);
		}
	}
}
