/*
 * Parses, edits and re-encodes an ITSO card shell header and its directory as bit-packed data.
 * ITSOShell.ProcessShellData reads the header fields from ShellData and picks a card media
 * definition from FVC. For a compact shell it then loads that definition's defaults; otherwise it
 * reads the full field set, the padding and the SECRC. The directory is built lazily from bytes
 * the media definition supplies, and both classes write themselves back through ToByteArray, which
 * the CRC, the binary save and the blocking logic reuse. XML loading restores the directory
 * separately and then calls SetShell to tie it and its entries back to the owning shell.
 */
using System.IO;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;

using Selleno.Velrirel.Core.Helpers;
using Selleno.Velrirel.Core.Attributes;
using Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs;
using Selleno.Velrirel.BeanHopper.ITSO.Shell.CardMediaSpecific;

using System.Linq;

using System.ComponentModel;

namespace Selleno.Velrirel.BeanHopper.ITSO.Shell
{
	/// <summary>
	/// Directory of IPE entries for one shell; parsing and encoding both read that shell's E, S,
	/// Psi, SCTL and compact flag.
	/// </summary>
	[Serializable]
	public class ITSODirectory
	{
		// this all smells like a hacky way of signalling the deserialser that the resulting object needs to be tied to a shell object
		public void SetShell(ITSOShell shell)
		{
			if (Shell != null)
				throw new Exception("This is not intended for switching an ITSODirectory from one shell to another but for deserialization from XML");

			Shell = shell;
			foreach (var ipe in DirectoryEntries)
				ipe.SetShell(shell);
		}

		public ITSODirectory() {}

		/// <summary>
		/// The shell's header must already be parsed, since its E, S, Psi and SCTL size the arrays
		/// and drive the reads.
		/// </summary>
		public ITSODirectory(ITSOShell shell, byte[] data=null)
		{
			this.Shell = shell;

			DirectoryEntries = new IPEDirectoryEntry[shell.E];

			// A null or 5-byte array means no real directory: every one of the E entries is built
			// from the same 5-byte segment (zeros when data is null), and the header, tables and
			// seal fields keep their defaults.
			if (data == null || data.Length == 5)
			{
				var segment = (data != null) ? data : new byte[5];
				for (byte e = 0; e < shell.E; e++)
				{
					DirectoryEntries[e] = new IPEDirectoryEntry(shell, segment, e);
				}
			}
			else
			{
				SectorChainTables = new byte[shell.S - 3];           // it's zero filled by default

				var bs = new BitStream(data) { Position = 0 };

				ulong rv;

				// Fields are read in this order: 16 header bits (6 length, 6 bitmap, 4 revision),
				// E entries of 5 bytes each, S-3 sector chain table entries of Psi bits, then
				// DIRS, KID, INS, ISAMID and the 64-bit seal.
				bs.Read(out rv, 0, 6);
				this.DIRLength = (byte)rv;
				bs.Read(out rv, 0, 6);
				this.DIRBitMap = (byte)rv;
				bs.Read(out rv, 0, 4);
				this.DIRFormatRevision = (byte)rv;

				for (byte e = 0; e < shell.E; e++)
				{
					byte[] entry = new byte[5];
					bs.Read(entry, 0, 5);
					DirectoryEntries[e] = new IPEDirectoryEntry(shell, entry, e);
				}

				var pos = bs.Position;
				SectorChainTables = new byte[shell.S - 3];
				for (var l = 0; l < shell.S - 3; l++)
				{
					// Each table entry takes Psi bits in the stream but is held in a full byte;
					// with S of 16, Psi is 4, so 13 entries take 52 bits.
					bs.Read(out SectorChainTables[l], 0, shell.Psi);
				}

				// The position for DIRS is set from SCTL, counted in bytes from the end of the
				// entries, rather than from the bits the tables just consumed.
				bs.Position = pos + (8 * shell.SCTL);

				bs.Read(out rv, 0, 8);
				this.DIRS = (byte)rv;
				bs.Read(out rv, 0, 4);
				this.KID = (byte)rv;
				bs.Read(out rv, 0, 4);
				this.INS = (byte)rv;
				bs.Read(out rv, 0, 32);
				this.ISAMID = (uint)rv;
				bs.Read(out rv, 0, 64);
				this.Seal = (ulong)rv;
			}
		}

		/// <summary>
		/// excludeSeal leaves out KID, INS, ISAMID and Seal but still writes DIRS.
		/// </summary>
		public byte[] ToByteArray(bool excludeSeal = false)
		{
			using (var bs = new BitStream())
			{
				bs.Write(DIRLength, 0, 6);
				bs.Write(DIRBitMap, 0, 6);
				bs.Write(DIRFormatRevision, 0, 4);

				for (int i = 0; i < Shell.E; i++)
				{
					bs.Write(DirectoryEntries[i].ToByteArray());
				}

				var pos = bs.Position;
				// Sector chain tables are written only for non-compact shells, so a compact
				// directory goes straight from its entries to the padding.
				if (!Shell.ShellBitMap.CompactITSOShell)
				{
					// if sector chain tables are null (i.e. not within the data for parsing) but they should be in
					// then make sure there are the right amount of null tables there.
					if (this.SectorChainTables == null)
						this.SectorChainTables = new byte[Shell.S - 3];

					for (var l = 0; l < Shell.S - 3; l++)
					{
						bs.Write(SectorChainTables[l], 0, Shell.Psi);
					}
				}

				// Pads with zero bits to the next byte boundary before DIRS; a position of 388
				// bits gives (8 - 4) % 8 = 4 bits, and an aligned position gives 0.
				bs.Write(0, 0, (int)((8 - (bs.Position % 8)) % 8));
				bs.Write(DIRS, 0, 8);
				if (!excludeSeal)
				{
					bs.Write(KID, 0, 4);
					bs.Write(INS, 0, 4);
					bs.Write(ISAMID, 0, 32);
					bs.Write(Seal, 0, 64);
				}

				return bs.ToByteArray();    		
            }
		}

		public byte DIRLength { get; set; }
		public byte DIRBitMap { get; set; }

		/// <summary>
		/// Bit 0x02 of DIRBitMap marks the last directory entry as holding the cyclic log rather
		/// than a product, which is why callers skip that entry.
		/// </summary>
		public bool HasCyclicLog
		{
			get
			{
				return (DIRBitMap & 0x02) != 0;
			}
		}

		public byte DIRFormatRevision { get; set; }
		public IPEDirectoryEntry[] DirectoryEntries { get; set; }

		[XmlElement(DataType = "hexBinary")]
		public byte[] SectorChainTables { get; set; }
		public byte DIRS { get; set; }
		public byte KID { get; set; }
		public byte INS { get; set; }

		[HexFormat]
		public uint ISAMID { get; set; }

		public ulong Seal { get; set; }

		public bool Verified { get; set; }
		public bool Modified { get; set; }

		[XmlIgnore]
		public ITSOShell Shell { get; private set; }

		[XmlIgnore]
		public IEnumerable<IPEDirectoryEntry> ValidIPEDirectories
		{
			get
			{
				// Returns an empty array when there are no entries; otherwise it drops the cyclic
				// log slot and keeps entries that are in use and have a parsed IPE.
				if (DirectoryEntries == null || !DirectoryEntries.Any())
					return new IPEDirectoryEntry[] {};

				return DirectoryEntries
					.Take(DirectoryEntries.Length - (HasCyclicLog ? 1 : 0))
					.Where(x=>x.State != IPEDirectoryEntry.IPEState.Unused && x.ParsedIPE != null);
			}
		}
	}



	/// <summary>
	/// Holds the decoded shell header and the lazily built directory, and raises PropertyChanged
	/// for Progress, UID and ISRN.
	/// </summary>
	[Serializable]
	public class ITSOShell : ISerializable, INotifyPropertyChanged
	{
		private byte[] _shell;
		/// <summary>
		/// One ShellFile per media file, created by CardMediaDefinition.CreateDefaultFiles during
		/// parsing; binary serialization carries it through the File_ keys instead.
		/// </summary>
		[NonSerialized]
		public List<ShellFile> Files;

		public delegate void ReadShellStatusUpdate(object sender, int args);
		public event ReadShellStatusUpdate StatusUpdate;

		/// <summary>
		/// Stores the value in Progress, which raises PropertyChanged for Progress, before
		/// notifying StatusUpdate subscribers.
		/// </summary>
		protected virtual void OnStatusUpdate(int args)
		{
			Progress = args;

			if (this.StatusUpdate != null)
				StatusUpdate(this, args);
		}
		
		public ITSOShell() { } // as a serialisable class we need an empty constructor

		public ITSOShell(byte[] shell)
		{
			ShellData = shell;
			ProcessShellData();
		}

		/// <summary>
		/// Must run after ShellData is set; both the byte-array constructor and the deserialization
		/// constructor call it, and it replaces Files and CardMediaDefinition.
		/// </summary>
		public void ProcessShellData()
		{
			var bs = new BitStream(ShellData) { Position = 0 };

			ulong rv;

			// ITSO Shell
			{
				bs.Read(out rv, 0, 6); // Go Read our Shell Length

				ShellLength = (byte)rv;

				bs.Read(out rv, 0, 6);
				this.ShellBitMap = new ShellBitMap((byte)rv);

				bs.Read(out rv, 0, 4);
				ShellFormatRevision = (byte)rv;

				// only fill stuff out if we are not intending on using the default values
				if (!ShellBitMap.CompactITSOShell)
				{
					bs.Read(out rv, 0, 24);
					IIN = (uint)rv;

					bs.Read(out rv, 0, 16);
					// The 16 bits hold BCD digits: formatting them as hex and parsing the text as
					// decimal turns raw 0x1234 into 1234, and a nibble above 9 makes the parse
					// throw a FormatException.
					OID = ushort.Parse(rv.ToString("X"));

					bs.Read(out rv, 0, 28);
					// Same BCD conversion over 28 bits, giving up to seven decimal digits.
					ISSN = ulong.Parse(rv.ToString("X"));

					bs.Read(out rv, 0, 4);
					CHD = (byte)rv;
				}

				// this gulps down the media vendor ready for the specifics to be set in the next part
				bs.Read(out rv, 0, 8);
				this.FVC = (byte)rv;

				// FVC selects the media definition; values other than 7, 3 and 4 throw, so no
				// further fields are read.
				switch (FVC)
				{
					case 7:	CardMediaDefinition = new CMD7(); break;
					case 3:	CardMediaDefinition = new CMD3(); break;
					case 4:	CardMediaDefinition = new CMD4(); break;
					default: throw new Exception("The card ITSO shell has an invalid card media type (FVC)");
				}

				Files = CardMediaDefinition.CreateDefaultFiles();

				// A compact shell stores none of these fields, so they come from the media
				// definition's defaults and the SECRC is computed rather than read; RFU is left as
				// it was.
				if (ShellBitMap.CompactITSOShell)
				{
					var defaults = CardMediaDefinition.ShellDefaults;

					IIN = defaults.IIN;
					OID = defaults.OID;
					ISSN = defaults.ISSN;
					CHD = defaults.CHD;
					KSC = defaults.KSC;
					KVC = defaults.KVC;

					EXP = defaults.EXP;

					B = defaults.B;
					this.S = defaults.S;
					this.E = defaults.E;
					SCTL = defaults.SCTL;

					MCRN = defaults.MCRN;

					CalculateSECRC();
				}
				else
				{
					bs.Read(out rv, 0, 8);
					KSC = (byte)rv;
					
					bs.Read(out rv, 0, 8);
					KVC = (byte)rv;
					
					bs.Read(out rv, 0, 2);
					RFU = (byte)rv;

					bs.Read(out rv, 0, 14);

					EXP = (ushort)rv;

					bs.Read(out rv, 0, 8);
					B = (byte)rv;

					bs.Read(out rv, 0, 8);
					S = (byte)rv;

					bs.Read(out rv, 0, 8);
					E = (byte)rv;

					bs.Read(out rv, 0, 8);
					SCTL = (byte)rv;

					// MCRN
					if (ShellBitMap.MCRNPresent)
					{
						MCRN = new byte[10];
						bs.Read(MCRN, 0, 10);
					}

					// The bits between the last field and the trailing 16-bit SECRC are padding
					// that must be zero; with ShellLength 8 the shell is 256 bits, and without an
					// MCRN the fields end at bit 160, leaving 80 padding bits read as 10 bytes.
					var sizeInBits = ((ShellLength) * BlockSize) * 8;
					var paddingBits = sizeInBits - bs.Position - 16;
					var precedingZeros = new byte[paddingBits / 8];
					bs.Read(precedingZeros);

					ShellFormatError = !ByteArrayHelper.IsZeros(precedingZeros);
					
					// SECRC
					bs.Read(out rv, 0, 16);
					SECRC = (ushort)rv;
				}
			}
		}

		public bool ShellFormatError { get; set; }

		/// <summary>
		/// Only format revision 1 is handled, with 4-byte blocks; any other revision throws, which
		/// stops non-compact parsing, ToByteArray and the CRC.
		/// </summary>
		public byte BlockSize // goddamn it; this is inherently variable length in the revision bit, hence why we're treating it this way
		{
			get
			{
				switch (ShellFormatRevision)
				{
					case 0x01: return 4;
					default:
						throw new NotSupportedException("The only supported shell format revision is 1, this shell has a format revision of " + ShellFormatRevision);
				}
			}
		}
		
		/// <summary>
		/// Full shells keep the blocked flag in bit 0x01 of DIRBitMap; other shells report blocked
		/// only for FVC 4, when the first entry's parsed IPE has an all-zero seal. Reading this may
		/// build the directory through the lazy ITSODirectory getter.
		/// </summary>
		public bool Blocked
		{
			get
			{
				if (ShellBitMap.FullITSOShell)
					return ITSODirectory != null && (ITSODirectory.DIRBitMap & 0x01) != 0;

				switch (FVC)
				{
					case 0x04:
						return ITSODirectory != null && ITSODirectory.DirectoryEntries != null && ITSODirectory.DirectoryEntries[0] != null
							&& ITSODirectory.DirectoryEntries[0].ParsedIPE != null
							&& ByteArrayHelper.IsZeros(ITSODirectory.DirectoryEntries[0].ParsedIPE.Seal);
				}

				return false;
			}
			set
			{
				if (ShellBitMap == null)
					return;

				if (ShellBitMap.FullITSOShell)
				{
					// DIRByteMap not yet specced.
					ITSODirectory.DIRBitMap = (byte)((ITSODirectory.DIRBitMap & 0xfe) + (value ? 1 << 0 : 0));
				}
				else
				{
					switch (FVC)
					{
						case 0x04:
						    if (ITSODirectory != null && ITSODirectory.DirectoryEntries != null && ITSODirectory.DirectoryEntries[0] != null && ITSODirectory.DirectoryEntries[0].ParsedIPE != null)
								ITSODirectory.DirectoryEntries[0].ParsedIPE.Seal = new byte[8]; // "blocking" the card is done by zeroing the seal
							break;
					}
				}
			}
		}

		[XmlIgnore]
		public CardMediaDefinition CardMediaDefinition { get; set; }

		[XmlElement(DataType = "hexBinary")]
		public byte[] ShellData
		{ 
			get
			{
				return this._shell;
			}
			set
			{
				this._shell = value;
				// Setting the bytes does not parse them; ProcessShellData has to be called
				// separately to refresh the header fields.
				this.NotifyPropertyChanged("ISRN");
			}
		}

		public bool BlankMedia { get; set; }

		private int _progress = 0;
		
		[XmlIgnore]
		public int Progress
		{
		    get { return _progress; }
		    private set { _progress = value; NotifyPropertyChanged("Progress"); }
		}

		public string DebugTrace { get; set; }

		// Headers
		public byte ShellLength { get; set; }
		public ShellBitMap ShellBitMap { get; set; }
		public byte ShellFormatRevision { get; set; }

		[XmlIgnore]
		public uint IIN { get; set; }

		[XmlElement(ElementName="IIN")]
		public string IINHex
		{
			get
			{
				// Always at least six hex digits; the setter ignores text that does not parse as
				// hex and keeps the previous IIN.
				return IIN.ToString("X6");
			}
			set
			{
				uint iin;
				if (uint.TryParse(value, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.CurrentCulture, out iin))
				{
					IIN = iin;
				}
			}
		}

		public ushort OID { get; set; }

		public ulong ISSN { get; set; }

		public byte CHD { get; set; }

		public byte FVC { get; set; }

		public byte KSC { get; set; }

		public byte KVC { get; set; }

		public byte RFU { get; set; }

		public ushort EXP { get; set; }

		public byte B { get; set; }

		public byte S { get; set; }

		public byte E { get; set; }

		public byte SCTL { get; set; }

		[XmlElement(DataType = "hexBinary")]
		public byte[] MCRN { get; set; }

		public string MCRNString
		{
			get
			{
				if (this.MCRN == null || this.MCRN.Length == 0)
					return "";

				var mcrn = ByteArrayHelper.ByteArrayToHexString(MCRN);
				
				// Cuts the hex text at the first non-digit, which drops the F padding the setter
				// adds, so bytes 12 34 FF ... give "1234".
				for (int i = 0; i < mcrn.Length; i++) {
					if ("0123456789".IndexOf(mcrn[i]) == -1) {
						mcrn = mcrn.Substring(0, i);
				    }
				}

				return mcrn;
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					this.MCRN = null;
					this.ShellBitMap.MCRNPresent = false;
					return;
				}
			
				//NOTE this is only specced to set the mcrn to the online range; offline is allowed between 23-128 numeric characters.
			    if (value.Length > 20)
			        value = value.Substring(0, 20);

				// Values are limited to 20 characters and right-padded with F to exactly 20, so
				// "12345" becomes "12345FFFFFFFFFFFFFFF", which is 10 bytes, the size
				// ProcessShellData reads.
				while (value.Length < 20)
					value += "F";

				this.MCRN = ByteArrayHelper.HexStringToByteArray(value, false);
				this.ShellBitMap.MCRNPresent = true;
			}
		}

		public ushort SECRC { get; set; }

		public ushort CorrectSECRC
		{
			get
			{
				var crc = new ITSOFileCRCCalculator();
				var header = this.ToByteArray(true);
				var sub = new byte[header.Length - 2];
				Array.Copy(header, 0, sub, 0, sub.Length);
				crc.UpdateCRC(sub);
				// The CRC covers the encoded header minus its last two bytes, where the SECRC
				// sits, and the result is byte-swapped, so 0x1234 is stored as 0x3412. Because
				// ToByteArray rewrites ShellLength, reading this property can change that field.
				return unchecked((ushort)(((crc.CRC & 0xff) << 8) + (crc.CRC >> 8)));
			}
		}

		/// <summary>
		/// Compact shells call this during parsing because they carry no stored SECRC.
		/// </summary>
		public void CalculateSECRC()
		{
			SECRC = CorrectSECRC;
		}

		// non-ITSO spec, wrapper for EXP
		public DateTime? ExpiryDate
		{
			get
			{
				return ITSODataConverter.ITSODateToDateTime(this.EXP);
			}
			set
			{
				this.EXP = ITSODataConverter.DateTimeToITSODate(value);
			}
		}
		
		private ulong _uid = 0;

		public ulong UID
		{
			get
			{
				return _uid;
			}
			set
			{
				this._uid = value;
				NotifyPropertyChanged("UID");
			}
		}
		// ugly hack for serialisation
		public string ISRN
		{
			// IIN as hex, then OID as four decimal digits, ISSN as seven and CHD as one; with a
			// 24-bit IIN this is 18 characters. The empty setter lets XML serialization write the
			// value while ignoring it on load.
			get { return IINHex + OID.ToString("0000") + ISSN.ToString("0000000") + CHD.ToString("0"); }
			set {}
		}
		[XmlIgnore]
		public byte[] ISRNAsByteArray
		{
			get
			{
				return ByteArrayHelper.HexStringToByteArray(ISRN, false);
			}
		}


		/// <summary>
		/// Bits per sector chain table entry, chosen from the sector count S: 16 gives 4, 32 gives
		/// 5, 40 gives 6 and any other count 4. The setter discards its value.
		/// </summary>
		public int Psi
		{
			get
			{
				switch (S)
				{
					case 16: return 4;
					case 32: return 5;
					case 40: return 6;
					
					default:
						return 4;
				}
			}
			set
			{
			}
		}

		public ITSODirectory ITSODirectory
		{
			// Built on first read from the directory bytes the media definition extracts, then
			// cached; a value assigned through the setter or by XML deserialization is returned as
			// it is.
			get
			{
				if (_itsoDirectory != null)
					return _itsoDirectory;
		
				_itsoDirectory = new ITSODirectory(this, CardMediaDefinition.GetITSODirectoryData(this));

				return _itsoDirectory;
			}
			set
			{
				_itsoDirectory = value;
			}
		}

		public CyclicLog CyclicLog
		{
			get
			{
				// Available only for FVC 7 shells whose directory is already loaded and flags a
				// cyclic log, and whose cyclic log file has data; the log is rebuilt from that
				// file on every read.
				if (_itsoDirectory == null || !_itsoDirectory.HasCyclicLog || FVC != 7 || Files == null || Files.Count < 2 || Files[CMD7.CyclicLogFile].FileData == null)
					return null;

				_cyclicLog = new CyclicLog(Files[CMD7.CyclicLogFile].FileData);
				return _cyclicLog;
			}
			set
			{
				_cyclicLog = value;
			}
		}

		/// <summary>
		/// Writes the raw directory bytes into the media files through the card media definition,
		/// then replaces the cached directory with one parsed from the same bytes.
		/// </summary>
		public void SetDirectoryFile(byte[] directory)
		{
			CardMediaDefinition.SetITSODirectoryData(this, directory);
			this.ITSODirectory = new ITSODirectory(this, directory);
		}

		[XmlIgnore]
		public List<ITSOShell> AsArray
		{
			get
			{
				return new List<ITSOShell>(new [] { this });
			}
		}

		[XmlIgnore]
		public List<IPEDirectoryEntry> Products
		{
			get { 
				if (ITSODirectory == null || ITSODirectory.DirectoryEntries == null)
					return new List<IPEDirectoryEntry>();

				// Keeps every entry that is in use; when DIRBitMap flags a cyclic log, the last
				// entry is removed if it is in the list.
				var ipeDirectories = ITSODirectory.DirectoryEntries.Where(x => x.State != IPEDirectoryEntry.IPEState.Unused).ToList();

				if ((ITSODirectory.DIRBitMap & 0x02) == 0x02) // drop the IPE entry for the CyclicLog
					ipeDirectories.Remove(ITSODirectory.DirectoryEntries.Last());

				return ipeDirectories;
			}
		}

		public int STRValue
		{
			get {
				// Uses the first non-virgin TYP 2 product; returns 0 when there is none or when
				// its parsed IPE is not an IPETYP2.
				var proxyIPE = Products.FirstOrDefault(x => x.TYP == 2 && x.State != IPEDirectoryEntry.IPEState.Virgin);

				if (proxyIPE == null)
					return 0;

				var strip = proxyIPE.ParsedIPE as IPETYP2;

				if (strip == null)
					return 0;

				return strip.STRValue;
			}
			
		}

		private ITSODirectory _itsoDirectory;
		private CyclicLog _cyclicLog;

		#region De/Serialization

		// The special constructor is used to deserialize values.
		public ITSOShell(SerializationInfo info, StreamingContext ctxt)
		{
			// ShellData is parsed first so that Files exists with its default entries before the
			// 15 serialized ShellFile values replace them by index; GetObjectData writes the same
			// 15 keys.
			ShellData = (byte[])info.GetValue("ShellData", typeof(byte[]));
			ProcessShellData();
			
			for (int i = 0; i < 15; i++)
			{
				var file = (ShellFile)info.GetValue("File_" + i, typeof(ShellFile));
				Files[i] = file;
			}
		}

		// implementation of ISerialized
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Use the AddValue method to specify serialized values.
			info.AddValue("ShellData", ShellData);

			for (int i = 0; i < 15; i++)
			{
				info.AddValue("File_" + i, Files[i]);
			}
		}
		#endregion

		public event PropertyChangedEventHandler PropertyChanged;

		protected void NotifyPropertyChanged(PropertyChangedEventArgs args)
		{
			var handler = PropertyChanged;

			if (handler != null)
				handler(this, args);
		}

		protected void NotifyPropertyChanged(string propertyName)
		{
			var handler = PropertyChanged;

			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Always writes the full header layout, including IIN, OID, ISSN and CHD, whatever the
		/// bitmap says; ShellLength is recomputed and patched into the first 6 bits once the length
		/// is known.
		/// </summary>
		public byte[] ToByteArray(bool includeSECRC=true)
		{
			using (var bs = new BitStream())
			{
				bs.Write(ShellLength, 0, 6);
				bs.Write(ShellBitMap.Value, 0, 6);

				bs.Write(ShellFormatRevision, 0, 4);
				bs.Write(IIN, 0, 24);                                                       // IIN
				// Decimal digits are read as hex to rebuild the BCD field, so OID 1234 is written
				// as bytes 12 34.
				bs.Write(ByteArrayHelper.HexStringToByteArray(OID.ToString().PadLeft(4, '0'), false));      // OID
				// ISSN gets a trailing 0 to fill 32 bits, so 1234567 becomes "12345670"; stepping
				// back 4 bits lets CHD take that last nibble.
				bs.Write(ByteArrayHelper.HexStringToByteArray(ISSN.ToString().PadLeft(7, '0') + "0", false));    // ISSN
				bs.Position -= 4; bs.Write(CHD, 0, 4);                                      // CHD
				bs.Write(FVC, 0, 8);                                                        // FVC
				bs.Write(KSC, 0, 8);                                                        // KSC
				bs.Write(KVC, 0, 8);                                                        // KVC
				bs.Write(0, 0, 2);                                                          // RFU
				bs.Write(ITSODataConverter.DateTimeToITSODate(ExpiryDate), 0, 14);          // EXP
				bs.Write(B, 0, 8);                                                          // B
				bs.Write(S, 0, 8);                                                          // S
				bs.Write(E, 0, 8);                                                          // E
				bs.Write(SCTL, 0, 8);                                                       // SCTL

				if (MCRN != null && ShellBitMap.MCRNPresent)
					bs.Write(MCRN);                                                         // MCRN

				// padding up to size
				var leftOver = (bs.Position + 16) % (BlockSize * 8);
				if (leftOver == 0x20)
					leftOver = 0;

				if (leftOver > 0)
				bs.Write(0, 0, (byte)leftOver);

				if (includeSECRC)
					bs.Write(SECRC, 0, 16);

				// calculate the number of 128 bit blocks, and upate.
				// round up on the decimal to pad correctly in line with the spec for padding out title length
				// sub 2 for SECRC now, as it might not be included.
				ShellLength = (byte)Math.Ceiling((((bs.Position) + (includeSECRC ? 0 : 16)) / (8.0 * BlockSize)));
				
				// With the block count known, the first 6 bits are rewritten; 256 bits including
				// the SECRC give Math.Ceiling(256 / 32) = 8 blocks, and when the SECRC is left out
				// its 16 bits are added before dividing.
				bs.Position = 0;
				bs.Write(ShellLength, 0, 6);

				bs.Position = bs.Length;		// always seek to the end for consistency

				return bs.ToByteArray();
			}
		}

		/// <summary>
		/// Writes the ToByteArray output with the stored SECRC, not a recomputed one; the call also
		/// updates ShellLength.
		/// </summary>
		public void SaveToBinary(string filename)
		{
			using (FileStream file = File.Open(filename, FileMode.Create))
			{
				var bytes = this.ToByteArray();
				file.Write(bytes, 0, bytes.Length);
				file.Close();
			}
		}

		public void SaveToXML(string filename)
		{
			try
			{
				var xmls = new XmlSerializer(typeof(ITSOShell));
				using (var file = new StreamWriter(filename))
				{
					xmls.Serialize(file, this);
					file.Close();
				}
			}
			catch (Exception e)
			{
				// On any failure the exception text goes to a file named after the target with
				// err.xml appended, in the same folder, and the exception is then rethrown.
				using (var file = new StreamWriter(Path.Combine(Path.GetDirectoryName(filename) ?? "", Path.GetFileNameWithoutExtension(filename) + "err.xml")))
				{
					file.WriteLine(e.ToString());
					file.Close();
				}
				throw;
			}
		}

		/// <summary>
		/// Deserializes with DTD processing prohibited, then ties the restored directory back to
		/// the shell. ProcessShellData is not called and CardMediaDefinition is not serialized, so
		/// the XML must contain the directory for the lazy getter to return it.
		/// </summary>
		public static ITSOShell LoadFromXml(string filename)
		{
			var xmls = new XmlSerializer(typeof(ITSOShell));
			using (var file = new StreamReader(filename))
			{
				var shell = (ITSOShell)xmls.Deserialize(XmlReader.Create(file, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit }));
				file.Close();

				shell.ITSODirectory.SetShell(shell);

				return shell;
			}
		}

		/// <summary>
		/// Same as the file overload but reads from a stream the caller supplies; disposing the
		/// reader also closes that stream.
		/// </summary>
		public static ITSOShell LoadFromXml(Stream stream)
		{
			var xmls = new XmlSerializer(typeof(ITSOShell));
			using (var file = new StreamReader(stream))
			{
				var shell = (ITSOShell)xmls.Deserialize(XmlReader.Create(file, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit }));
				file.Close();

				shell.ITSODirectory.SetShell(shell);

				return shell;
			}
		}

		/// <summary>
		/// Clears the verification flags on the directory and on every entry except the cyclic log
		/// slot, plus the value group file flags of entries with VGP set and a parsed IPE.
		/// </summary>
		public void ResetVerifiedStatus()
		{
			this.ITSODirectory.Verified = false;

			var ipeDirectories = ITSODirectory.DirectoryEntries.Length;

			if (ITSODirectory.HasCyclicLog && ipeDirectories > 0)
				ipeDirectories--;

			for (int i = 0; i < ipeDirectories; i++)
			{
				var entry = ITSODirectory.DirectoryEntries[i];
				entry.Verified = false;

				if (entry.VGP && entry.ParsedIPE != null)
				{
					entry.ParsedIPE.ValueGroupDataFile.Verified = false;
					entry.ParsedIPE.ValueGroupDataFile.VMaxWarn = false;
				}
			}
		}
	}

	/// <summary>
	/// Bit flags for the shell layout: a value of 0 means compact, otherwise bit 0x01 marks a full
	/// shell and bit 0x02 an MCRN.
	/// </summary>
	public class ShellBitMap
	{
		public ShellBitMap() { }

		public ShellBitMap(byte value) 
		{
			Value = value;
		}

		public bool CompactITSOShell { get; set; }
		public bool FullITSOShell { get; set; }
		public bool MCRNPresent { get; set; }

		public byte Value
		{
			get
			{
				// A compact shell encodes as 0 whatever the other flags hold.
				if (CompactITSOShell)
					return 0x00;

				return (byte)((FullITSOShell ? 1 << 0 : 0) +
							 (MCRNPresent   ? 1 << 1 : 0));
			}
			set
			{
				// Zero only sets CompactITSOShell and leaves the other flags as they were; a
				// non-zero value sets FullITSOShell and MCRNPresent from its bits and leaves
				// CompactITSOShell unchanged.
				if (value == 0)
				{
					CompactITSOShell = true;
					return;
				}
				
				FullITSOShell = ((value & 0x01) != 0);
				MCRNPresent = ((value & 0x02) != 0);
			}
		}
	}
}
