// Stand-in for the BeanHopper server (not the real server): answers the calls Barista's
// BeanHopperCaller posts (CompressedXML to <address>/<call>) from one settings file, computing
// each answer from the request with the ITSO shell classes. It changes DESFire (CMD 7) images
// and verifies Mifare 4K (CMD 3) and Ultralight (CMD 4) ones too; it checks no seals and holds no
// keys.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Threading;
using Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD;
using Selleno.Velrirel.BeanHopper.ITSO.Shell;
using Selleno.Velrirel.BeanHopper.ITSO.Shell.CardMediaSpecific;
using Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs;
using Selleno.Velrirel.Core.Helpers;

namespace BeanHopperStandIn
{
    public class BeanHopperServer : IDisposable
    {
        /// <summary>
        /// The ID of the stand-in's one ISAM, put in the trailer of the products it creates.
        /// </summary>
        public const uint ISAMID = 0x00C0FFEE;

        class Media
        {
            public byte CMD;
            public uint IIN;
            public ushort OID;
            public uint NextISSN;
            public uint ISSNsLeft;
        }

        class Served
        {
            public int OID;
            public byte TYP;
            public byte PTYP;
        }

        readonly List<Media> _media = new List<Media>();
        readonly List<Served> _products = new List<Served>();
        readonly HashSet<string> _hotlist = new HashSet<string>();
        readonly HashSet<string> _newShellSessions = new HashSet<string>();
        readonly Dictionary<string, ModifyShellImageResponse> _lastModify = new Dictionary<string, ModifyShellImageResponse>();
        readonly Dictionary<string, byte[]> _allocatedShells = new Dictionary<string, byte[]>();
        uint _isamSequence;
        HttpListener _listener;

        /// <summary>
        /// Reads the settings and answers calls on the prefix (http://localhost:port/) until Stop.
        /// </summary>
        public void Start(string prefix, string settingsPath)
        {
            foreach (var line in File.ReadAllLines(settingsPath))
            {
                var w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0 || w[0].StartsWith("#"))
                    continue;
                switch (w[0])
                {
                    case "media":
                        _media.Add(new Media { CMD = byte.Parse(w[1]), IIN = Convert.ToUInt32(w[2], 16), OID = ushort.Parse(w[3]), NextISSN = uint.Parse(w[4]), ISSNsLeft = uint.Parse(w[5]) });
                        break;
                    case "product":
                        _products.Add(new Served { OID = w[1] == "*" ? 0 : int.Parse(w[1]), TYP = byte.Parse(w[2]), PTYP = byte.Parse(w[3]) });
                        break;
                    case "hotlist":
                        _hotlist.Add(w[1]);
                        break;
                    default:
                        throw new FormatException("Unknown line in " + settingsPath + ": " + line);
                }
            }
            _listener = new HttpListener();
            _listener.Prefixes.Add(prefix);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            if (_listener != null)
                _listener.Close();
            _listener = null;
        }

        public void Dispose()
        {
            Stop();
        }

        void Serve()
        {
            var listener = _listener;
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                var call = context.Request.Url.Segments.Last();
                try
                {
                    var body = new MemoryStream();
                    context.Request.InputStream.CopyTo(body);
                    var reply = new CompressedXML(Answer(call, CompressedXML.FromByteArray(body.ToArray()))).ToByteArray();
                    context.Response.ContentType = CompressedXML.MediaType;
                    context.Response.OutputStream.Write(reply, 0, reply.Length);
                }
                catch (Exception e)
                {
                    Console.WriteLine(call + " failed: " + e);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        ISelfSerializing Answer(string call, CompressedXML request)
        {
            switch (call)
            {
                case "GetStatus":
                    return GetStatus();
                case "AllocateISAM":
                    return AllocateISAM(request.Deserialize<AllocateISAMRequest>());
                case "VerifyShellImage":
                    return VerifyShellImage(request.Deserialize<VerifyShellImageRequest>());
                case "ModifyShellImage":
                    // A new request holds a default block state; only one that names it asks for one
                    return ModifyShellImage(request.Deserialize<ModifyShellImageRequest>(), request.DecompressDataToString().Contains("<SetShellStatus"));
                case "CreateShell":
                    return CreateShell(request.Deserialize<CreateShellRequest>());
                case "EndSession":
                    var end = request.Deserialize<EndSessionRequest>();
                    Console.WriteLine("EndSession " + end.SessionKey + (end.DueToTornCommunications ? " (torn communications)" : ""));
                    _newShellSessions.Remove(end.SessionKey ?? "");
                    _lastModify.Remove(end.SessionKey ?? "");
                    _allocatedShells.Remove(end.SessionKey ?? "");
                    return new ServerError();
                case "RaiseException":
                    var raised = request.Deserialize<RaiseExceptionRequest>();
                    Console.WriteLine("RaiseException " + raised.ExceptionTypeId + " session " + raised.SessionKey + " shell OID " + raised.ShellOID + " IPE OID " + raised.IPEOID);
                    return new ServerError();
                default:
                    throw new NotSupportedException("The stand-in does not answer " + call);
            }
        }

        StatusResponse GetStatus()
        {
            var isam = new ServerISAM { ISAMStatus = ISAMStatus.Valid, ISAMID = ISAMID.ToString("X8") };
            foreach (var p in _products)
                isam.Product.Add(new Product { OID = p.OID, TYP = p.TYP, PTYP = p.PTYP, IFR = 1, VerificationAllowed = true, CreationAllowed = true, DeletionAllowed = true, ModificationAllowed = true, AddValueAllowed = p.TYP == 2, DeductValueAllowed = p.TYP == 2 });
            foreach (var m in _media)
                isam.CardMediasAccepted.Add(new CardMediaAccepted { CMD = m.CMD, IIN = m.IIN, OID = m.OID, ISSNsAvailable = m.ISSNsLeft });
            var status = new StatusResponse { BeanHopperID = 1, Version = "stand-in", ResponseTime = DateTime.Now };
            status.ISAMs.Add(isam);
            return status;
        }

        bool Serves(int oid, byte typ, byte ptyp)
        {
            return _products.Any(p => (p.OID == 0 || p.OID == oid) && p.TYP == typ && p.PTYP == ptyp);
        }

        static string Describe(IPEDirectoryEntry entry)
        {
            return "Product " + entry.DirectoryIndex + " (OID " + entry.OID + ", TYP " + entry.TYP + ", PTYP " + entry.PTYP + ")";
        }

        /// <summary>
        /// The shell held in the image's files; FileID is the DESFire file number, the Mifare 4K
        /// sector or the Ultralight page. An Ultralight's shell is CMD4's defaults with the
        /// directory entry of pages 4 and 5; a Mifare 4K image has no shell file, it is given.
        /// </summary>
        static ITSOShell Parse(ShellImage image, byte[] shellFile = null)
        {
            var shell = image.CMD == 4 ? CMD4.Shell : new ITSOShell(shellFile ?? image.CardMediaFile.First(x => x.FileID == CMD7.ShellFile).Data);
            shell.UID = image.UID;
            foreach (var file in image.CardMediaFile.Where(x => x.Data != null))
                shell.Files[file.FileID] = new ShellFile((byte)file.FileID, file.Data);
            return shell;
        }

        /// <summary>
        /// The shell's files as an image, those named in modified marked Modified.
        /// </summary>
        static ShellImage Image(ITSOShell shell, byte cmd, ICollection<int> modified)
        {
            var image = new ShellImage { CMD = cmd, UID = shell.UID };
            foreach (var file in shell.Files.Where(x => x.FileData != null))
                image.CardMediaFile.Add(new CardMediaFile { FileID = file.FileIndex, Data = file.FileData, Modified = modified.Contains(file.FileIndex) });
            return image;
        }

        /// <summary>
        /// Keeps the shell file for the session's VerifyShellImage: a Mifare 4K image carries none.
        /// </summary>
        AllocateISAMResponse AllocateISAM(AllocateISAMRequest request)
        {
            var response = new AllocateISAMResponse { SessionKey = request.SessionKey ?? Guid.NewGuid().ToString(), ChallengeData = RandomNumberGenerator.GetBytes(8) };
            _allocatedShells[response.SessionKey] = request.ShellFile;
            return response;
        }

        VerifyShellImageResponse VerifyShellImage(VerifyShellImageRequest request)
        {
            var response = new VerifyShellImageResponse { SessionKey = request.SessionKey ?? Guid.NewGuid().ToString() };
            byte[] shellFile = null;
            if (request.ShellImage.CMD == 3 && !_allocatedShells.TryGetValue(response.SessionKey, out shellFile))
            {
                response.ServerError = new ServerError { Error = "No ISAM was allocated for session " + response.SessionKey + " to give the Mifare 4K image its shell" };
                return response;
            }
            var shell = Parse(request.ShellImage, shellFile);
            foreach (var entry in shell.Products.Where(x => x.State != IPEDirectoryEntry.IPEState.IPE_DELETED && !Serves(x.OID, x.TYP, x.PTYP)))
                response.ProductVerificationFailure.Add(new VerifyShellImageResponseProductVerificationFailure { ProductIndex = entry.DirectoryIndex, Error = Describe(entry) + " is not served by this BeanHopper" });
            if (request.ShellImage.CMD == 7 && _hotlist.Contains(shell.ISRN) && !shell.Blocked)
            {
                shell.Blocked = true;
                shell.Files[CMD7.DirectoryFile] = new ShellFile(CMD7.DirectoryFile, shell.ITSODirectory.ToByteArray());
                response.ShellImage = Image(shell, request.ShellImage.CMD, new[] { (int)CMD7.DirectoryFile });
                response.ChangesList.Add(new ChangeMade { ActionPerformed = "Card " + shell.ISRN + " is hotlisted: blocked" });
            }
            return response;
        }

        /// <summary>
        /// The product on the card whose IPE trailer names this ISAM and sequence number, if this
        /// BeanHopper serves it.
        /// </summary>
        IPEDirectoryEntry Find(ITSOShell shell, uint isamId, uint isamSeq, List<string> errors)
        {
            var entry = shell.Products.FirstOrDefault(x => x.State != IPEDirectoryEntry.IPEState.IPE_DELETED && x.ParsedIPE != null && x.ParsedIPE.ISAMID == isamId && x.ParsedIPE.ISAMS == isamSeq);
            if (entry == null)
                errors.Add("The product of ISAM " + isamId.ToString("X8") + " sequence " + isamSeq + " is not on the card");
            else if (!Serves(entry.OID, entry.TYP, entry.PTYP))
                errors.Add(Describe(entry) + " is not served by this BeanHopper");
            else
                return entry;
            return null;
        }

        /// <summary>
        /// Writes the IPE into the files of its sector chain; the last file takes what is left.
        /// </summary>
        static IEnumerable<int> WriteIPE(ITSOShell shell, IPEDirectoryEntry entry, IPETYP ipe)
        {
            var bytes = ipe.ToByteArray();
            var map = shell.CardMediaDefinition.GetSectorChainMap(shell);
            var chain = entry.SectorChainBreadcrumb;
            var offset = 0;
            for (var i = 0; i < chain.Count; i++)
            {
                var file = map[chain[i]];
                var length = i < chain.Count - 1 ? shell.Files[file].FileData.Length : bytes.Length - offset;
                shell.Files[file] = new ShellFile(file, bytes.Skip(offset).Take(length).ToArray());
                offset += length;
                yield return file;
            }
        }

        /// <summary>
        /// A new IPE of TYP 2, 16 or 22, sealed (in its trailer) with this BeanHopper's ISAM.
        /// </summary>
        IPETYP NewIPE(CreateProduct product, ushort retailer)
        {
            IPETYP ipe;
            switch (product.TYP)
            {
                case 2:
                    var typ2 = new IPETYP2 { IPEFormatRevision = 1, TypFlags = new IPETYP2.TYP2Flags() };
                    typ2.ValueGroupDataFile = new IPETYP2.TYP2ValueGroupFile
                    {
                        IPE = typ2,
                        VGBitMap = 0x20,
                        ValueGroupDatas = new IPEValueGroupData[] { new IPETYP2.TYP2ValueGroupData { DateTimeStamp = ITSODataConverter.DateTimeToDTS(DateTime.Now), TYP2ValueFlags = new IPETYP2.TYP2ValueFlags() } }
                    };
                    ipe = typ2;
                    break;
                case 16:
                    ipe = new IPETYP16 { IPEFormatRevision = 1, IDFlags = new IPETYP16.TYP16IDFlags(), EntitlementExpiryDate = ITSODataConverter.DateTimeToITSODate(product.ExpiryDate) };
                    break;
                case 22:
                    var typ22 = new IPETYP22
                    {
                        IPEFormatRevision = 1,
                        ProductRetailer = new OID16 { Value = retailer },
                        TYPFlags = new IPETYP22.TYP22Flags(),
                        IssueDate = ITSODataConverter.DateTimeToITSODate(DateTime.Today),
                        ValidityStartDTS = ITSODataConverter.DateTimeToDTS(DateTime.Now)
                    };
                    typ22.CreateNextValueGroupData();
                    ((IPETYP22.TYP22ValueGroupData)typ22.ValueGroupDataFile.ValueGroupDatas[0]).ExpiryDateSP = ITSODataConverter.DateTimeToITSODate(product.ExpiryDate);
                    ipe = typ22;
                    break;
                default:
                    return null;
            }
            ipe.ISAMID = ISAMID;
            ipe.ISAMS = ++_isamSequence;
            if (ipe.ValueGroupDataFile != null)
            {
                ipe.ValueGroupDataFile.ISAMID = ipe.ISAMID;
                ipe.ValueGroupDataFile.ISAMS = ipe.ISAMS;
            }
            return ipe;
        }

        ModifyShellImageResponse ModifyShellImage(ModifyShellImageRequest request, bool setShellStatus)
        {
            ModifyShellImageResponse last;
            // Without files, Barista asks again for the image of its torn write
            if (request.ShellImage.CardMediaFile.Count == 0 && _lastModify.TryGetValue(request.SessionKey ?? "", out last))
                return last;

            var response = new ModifyShellImageResponse { SessionKey = request.SessionKey ?? Guid.NewGuid().ToString() };
            var shell = Parse(request.ShellImage);
            var directory = shell.ITSODirectory;
            var modified = new HashSet<int>();
            // A shell created in this session is not on the card yet: every file is to be written
            if (_newShellSessions.Remove(response.SessionKey))
                modified.UnionWith(shell.Files.Where(x => x.FileData != null).Select(x => (int)x.FileIndex));

            if (setShellStatus && request.SetShellStatus.Blocked != shell.Blocked)
            {
                shell.Blocked = request.SetShellStatus.Blocked;
                modified.Add(CMD7.DirectoryFile);
            }
            foreach (var product in request.DeleteProducts)
            {
                var entry = Find(shell, product.ISAM_ID, product.ISAM_Seq, response.Errors);
                if (entry == null)
                    continue;
                foreach (var slot in entry.SectorChainBreadcrumb)
                    directory.SectorChainTables[slot - 1] = 0;
                entry.State = IPEDirectoryEntry.IPEState.IPE_DELETED;
                modified.Add(CMD7.DirectoryFile);
            }
            foreach (var product in request.ModifyProducts)
            {
                var entry = Find(shell, product.ISAM_ID, product.ISAM_Seq, response.Errors);
                if (entry == null)
                    continue;
                var typ2 = product as ModifyTYP2Product;
                if (typ2 != null && typ2.TYP2ProductDetail != null)
                {
                    var ipe = entry.ParsedIPE as IPETYP2;
                    if (ipe == null || ipe.ValueGroupDataFile == null)
                    {
                        response.Errors.Add(Describe(entry) + " holds no stored value");
                        continue;
                    }
                    // The new value replaces the oldest value record
                    var file = (IPETYP2.TYP2ValueGroupFile)ipe.ValueGroupDataFile;
                    var oldest = Array.IndexOf(file.ValueGroupDatas, file.GetSortedValueGroupData().Last());
                    var next = file.CreateNextValueGroupData();
                    next.Value = (short)typ2.TYP2ProductDetail.STRValue;
                    file.ValueGroupDatas[oldest] = next;
                    modified.UnionWith(WriteIPE(shell, entry, ipe));
                }
                if (product.ExpiryDate.HasValue)
                {
                    entry.ExpiryDate = product.ExpiryDate;
                    modified.Add(CMD7.DirectoryFile);
                }
            }
            foreach (var product in request.CreateProducts)
            {
                var name = "a product of OID " + product.OID + ", TYP " + product.TYP + ", PTYP " + product.PTYP;
                var entry = directory.DirectoryEntries.Take(directory.DirectoryEntries.Length - (directory.HasCyclicLog ? 1 : 0))
                    .FirstOrDefault(x => x.State == IPEDirectoryEntry.IPEState.Unused || x.State == IPEDirectoryEntry.IPEState.IPE_DELETED);
                IPETYP ipe;
                if (!Serves(product.OID, product.TYP, product.PTYP))
                    response.Errors.Add("This BeanHopper does not serve " + name);
                else if (entry == null)
                    response.Errors.Add("There is no free directory entry for " + name);
                else if ((ipe = NewIPE(product, shell.OID)) == null)
                    response.Errors.Add("This BeanHopper cannot create " + name);
                else
                {
                    entry.TYP = product.TYP;
                    entry.PTYP = product.PTYP;
                    entry.OID = product.OID;
                    entry.State = IPEDirectoryEntry.IPEState.Active;
                    entry.ExpiryDate = product.ExpiryDate;
                    entry.ParsedIPE = ipe;
                    directory.SectorChainTables[entry.DirectoryIndex] = (byte)((1 << shell.Psi) - 1);
                    modified.UnionWith(WriteIPE(shell, entry, ipe));
                    modified.Add(CMD7.DirectoryFile);
                }
            }

            if (modified.Contains(CMD7.DirectoryFile))
                shell.Files[CMD7.DirectoryFile] = new ShellFile(CMD7.DirectoryFile, directory.ToByteArray());
            response.ShellImage = Image(shell, request.ShellImage.CMD, modified);
            _lastModify[response.SessionKey] = response;
            return response;
        }

        CreateShellResponse CreateShell(CreateShellRequest request)
        {
            var response = new CreateShellResponse { SessionKey = request.SessionKey ?? Guid.NewGuid().ToString() };
            var isrn = request.ISRN;
            var oid = string.IsNullOrEmpty(isrn) ? request.OID : ushort.Parse(isrn.Substring(6, 4));
            var media = _media.FirstOrDefault(x => x.CMD == request.CMD && x.OID == oid);
            if (media == null)
            {
                response.ServerError = new ServerError { Error = "This BeanHopper does not create shells of OID " + oid + " on card media " + request.CMD };
                return response;
            }
            if (string.IsNullOrEmpty(isrn))
            {
                if (media.ISSNsLeft == 0)
                {
                    response.ServerError = new ServerError { Error = "The pool of ISSNs for OID " + oid + " is empty" };
                    return response;
                }
                var issn = media.NextISSN++.ToString("0000000");
                media.ISSNsLeft--;
                // As on the example cards, the check digit is the Luhn digit of the ISSN
                isrn = media.IIN.ToString("X6") + oid.ToString("0000") + Luhn.AddCheckDigit(issn);
            }
            response.IIN = Convert.ToUInt32(isrn.Substring(0, 6), 16);
            response.OID = oid;
            response.ISSN = uint.Parse(isrn.Substring(10, 7));
            response.CHD = byte.Parse(isrn.Substring(17, 1));

            var cmd = new CMD7();
            var shell = new ITSOShell
            {
                ShellBitMap = new ShellBitMap(1),
                ShellFormatRevision = 1,
                IIN = response.IIN,
                OID = response.OID,
                ISSN = response.ISSN,
                CHD = response.CHD,
                FVC = 7,
                S = 16,
                E = 8,
                SCTL = 7,
                ExpiryDate = request.ShellExpiryDate,
                CardMediaDefinition = cmd,
                Files = cmd.CreateDefaultFiles()
            };
            if (!string.IsNullOrEmpty(request.MCRN))
                shell.MCRNString = request.MCRN.Replace(" ", "");
            shell.CalculateSECRC();
            var directory = new ITSODirectory(shell) { DIRBitMap = 0x02, DIRFormatRevision = 1, DIRS = 1, SectorChainTables = new byte[shell.S - 3] };
            // the last entry is the cyclic log's
            directory.DirectoryEntries[shell.E - 1].State = IPEDirectoryEntry.IPEState.Active;
            shell.Files[CMD7.ShellFile] = new ShellFile(CMD7.ShellFile, shell.ToByteArray());
            shell.Files[CMD7.DirectoryFile] = new ShellFile(CMD7.DirectoryFile, directory.ToByteArray());
            shell.Files[CMD7.CyclicLogFile] = new ShellFile(CMD7.CyclicLogFile, new byte[4 * 48]);
            if (request.UID != null)
                shell.UID = request.UID.Aggregate(0UL, (uid, b) => (uid << 8) | b);

            response.ShellImage = Image(shell, request.CMD, new[] { (int)CMD7.ShellFile, CMD7.DirectoryFile, CMD7.CyclicLogFile });
            response.WriteKey = RandomNumberGenerator.GetBytes(16);
            _newShellSessions.Add(response.SessionKey);
            Console.WriteLine("CreateShell " + isrn + " session " + response.SessionKey);
            return response;
        }
    }
}
