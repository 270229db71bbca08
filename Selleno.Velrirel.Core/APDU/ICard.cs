using System;

namespace Selleno.Velrirel.Core.APDU
{
	#region Delegates
	
	public delegate void DisconnectedEventHandler();
    
	public delegate void CardInsertedEventHandler(string reader);

	public delegate void CardRemovedEventHandler(string reader);

    public delegate void DataTransmittedEventHandler(bool intoIsam, byte[] data);
	#endregion

	/// <summary>
	/// Values follow the PC/SC share, disposition and protocol constants, so keep them unchanged.
	/// </summary>
	public enum SHARE
	{
		Exclusive = 0x00000001,      // This application has exclusive access to the reader
		Shared = 0x00000002,         // This application has shared access to the reader
		Direct = 0x00000003          // Direct control of the reader, even without a card
	}

	public enum DISCONNECT
	{
		Leave = 0x00000000,         // Do nothing on close
		Reset = 0x00000001,         // Reset the card on close
		Unpower = 0x00000002,       // Power down the card on close
		Eject = 0x00000003          // Eject the card on close
	}

	public enum PROTOCOL
	{
		Undefined = 0x00000000,      // There is no active protocol.
		T0 = 0x00000001,      // T=0 is the active protocol.
		T1 = 0x00000002,      // T=1 is the active protocol.
		Raw = 0x00010000,      // Raw is the active protocol.
		/// <summary>
		/// 0x80000000 is outside the int range, so unchecked stores it as int.MinValue.
		/// </summary>
		Default = unchecked((int)0x80000000),      // Use implicit PCB.
		/// <summary>
		/// Bit union of T0 and T1, value 3.
		/// </summary>
		T0orT1 = T0 | T1,        // Either of the T=0 or T=1 protocols can be used.
		Any = T0orT1             // Whatever protocol the card offers.
	}

	public enum SCOPE
	{
		User,                     // Rescource manager database for user
		Terminal,                 // Rescource manager database for terminal
		System,					  // Rescource manager database for system
	}

    #region Interfaces
    /// <summary>
    /// Reader-style card access. The Android implementation may return null from Transmit when the
    /// tag is gone.
    /// </summary>
    public interface ICard
    {
        string[] ListReaders();
        void Connect(string Reader, SHARE ShareMode, PROTOCOL PreferredProtocols);
        void Disconnect(DISCONNECT Disposition);
        InternalAPDUResponse Transmit(InternalAPDUCommand ApduCmd);
        void BeginTransaction();
        void EndTransaction(DISCONNECT Disposition);
		byte[] GetAttribute(uint AttribId);
	}
	#endregion

	/// <summary>
	/// Bit flags meant to be combined, for example PRESENT | INUSE = 0x120.
	/// </summary>
	public enum CARD_STATE
	{
		UNAWARE =       0x00000000,   // App wants status
		IGNORE =        0x00000001,   // Ignore this reader
		CHANGED =       0x00000002,   // State has changed
		UNKNOWN =       0x00000004,   // Reader unknown
		UNAVAILABLE =   0x00000008,   // Status unavailable
		EMPTY =         0x00000010,   // Card removed
		PRESENT =       0x00000020,   // Card inserted
		ATRMATCH =      0x00000040,   // ATR matches card
		EXCLUSIVE =     0x00000080,   // Exclusive Mode
		INUSE =         0x00000100,   // Shared Mode
		MUTE =          0x00000200,   // Unresponsive card
		UNPOWERED =     0x00000400 
	}
	
	#region Enums
	/// <summary>
	/// Unknown is 0, the default for an unset value.
	/// </summary>
	public enum CardType
	{
		Unknown,
		MIFAREMini,
		MIFAREClassic1K,
		MIFAREClassic4K,
		MIFAREUltralight,
		MIFAREDesfire,
		DESFire = MIFAREDesfire,
		Desfire = MIFAREDesfire,
		MifareUltralight = MIFAREUltralight,
		UL = MIFAREUltralight,
		MifareClassic1k = MIFAREClassic1K,
		MF4K = MIFAREClassic4K,
	}
	#endregion

	#region Structures
	public struct SCard_IO_Request
	{
		public uint m_dwProtocol;
		public uint m_cbPciLength;
	}

	public struct SCard_ReaderState
	{
		public string m_szReader;
		public IntPtr m_pvUserData;
		public uint m_dwCurrentState;
		public uint m_dwEventState;
		public uint m_cbAtr;
		/// <summary>
		/// Marshalled inline as exactly 32 bytes, so the array needs 32 elements when passed to
		/// native code.
		/// </summary>
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 32)]
		public byte[] m_rgbAtr;
	}
	#endregion
}
