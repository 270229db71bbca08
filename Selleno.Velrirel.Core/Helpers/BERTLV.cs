using System;

namespace Selleno.Velrirel.Core.Helpers
{
	public class BERTLV
	{
		public enum BERClass
		{
			Universal,
			Application,
			ContextSpecific,
			Private
		}

		public BERTLV()
		{
		}

		public BERTLV(byte[] data)
		{
			using (BitStream bs = new BitStream(data))
			{
				bs.Position = 0;
				ReadFromBitStreamInternal(bs);
			}
		}

		/// <summary>
		/// Reads from the stream's current position and leaves it just past this TLV.
		/// </summary>
		public static BERTLV ReadFromBitStream(BitStream bs)
		{
			BERTLV tlv = new BERTLV();
			tlv.ReadFromBitStreamInternal(bs);
			return tlv;
		}

		void ReadFromBitStreamInternal(BitStream bs)
		{
			uint firstByte=0;

			// read the vitals
			bs.Read(out firstByte, 0, 8);
			uint classType = firstByte >> 6;
			switch (classType)
			{
				case 0:
					Class = BERClass.Universal;
					break;
				case 1:
					Class = BERClass.Application;
					break;
				case 2:
					Class = BERClass.ContextSpecific;
					break;
				case 3:
					Class = BERClass.Private;
					break;
			}

			// determine whether the content is filled primatively
			Primative = (firstByte & 0x20)==0;

			// Determine the tag: single byte or multi-byte tags are possible
			TagLen = 1;
			// Tag keeps the whole first byte, class and constructed bits included: 0x9F 0x02 gives
			// Tag 0x9F02, TagLen 2.
			Tag = firstByte;
			if ((Tag & 0x1F) == 0x1F) // if x11111 read in another byte and keep reading until the tag is complete
			{
				TagLen++;
				Tag <<= 8; // Multi-byte tags are stored differently!
							// READ THIS..
				// Tag fields encoded as multiple bytes:

				//	Number the bits in each byte left to right – bit-8 … bit-1. The first bit transmitted is bit-8 of
				//	the first byte of the field.
				//	The class field occupies bit-8 and bit-7 of the first byte.
				//	The P/C indicator occupies bit-6 of the first byte.
				//	If the first five bits of the first byte are set, at least two bytes are required for the tag. In this
				//	case, bits-5 to 1 of the first byte contain the first form of representation for the tag. Two
				//	additional forms of representation of the tag are possible. The second form may continue through
				//	several bytes. The last byte of the second form is indicated by bit-8 being zero.
				// * read in subsequent bytes until byte's with bit 8 = 0
				bs.Read(out firstByte,0,8);
				Tag += firstByte;
				// Bytes with bit 8 set continue the tag: 0x1F 0x81 0x01 gives Tag 0x1F8101, TagLen
				// 3.
				while ((firstByte & 0x80) != 0)
				{
					Tag <<= 8;
					bs.Read(out firstByte, 0, 8);
					Tag += firstByte;
					TagLen++;
				}
			}

			bs.Read(out firstByte, 0, 8);
			if (firstByte < 0x80)
			{
				// length = first byte
				Length = firstByte;
			}
			else
			{
				// Length briefly holds the count of length bytes; 0x80 and anything above 0x84
				// throw. 0x82 0x01 0x00 gives Length 256.
				switch (firstByte)
				{
					case 0x81:
						Length = 1;
						break;
					case 0x82:
						Length = 2;
						break;
					case 0x83:
						Length = 3;
						break;
					case 0x84:
						Length = 4;
						break;
					default:
						throw new NotSupportedException("Invalid length in TLV encoding: 0x" + firstByte.ToString("X2"));
				}
				bs.Read(out firstByte, 0, (int)(Length * 8));
				Length = firstByte;
			}

			if (Length > 0)
			{
				Value = new byte[Length];
				bs.Read(Value);
			}
			else
			{
				// Zero length yields null, not an empty array; WriteToBitStream writes null as
				// length zero.
				Value = null;
			}

		}

		/// <summary>
		/// Only Tag, TagLen and Value are written; Class and Primative are ignored, and TagLen must
		/// match Tag's byte count.
		/// </summary>
		public void WriteToBitStream(BitStream bs)
		{
			bs.Write(Tag, 0, TagLen*8);

			if (Value == null)
			{
				Length = 0; // just in case
			}
			else
			{
				Length = (uint)Value.Length;
			}
			// Length is recomputed from Value with the fewest length bytes: 300 bytes encode as
			// 0x82 0x01 0x2C.
			if (Length < 128)
			{
				bs.Write(Length, 0, 8);
			}
			else
			{
				byte lenBytes;
				if (Length < 256)
				{
					lenBytes = 1;
				}
				else if (Length < 0x10000)
				{
					lenBytes = 2;
				}
				else if (Length < 0x1000000)
				{
					lenBytes = 3;
				}
				else
				{
					lenBytes = 4;
				}
				// write the length bytes length
				bs.Write(0x80 + lenBytes,0,8);
				// write the length
				bs.Write(Length, 0, 8 * lenBytes);
			}


			// write the value
			if (Value != null)
			{
				bs.Write(Value);
			}
		}

		public byte[] ToByteArray()
		{
			using (BitStream bs = new BitStream())
			{
				WriteToBitStream(bs);
				return bs.ToByteArray();
			}
		}

		public BERClass Class { get; set; }
		public bool Primative { get; set; }
		public uint Length { get; set; }
		public ulong Tag { get; set; }
		public byte TagLen{ get; set; }
		public byte[] Value { get; set; }
	}
}
