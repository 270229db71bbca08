/*
 * Packs sixteen half-day permission flags into one 16-bit word and unpacks them again. The Value
 * getter sets one bit per flag, pairing each day's morning and afternoon from the top bit down:
 * Monday AM is 0x8000, Monday PM 0x4000, and so on to Special Day PM at 0x0001. The setter tests
 * the same masks, so assigning Value overwrites all sixteen flags at once.
 */
using System.Linq;

namespace Selleno.Velrirel.Core.EN1545
{
	public class HalfDayOfWeek
	{
		/// <summary>
		/// Leaves every flag false, so Value reads 0.
		/// </summary>
		public HalfDayOfWeek()
		{
		}

		/// <summary>
		/// Read the HalfDayOfWeek from an existing value
		/// </summary>
		/// <param name="value"></param>
		public HalfDayOfWeek(ushort value)
		{
			// Goes through the Value setter, so each flag comes from its bit; for example, 0xC000
			// sets only MondayAM and MondayPM.
			Value = value;
		}

		/// <summary>
		/// Gets/sets whether monday morning is permitted
		/// </summary>
		public bool MondayAM { get; set;}

		/// <summary>
		/// Gets/sets whether tuesday morning is permitted
		/// </summary>
		public bool TuesdayAM { get; set; }

		/// <summary>
		/// Gets/sets whether wednesday morning is permitted
		/// </summary>
		public bool WednesdayAM { get; set; }

		/// <summary>
		/// Declaration order differs from bit order; bit positions are fixed only by the masks in
		/// Value.
		/// </summary>
		public bool ThursdayAM { get; set; }
		public bool FridayAM { get; set; }
		public bool SaturdayAM { get; set; }
		public bool SundayAM { get; set; }
		public bool SpecialDayAM { get; set; }
		public bool MondayPM { get; set; }
		public bool TuesdayPM { get; set; }
		public bool WednesdayPM { get; set; }
		public bool ThursdayPM { get; set; }
		public bool FridayPM { get; set; }
		public bool SaturdayPM { get; set; }
		public bool SundayPM { get; set; }
		public bool SpecialDayPM { get; set; }

		/// <summary>
		/// Gets/sets the raw 16-bit value from this HalfDayOfWeek
		/// </summary>
		public ushort Value
		{
			get
			{
				// The masks never overlap, so the sum equals a bitwise OR, and the largest sum,
				// 0xFFFF, fits in a ushort.
				return (ushort)( (MondayAM ? 0x8000 : 0) +
								 (MondayPM ? 0x4000 : 0) +
								 (TuesdayAM ? 0x2000 : 0) +
								 (TuesdayPM ? 0x1000 : 0) +
								 (WednesdayAM ? 0x0800 : 0) +
								 (WednesdayPM ? 0x0400 : 0) +
								 (ThursdayAM ? 0x0200 : 0) +
								 (ThursdayPM ? 0x0100 : 0) +
								 (FridayAM ? 0x0080 : 0) +
								 (FridayPM ? 0x0040 : 0) +
								 (SaturdayAM ? 0x0020 : 0) +
								 (SaturdayPM ? 0x0010 : 0) +
								 (SundayAM ? 0x0008 : 0) +
								 (SundayPM ? 0x0004 : 0) +
								 (SpecialDayAM ? 0x0002 : 0) +
								 (SpecialDayPM ? 0x0001 : 0));
			}
		set
		{
			MondayAM = (value & 0x8000) != 0;
			MondayPM = (value & 0x4000) != 0;
			TuesdayAM = (value & 0x2000) != 0;
			TuesdayPM = (value & 0x1000) != 0;
			WednesdayAM = (value & 0x0800) != 0;
			WednesdayPM = (value & 0x0400) != 0;
			ThursdayAM = (value & 0x0200) != 0;
			ThursdayPM = (value & 0x0100) != 0;
			FridayAM = (value & 0x0080) != 0;
			FridayPM = (value & 0x0040) != 0;
			SaturdayAM = (value & 0x0020) != 0;
			SaturdayPM = (value & 0x0010) != 0;
			SundayAM = (value & 0x0008) != 0;
			SundayPM = (value & 0x0004) != 0;
			SpecialDayAM = (value & 0x0002) != 0;
			SpecialDayPM = (value & 0x0001) != 0;
		}
		}

	}
}
