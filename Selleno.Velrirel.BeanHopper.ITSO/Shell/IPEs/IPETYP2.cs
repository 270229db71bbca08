using System;
using System.Linq;
using Common.Logging;
using Selleno.Velrirel.Core.Helpers;

namespace Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs
{
	[Serializable]
	public class IPETYP2 : IPETYP
	{
		private static readonly ILog Log = LogManager.GetLogger(typeof(IPETYP2));

		/// <summary>
		/// Gets the size of a block
		/// </summary>
		public override byte BlockSize
		{
			get { return 4; }
		}

		public ushort ProductRetailer { get; set; }

		public TYP2Flags TypFlags { get; set; }

		/// <summary>
		/// Gets the STR Threshold
		/// </summary>
		public ushort Threshold { get; set; }

		public ushort TopUpAmount { get; set; }

		public ushort MaxValue2 { get; set; }

		public ushort MaxNegativeValue { get; set; }

		public ushort DepositAmount { get; set; }

		public ushort StartDateAutoTopUp { get; set; }

		public ushort RFU { get; set; }

		public byte DepositMethodOfPayment { get; set; }

		public byte DepositCurrencyCode { get; set; }

		public ushort DepositVATSalesTax { get; set; }



		/// <summary>
		/// Gets the STR's scaled value
		/// As defined in the ITSO Specification:
		///		"Scaled Amounts are used to organise the accounting of the value in the purse memory. A value that is spent or added
		///		onto the ITSO card is always recorded as a scaled value with identification of the scale by a Currency Identifier 
		///		(containing a currency code and a scaling factor)."
		/// </summary>
		public CurrencyCodeWithValue ScaledSTRValue
		{
			get
			{
				TYP2ValueGroupData current = CurrentVGData;
				// With no value records, the purse reports zero with currency code 0 instead of
				// failing.
				return current == null ? new CurrencyCodeWithValue(0, 0) : new CurrencyCodeWithValue(current.ValueCurrencyCode, current.Value);
			}
		}

		/// <summary>
		/// Gets the unscaled (or raw) value of the STR
		/// </summary>
		public short STRValue
		{
			// The unscaled amount is narrowed to short, matching the 16-bit signed Value field.
			get { return (short)ScaledSTRValue.UnScaledValue; }
		}

		public TYP2ValueGroupData CurrentVGData
		{
			get
			{
				if (ValueGroupDataFile == null)
					return null;

				var sortedVgValues = ValueGroupDataFile.GetSortedValueGroupData();

				if (sortedVgValues == null || sortedVgValues.Count == 0)
					return null;

				// The first entry after sorting is treated as the current record. Null means there
				// is no file or no records.
				return (TYP2ValueGroupData)sortedVgValues.First();
			}
		}

		#region Nested Types

		public class TYP2Flags
		{
			public TYP2Flags()
			{

			}

			public TYP2Flags(byte value)
			{
				Value = value;
			}

			public bool RFU1 { get; set; }
			public bool PrintTicket { get; set; }
			public bool PrintReceipt { get; set; }
			public bool RFU2 { get; set; }
			public bool RFU3 { get; set; }
			public bool RFU4 { get; set; }
			public bool RFU5 { get; set; }
			public bool RFU6 { get; set; }

			public byte Value
			{
				get
				{
					// RFU1 is the most significant bit and RFU6 the least. For example, 0x60 is
					// PrintReceipt (64) plus PrintTicket (32).
					return (byte)((RFU6 ? 1 : 0) + (RFU5 ? 2 : 0) + (RFU4 ? 4 : 0) + (RFU3 ? 8 : 0) + (RFU2 ? 16 : 0) + (PrintTicket ? 32 : 0) + (PrintReceipt ? 64 : 0) + (RFU1 ? 128 : 0));
				}
				set
				{
					RFU6 = (value & 1) != 0;
					RFU5 = (value & 2) != 0;
					RFU4 = (value & 4) != 0;
					RFU3 = (value & 8) != 0;
					RFU2 = (value & 16) != 0;
					PrintTicket = (value & 32) != 0;
					PrintReceipt = (value & 64) != 0;
					RFU1 = (value & 128) != 0;
				}
			}
		}

		/// <summary>
		/// Represents the "final" value group data
		/// </summary>
		public class TYP2ValueGroupData : IPEValueGroupData
		{
			/// <summary>
			/// Get or sets the value that is currently in this value group
			/// </summary>
			public short Value { get; set; }

			/// <summary>
			/// gets or sets the Value Currency Code
			/// </summary>
			public byte ValueCurrencyCode { get; set; }

			public byte CountJourneyLegs { get; set; }

			public ushort CumulativeFare { get; set; }

			public TYP2ValueFlags TYP2ValueFlags { get; set; }

			public TYP2ValueGroupData Clone()
			{
				return (TYP2ValueGroupData)MemberwiseClone();
			}

			/// <summary>
			/// Each value record packs into 40 bits: 16 + 4 + 4 + 13 + 3. Value is signed, so the
			/// balance can be negative. CumulativeFare fits at most 8191 in 13 bits.
			/// </summary>
			public override void WriteIPEVGData(BitStream bs)
			{
				bs.Write(Value, 0, 16);
				bs.Write(ValueCurrencyCode, 0, 4);
				bs.Write(CountJourneyLegs, 0, 4);
				bs.Write(CumulativeFare, 0, 13);
				// A null flags object is written as 0, meaning all three flags are clear.
				bs.Write(TYP2ValueFlags != null ? (int)TYP2ValueFlags.Value : 0, 0, 3);
			}

			/// <summary>
			/// Must read fields in the same order and widths as WriteIPEVGData. The 16 bits are
			/// cast to short, so values from 0x8000 upward become negative balances.
			/// </summary>
			public override void ReadIPEVGData(BitStream bs)
			{
				ulong temp;
				bs.Read(out temp, 0, 16);
				Value = (short)temp;
				bs.Read(out temp, 0, 4);
				ValueCurrencyCode = (byte)temp;
				bs.Read(out temp, 0, 4);
				CountJourneyLegs = (byte)temp;
				bs.Read(out temp, 0, 13);
				CumulativeFare = (ushort)temp;
				bs.Read(out temp, 0, 3);
				TYP2ValueFlags = new TYP2ValueFlags((byte)temp);
			}
		}

		public class TYP2ValueFlags
		{
			/// <summary>
			/// creates a new instance
			/// </summary>
			public TYP2ValueFlags()
			{

			}

			/// <summary>
			/// Creates a new instance from a byte value
			/// </summary>
			/// <param name="value"></param>
			public TYP2ValueFlags(byte value)
			{
				Value = value;
			}

			/// <summary>
			/// Tests visual validator whether this value group data was the result of an auto-topup
			/// </summary>
			public bool AutoTopUp { get; set; }

			/// <summary>
			/// Gets the IPE Priority Override state
			/// </summary>
			public bool IPEPriorityOverride { get; set; }

			/// <summary>
			/// Gets or sets a flag designating whether this value group was the result of an internal auto-topup or legacy
			/// auto-topup.
			/// </summary>
			public bool AutoTopUpInternal { get; set; }

			/// <summary>
			/// Gets or sets the value 
			/// </summary>
			public byte Value
			{
				get
				{
					return
						(byte)
						((AutoTopUp ? 1 : 0) + (IPEPriorityOverride ? 2 : 0) + (AutoTopUpInternal ? 4 : 0));
				}
				set
				{
					// Only the low three bits carry meaning. For example, 5 sets AutoTopUp and
					// AutoTopUpInternal, and any higher bits are dropped.
					AutoTopUp = (value & 1) != 0;
					IPEPriorityOverride = (value & 2) != 0;
					AutoTopUpInternal = (value & 4) != 0;
				}
			}
		}

		/// <summary>
		/// Represents the Value Group file associated with both Purse and General Pay As You Go value purpose
		/// </summary>
		public class TYP2ValueGroupFile : IPEValueGroupFile
		{
			/// <summary>
			/// Creates a new Type2 Value Group File from byte array data. This method will populate all properties and ValueGroupData according to the specified data
			/// </summary>
			/// <param name="data"></param>
			/// <param name="parent"></param>
			public TYP2ValueGroupFile(byte[] data, IPETYP2 parent)
			{
				IPE = parent;
				Load(data);
			}

			/// <summary>
			/// Creates a new TYPE 2 Value Group File. This constructor should only be called when a new ValueGroupFile is being created without any media reference.
			/// IN ALL OTHER CASES, USE THE IPETYP2() CONSTRUCTOR AND CALL METHODS
			/// </summary>
			public TYP2ValueGroupFile()
			{
			}

			public TYP2ValueGroupFile(BitStream bs, IPETYP2 parent)
			{
				IPE = parent;
				Load(bs);
			}

			public override void LoadVGSpecificData(byte[] data)
			{
				using (var bs = new BitStream(data))
				{
					bs.Position = 0;

					// The number of records comes from the array the base class sized. Each record
					// is read in turn from the same stream position.
					for (int i = 0; i < ValueGroupDatas.Length; i++)
					{
						ValueGroupDatas[i] = new TYP2ValueGroupData();
						ValueGroupDatas[i].ReadFromBitStream(bs);
					}

					// if extension is present
					if ((VGBitMap & 0x01) != 0)
					{
						ValueGroupExtension = new TYP2IPEValueGroupExtension();
						ValueGroupExtension.ReadFromBitStream(bs);
					}
				}
			}

			/// <summary>
			/// Generates a new Value Group Data object in the season required for writing to POPs
			/// 
			/// Increments the Transaction Sequence number, and computes the Date & Time stamp. All this value group really needs is the transaction data,
			/// which should effectively be added to the <see cref="ValueGroupExtension"/> instance
			/// </summary>
			/// <returns></returns>
			public TYP2ValueGroupData CreateNextValueGroupData()
			{
				var sortedVgValues = GetSortedValueGroupData();
				IPEValueGroupData current = sortedVgValues.FirstOrDefault();

				TYP2ValueGroupData next = null;
				if (current != null)
				{
					// MemberwiseClone is shallow, so the new record shares its TYP2ValueFlags
					// object with the current one. Replace the flags object rather than editing
					// its properties if the previous record must stay unchanged.
					next = ((TYP2ValueGroupData)current).Clone();
					// The sequence number is a 12-bit field, so it is masked to wrap from 4095
					// back to 0 rather than growing past what the card can hold.
					next.TransactionSequenceNumber = (ushort)((current.TransactionSequenceNumber + 1) & 0x0FFF);
					// Links the new record to the one it was derived from, which remains the first
					// entry in the sorted set until the card is written.
					next.PreviousValueGroupData = current;
				}
				else
				{
					// With no existing record, the new one starts from default values, with a
					// sequence number and balance of zero.
					next = new TYP2ValueGroupData();
				}

				// Stamped with local device time, converted to the card's date-time stamp format.
				next.DateTimeStamp = ITSODataConverter.DateTimeToDTS(DateTime.Now);

				// The prepared record is kept on the file as well as returned, so later steps can
				// fill in the transaction data before writing.
				NextValueGroupData = next;

				return next;
			}

			public override byte[] GetVGSpecificData()
			{
				using (var bs = new BitStream())
				{
					// Records are written back in array order, matching the order
					// LoadVGSpecificData read them, then the extension the bitmap marks present.
					foreach (var t in ValueGroupDatas)
						bs.Write(t.ToByteArray());

					if ((VGBitMap & 0x01) != 0)
						bs.Write(ValueGroupExtension.ToByteArray());

					return bs.ToByteArray();
				}
			}
		}

		public class TYP2IPEValueGroupExtension : IPEValueGroupExtension
		{
			public ushort CapStrategyCode { get; set; }

			public byte CapAccumulator1Rule { get; set; }

			public byte LastFarePaid1TransactionType { get; set; }

			public ushort UncappedAccumulator1 { get; set; }

			public ushort DayCapAccumulator1 { get; set; }

			public ushort MultidayCapAccumulator1 { get; set; }

			public ushort Cap1DayCount { get; set; }


			public byte CapAccumulator2Rule { get; set; }

			public byte LastFarePaid2TransactionType { get; set; }

			public ushort UncappedAccumulator2 { get; set; }

			public ushort DayCapAccumulator2 { get; set; }

			public ushort MultidayCapAccumulator2 { get; set; }

			public ushort Cap2DayCount { get; set; }


			public byte CapAccumulator3Rule { get; set; }

			public byte LastFarePaid3TransactionType { get; set; }

			public ushort UncappedAccumulator3 { get; set; }

			public ushort DayCapAccumulator3 { get; set; }

			public ushort MultidayCapAccumulator3 { get; set; }

			public ushort Cap3DayCount { get; set; }


			public byte CapAccumulator4Rule { get; set; }

			public byte LastFarePaid4TransactionType { get; set; }

			public ushort UncappedAccumulator4 { get; set; }

			public ushort DayCapAccumulator4 { get; set; }

			public ushort MultidayCapAccumulator4 { get; set; }

			public ushort Cap4DayCount { get; set; }

			public LocationDefinitions.LocationDefinition Location1 { get; set; }

			public ushort LastFarePaid1 { get; set; }
			public ushort LastFarePaid2 { get; set; }
			public ushort LastFarePaid3 { get; set; }
			public ushort LastFarePaid4 { get; set; }

			public uint DateTimeStamp1 { get; set; }
			public LocationDefinitions.LocationDefinition Location2 { get; set; }
			public uint DateTimeStamp2 { get; set; }
			public LocationDefinitions.LocationDefinition Location3 { get; set; }
			public uint DateTimeStamp3 { get; set; }
			public LocationDefinitions.LocationDefinition Location4 { get; set; }
			public uint DateTimeStamp4 { get; set; }

			internal override void LoadVGXData(BitStream bs)
			{
				uint temp = 0;
				bs.Read(out temp, 0, 16); CapStrategyCode = (ushort)temp;

				bs.Read(out temp, 0, 4); CapAccumulator1Rule = (byte)temp;
				// Reference number 2 uses a longer layout with a last fare paid before each
				// transaction type. Reads and writes must apply the same test in the same
				// position, or every later field shifts.
				if (VGXRef.ReferenceNumber == 2)
				{ bs.Read(out temp, 0, 16); LastFarePaid1 = (ushort)temp; }
				bs.Read(out temp, 0, 4); LastFarePaid1TransactionType = (byte)temp;
				bs.Read(out temp, 0, 16); UncappedAccumulator1 = (ushort)temp;
				bs.Read(out temp, 0, 16); DayCapAccumulator1 = (ushort)temp;
				bs.Read(out temp, 0, 16); MultidayCapAccumulator1 = (ushort)temp;
				bs.Read(out temp, 0, 16); Cap1DayCount = (ushort)temp;


				bs.Read(out temp, 0, 4); CapAccumulator2Rule = (byte)temp;
				if (VGXRef.ReferenceNumber == 2)
				{ bs.Read(out temp, 0, 16); LastFarePaid2 = (ushort)temp; }
				bs.Read(out temp, 0, 4); LastFarePaid2TransactionType = (byte)temp;
				bs.Read(out temp, 0, 16); UncappedAccumulator2 = (ushort)temp;
				bs.Read(out temp, 0, 16); DayCapAccumulator2 = (ushort)temp;
				bs.Read(out temp, 0, 16); MultidayCapAccumulator2 = (ushort)temp;
				bs.Read(out temp, 0, 16); Cap2DayCount = (ushort)temp;

				bs.Read(out temp, 0, 4); CapAccumulator3Rule = (byte)temp;
				if (VGXRef.ReferenceNumber == 2)
				{ bs.Read(out temp, 0, 16); LastFarePaid3 = (ushort)temp; }
				bs.Read(out temp, 0, 4); LastFarePaid3TransactionType = (byte)temp;
				bs.Read(out temp, 0, 16); UncappedAccumulator3 = (ushort)temp;
				bs.Read(out temp, 0, 16); DayCapAccumulator3 = (ushort)temp;
				bs.Read(out temp, 0, 16); MultidayCapAccumulator3 = (ushort)temp;
				bs.Read(out temp, 0, 16); Cap3DayCount = (ushort)temp;

				bs.Read(out temp, 0, 4); CapAccumulator4Rule = (byte)temp;
				if (VGXRef.ReferenceNumber == 2)
				{ bs.Read(out temp, 0, 16); LastFarePaid4 = (ushort)temp; }
				bs.Read(out temp, 0, 4); LastFarePaid4TransactionType = (byte)temp;
				bs.Read(out temp, 0, 16); UncappedAccumulator4 = (ushort)temp;
				bs.Read(out temp, 0, 16); DayCapAccumulator4 = (ushort)temp;
				bs.Read(out temp, 0, 16); MultidayCapAccumulator4 = (ushort)temp;
				bs.Read(out temp, 0, 16); Cap4DayCount = (ushort)temp;

				Location1 = LocationDefinitions.LocationDefinition.ReadLocationDefinition(1, bs, false);
				// Only reference number 2 carries a timestamp after Location1 and three further
				// location and timestamp pairs. Other layouts end after Location1.
				if (VGXRef.ReferenceNumber == 2)
				{
					bs.Read(out temp, 0, 24); DateTimeStamp1 = temp;
					Location2 = LocationDefinitions.LocationDefinition.ReadLocationDefinition(1, bs, false);
					bs.Read(out temp, 0, 24); DateTimeStamp2 = temp;
					Location3 = LocationDefinitions.LocationDefinition.ReadLocationDefinition(1, bs, false);
					bs.Read(out temp, 0, 24); DateTimeStamp3 = temp;
					Location4 = LocationDefinitions.LocationDefinition.ReadLocationDefinition(1, bs, false);
					bs.Read(out temp, 0, 24); DateTimeStamp4 = temp;
				}
			}

			internal override void GetVGXData(BitStream bs)
			{
				bs.Write(CapStrategyCode, 0, 16);

				// The field order and widths here must mirror LoadVGXData exactly, because the
				// data is a packed bit stream with no separators.
				bs.Write(CapAccumulator1Rule, 0, 4);
				if (VGXRef.ReferenceNumber == 2)
					bs.Write(LastFarePaid1, 0, 16);
				bs.Write(LastFarePaid1TransactionType, 0, 4);
				bs.Write(UncappedAccumulator1, 0, 16);
				bs.Write(DayCapAccumulator1, 0, 16);
				bs.Write(MultidayCapAccumulator1, 0, 16);
				bs.Write(Cap1DayCount, 0, 16);

				bs.Write(CapAccumulator2Rule, 0, 4);
				if (VGXRef.ReferenceNumber == 2)
					bs.Write(LastFarePaid2, 0, 16);
				bs.Write(LastFarePaid2TransactionType, 0, 4);
				bs.Write(UncappedAccumulator2, 0, 16);
				bs.Write(DayCapAccumulator2, 0, 16);
				bs.Write(MultidayCapAccumulator2, 0, 16);
				bs.Write(Cap2DayCount, 0, 16);

				bs.Write(CapAccumulator3Rule, 0, 4);
				if (VGXRef.ReferenceNumber == 2)
					bs.Write(LastFarePaid3, 0, 16);
				bs.Write(LastFarePaid3TransactionType, 0, 4);
				bs.Write(UncappedAccumulator3, 0, 16);
				bs.Write(DayCapAccumulator3, 0, 16);
				bs.Write(MultidayCapAccumulator3, 0, 16);
				bs.Write(Cap3DayCount, 0, 16);

				bs.Write(CapAccumulator4Rule, 0, 4);
				if (VGXRef.ReferenceNumber == 2)
					bs.Write(LastFarePaid4, 0, 16);
				bs.Write(LastFarePaid4TransactionType, 0, 4);
				bs.Write(UncappedAccumulator4, 0, 16);
				bs.Write(DayCapAccumulator4, 0, 16);
				bs.Write(MultidayCapAccumulator4, 0, 16);
				bs.Write(Cap4DayCount, 0, 16);


				// A missing location is replaced by the Null definition and stored back on the
				// property, so a fixed-size entry is always written.
				if (Location1 == null)
					Location1 = LocationDefinitions.LocationDefinition.Null;

				Location1.WriteToBitStream(bs);

				if (VGXRef.ReferenceNumber == 2)
				{
					if (Location2 == null)
						Location2 = LocationDefinitions.LocationDefinition.Null;
					if (Location3 == null)
						Location3 = LocationDefinitions.LocationDefinition.Null;
					if (Location4 == null)
						Location4 = LocationDefinitions.LocationDefinition.Null;

					bs.Write(DateTimeStamp1, 0, 24);

					Location2.WriteToBitStream(bs);
					bs.Write(DateTimeStamp2, 0, 24);

					Location3.WriteToBitStream(bs);
					bs.Write(DateTimeStamp3, 0, 24);

					Location4.WriteToBitStream(bs);
					bs.Write(DateTimeStamp4, 0, 24);
				}
			}
		}

		#endregion

		private IPETYP2 _loadedIPEValues;

		public override void LoadIPESpecificData(byte[] ipeData)
		{
			// Guards against parsing another product type's data with this layout.
			if (SourceDirectoryEntry.TYP != 2)
				throw new Exception("Attempt to create an IPETYP2 object for a DirectoryEntry other than TYP2");

			if (ipeData == null)
				throw new Exception("Attempt to create an IPETYP2 without any IPE data file");

			using (var bs = new BitStream(ipeData))
			{
				bs.Position = 0;

				ulong itemp;

				// The product settings occupy 160 bits (20 bytes):
				// 8+16+8+16+16+16+16+16+14+14+4+4+12. GetIPESpecificData must keep the same order
				// and widths.
				bs.Read(out itemp, 0, 8); RemoveDate = (byte)itemp;
				bs.Read(out itemp, 0, 16); ProductRetailer = (ushort)itemp;
				bs.Read(out itemp, 0, 8); TypFlags = new TYP2Flags((byte)itemp);
				bs.Read(out itemp, 0, 16); Threshold = (ushort)itemp;
				bs.Read(out itemp, 0, 16); TopUpAmount = (ushort)itemp;

				bs.Read(out itemp, 0, 16); MaxValue2 = (ushort)itemp;
				bs.Read(out itemp, 0, 16); MaxNegativeValue = (ushort)itemp;
				bs.Read(out itemp, 0, 16); DepositAmount = (ushort)itemp;
				bs.Read(out itemp, 0, 14); StartDateAutoTopUp = (ushort)itemp;
				bs.Read(out itemp, 0, 14); RFU = (ushort)itemp;
				bs.Read(out itemp, 0, 4); DepositMethodOfPayment = (byte)itemp;
				bs.Read(out itemp, 0, 4); DepositCurrencyCode = (byte)itemp;
				bs.Read(out itemp, 0, 12); DepositVATSalesTax = (ushort)itemp;
			}

			// Keeps a copy of the values as read from the card. The copy is shallow, so it shares
			// the same TypFlags object, and changing that object's properties changes the copy
			// too.
			_loadedIPEValues = (IPETYP2)MemberwiseClone();
		}

		public override byte[] GetIPESpecificData()
		{
			using (var bs = new BitStream())
			{
				bs.Write(RemoveDate, 0, 8);
				bs.Write(ProductRetailer, 0, 16);
				// TypFlags must be set before writing, since its Value is read directly.
				bs.Write(TypFlags.Value, 0, 8);
				bs.Write(Threshold, 0, 16);
				bs.Write(TopUpAmount, 0, 16);

				bs.Write(MaxValue2, 0, 16);
				bs.Write(MaxNegativeValue, 0, 16);
				bs.Write(DepositAmount, 0, 16);
				bs.Write(StartDateAutoTopUp, 0, 14);
				bs.Write(RFU, 0, 14);
				bs.Write(DepositMethodOfPayment, 0, 4);
				bs.Write(DepositCurrencyCode, 0, 4);
				bs.Write(DepositVATSalesTax, 0, 12);

				return bs.ToByteArray();
			}
		}

		public override void LoadVGSpecificData(byte[] vgData)
		{
			if (vgData != null && vgData.Length > 0)
			{
				// Two separate files are built from the same bytes, so the loaded copy holds its
				// own records rather than sharing the live ones. This requires LoadIPESpecificData
				// to have run first, so that _loadedIPEValues exists.
				ValueGroupDataFile = new TYP2ValueGroupFile(vgData, this);
				_loadedIPEValues.ValueGroupDataFile = new TYP2ValueGroupFile(vgData, _loadedIPEValues);
			}
		}

		/// <summary>
		/// Returns a cloned IPE with only IPE values. This is done by filtering all the unnecessary values out
		/// </summary>
		public override IPETYP Clone()
		{
			return new IPETYP2
			{
				DepositAmount = DepositAmount,
				DepositCurrencyCode = DepositCurrencyCode,
				DepositMethodOfPayment = DepositMethodOfPayment,
				DepositVATSalesTax = DepositVATSalesTax,
				MaxNegativeValue = MaxNegativeValue,
				MaxValue2 = MaxValue2,
				ProductRetailer = ProductRetailer,
				StartDateAutoTopUp = StartDateAutoTopUp,
				Threshold = Threshold,
				TopUpAmount = TopUpAmount,
				TypFlags = new TYP2Flags(TypFlags.Value)
			};
		}
	}
}
