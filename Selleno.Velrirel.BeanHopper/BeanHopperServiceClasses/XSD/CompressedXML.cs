using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using Common.Logging;
using ICSharpCode.SharpZipLib.Zip.Compression;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD
{
	public class CompressedXML
	{
		public const string MediaType = "velrirel/zlib";

		public class SealVerificationException : Exception
		{
			public SealVerificationException() : base("The signature was invalid or the RSA provider is initialized with the wrong key")
			{
			}
		}


		public byte[] CompressedBytes;
		public byte[] SignatureBytes;

		private static readonly ILog Log = LogManager.GetLogger(typeof(CompressedXML));


		public const string DefaultDictionary = "NotPTYPKnownGenderOriginValidToTimeLimitTYP23ModeRemoveDateExpiryTimePrintTicketDateOfBirthValueOfRideDestinationMaxTransfersValidityStartValidOnDayCodeValidAMSundaysValidPMSundaysCountTransfersEntitlementCodePhotocardNumberModifyTYP14ProductConcessionaryClassCreateTYP22ProductModifyTYP23ProductOverrideDeleteRulesCountRemainingRidesStoredTicketsEnabledNumberRemainingPassesValueOfRideCurrencyCodeJanbuiltISAMsUpTimeErrorsVersionSTRValueMaxValueSessionsProductIdValidFromClassCodeRouteCodeIssueDateExpiryDatePassExpiryNormalPriceMemoryUsageValidityCodeResponseTimeBeanHopperIDInitializingAmountPaidVATPromotionCodePartySizeAdultPartySizeChildMethodOfPaymentProductToCreateAutoTopUpAmountProductRetailerAutoTopUpEnabledMaxNegativeValueCurrentPassExpiryModifyTYP2ProductValueCurrencyCodeTYP16ProductDetailTYP22ProductDetailAutoTopUpThresholdTYP23ProductDetailCurrentConnectionsTotalProcessorTimePartySizeConcessionEntitlementExpiryDateAmountPaidMethodOfPaymentSelleno.Velrirel.BeanHopper.ITSO.1.1.4765CPICCIPEOIDShellOIDPassbackTimeExceptionTypeIdRaiseExceptionRequestCashStartDateAmountPaidIssueNumberServerStatusStatusResponseTYP2ProductDetailAutoTopUpStartDateBlockedxsi:typeIPEFormatRevisionOIDISAM_IDISAM_SeqProductIndexIgnoreFailedSealsDataShellFileServerErrorChangesListChallengeDataEndSessionRequestAllocateISAMRequestDueToTornCommunicationsDirectoryFailedVerificationLocationBankDetailsLastFarePaidCreateProductsProductToModifyDeleteProductsxsi:nilModifyProductsVerifyShellImageRequestExternalAuthenticateResponsetrueModifyShellImageRequestVerifyShellImageResponseTYPDateTimeStampSourceIpAddressSessionKeyUIDCMD??xmlversionhttp://www.w3.org/2001/XMLSchemahttp://www.w3.org/2001/XMLSchema-instanceShellImage/xmlns:xsFileIDModifiedCardMediaFilefalse1997-01-01T00:00:00633597 =\"\"></</>\r\n";

		/// <summary>
		/// Define a preshared dictionary to use for compression and decompression operations
		/// </summary>
		public string CurrentDictionary
		{
			get
			{
				return _currentDictionary;
			}
			set
			{
				_currentDictionary = value;
				if (value == null)
				{
					_preSharedDictionary = System.Text.Encoding.UTF8.GetBytes(DefaultDictionary);
				}
				else
				{
					_preSharedDictionary = System.Text.Encoding.UTF8.GetBytes(value);
				}
			}
		}
		private string _currentDictionary;

		/// <summary>
		/// If you prefer, you can set the actual bytes to use for the dictionary. If this is set, the CurrentDictionary property will also be set to the string result of converting these bytes.
		/// </summary>
		public byte[] PreSharedDictionary
		{
			get
			{
				return _preSharedDictionary;
			}
			set
			{
				_preSharedDictionary = value;
				_currentDictionary = System.Text.Encoding.UTF8.GetString(value, 0, value.Length);
			}
		}
		private byte[] _preSharedDictionary;

		public CompressedXML()
		{
			// Default constructor
		}

		/// <summary>
		/// Converts this object to a byte array, ready to stream to or between partners. These are in a format to use with the FromByteArray method.
		/// </summary>
		/// <returns>A byte array containing the compressed bytes and a 2 byte header of the length of the compressed bytes.</returns>
		public byte[] ToByteArray()
		{
			using (var stream = new MemoryStream())
			{
				if (CompressedBytes == null)
				{
					stream.WriteByte(0); // No bytes
					stream.WriteByte(0);
					stream.WriteByte(0);
				}
				else
				{
					var length = CompressedBytes.Length;
					if (length > ushort.MaxValue)
					{
						throw new NotSupportedException("The compressed data is too long for the 2 byte length header");
					}
					stream.WriteByte(0); // Reserved for future use
					stream.WriteByte((byte) (length >> 8)); // Length of compressed bytes
					stream.WriteByte((byte) length);
					stream.Write(CompressedBytes, 0, length); // The bytes themselves
				}

				return stream.ToArray();
			}
		}

		/// <summary>
		/// Converts a byte array previously created with the ToByteArray method to a CompressedXML object ready for decompression operations.
		/// </summary>
		/// <param name="array">The output from ToByteArray</param>
		/// <param name="dictionary">The dictionary used in the compression, null for the standard dictionary</param>
		/// <returns>A compressedxml instance ready to be decompressed</returns>
		public static CompressedXML FromByteArray(byte[] array, string dictionary = null)
		{
			using (var stream = new MemoryStream(array))
			{
				var cxml = new CompressedXML();
			
				stream.Position = 0; // Restart at beginning
				var reservedLength = stream.ReadByte(); // Future use
				stream.Position += reservedLength;
				var length = (ushort)((stream.ReadByte() << 8) + stream.ReadByte());
				cxml.CompressedBytes = new byte[length];
				stream.Read(cxml.CompressedBytes, 0, length);
				cxml.CurrentDictionary = dictionary;
                    
				return cxml;
			}
		}


		/// <summary>
		/// Creates a compressed version of this class
		/// </summary>
		/// <param name="toCompress">The unicode array to compress</param>
		/// <param name="rsa">The RSA provider to use, used for signing not encrypting</param>
		public CompressedXML(byte[] toCompress, RSACryptoServiceProvider rsa)
		{
			CompressAndSign(toCompress, rsa);
		}

		/// <summary>
		/// Creates a compressed version of an object in this form
		/// </summary>
		/// <param name="entityBase">The object to compress</param>
		/// <param name="rsa">The rsa provider to use for signing not encrypting, null to omit signing</param>
		/// <param name="dictionary">The dictionary to use for compression, null for the standard dictionary</param>
		public CompressedXML(ISelfSerializing entityBase, RSACryptoServiceProvider rsa = null, string dictionary = null)
		{
			CurrentDictionary = dictionary;
			var toCompress = System.Text.Encoding.UTF8.GetBytes(entityBase.Serialize());

			if (rsa == null)
			{
				Compress(toCompress);
			}
			else
			{
				CompressAndSign(toCompress, rsa);
			}

			Log.DebugFormat("Compressed data from " + toCompress.Length + " to " + CompressedBytes.Length);
		}

		/// <summary>
		/// Creates a compressed version of this class
		/// </summary>
		/// <param name="xml">The xml string to compress</param>
		/// <param name="rsa">The RSA provider to use, used for signing not encrypting</param>
		public CompressedXML(string xml, RSACryptoServiceProvider rsa)
		{
			var toCompress = System.Text.Encoding.UTF8.GetBytes(xml);
			CompressAndSign(toCompress, rsa);
		}

		/// <summary>
		/// Verifies the signature and decompresses the object
		/// </summary>
		/// <param name="rsa">The RSA provider to use for verification, created with the public key for the originator of the object</param>
		/// <returns>An unencoded byte array of XML text that can be converted into an object of the intended type</returns>
		/// <exception cref="CompressedXML.SealVerificationException">Verifying the signature of the seal failed: it was tampered with, corrupted in transit, the assumed originator didn't create it or the RSA provider is initialized with the wrong key.</exception>
		/// <exception cref="NotSupportedException">This object does not contain serialized data and/or a signature.</exception>
		public byte[] VerifyAndDecompress(RSACryptoServiceProvider rsa)
		{
			if (CompressedBytes == null || CompressedBytes.Length == 0)
			{
				throw new NotSupportedException("The object contains no data to decompress");
			}
			if (SignatureBytes == null || SignatureBytes.Length == 0)
			{
				throw new NotSupportedException("The object is not signed");
			}
			if (rsa == null)
			{
				throw new ArgumentException("The RSA provider is required", "rsa");
			}
			if (!rsa.VerifyData(CompressedBytes, new MD5CryptoServiceProvider(), SignatureBytes))
			{
				throw new SealVerificationException();
			}
			return DecompressData(CompressedBytes);
		}

		/// <summary>
		/// Verifies the signature and decompresses the object
		/// </summary>
		/// <param name="rsa">The RSA provider to use for verification, created with the public key for the originator of the object</param>
		/// <returns>An XML string</returns>
		/// <exception cref="CompressedXML.SealVerificationException">Verifying the signature of the seal failed: it was tampered with, corrupted in transit, the assumed originator didn't create it or the RSA provider is initialized with the wrong key.</exception>
		/// <exception cref="NotSupportedException">This object does not contain serialized data and/or a signature.</exception>
		public string VerifyAndDecompressToString(RSACryptoServiceProvider rsa)
		{
			var data = VerifyAndDecompress(rsa);
			return System.Text.Encoding.UTF8.GetString(data, 0, data.Length);
		}

		/// <summary>
		/// Decompresses the given data into a string
		/// </summary>
		public string DecompressDataToString()
		{
			var data = DecompressData(CompressedBytes);
			Log.DebugFormat("Decompressed stream from {0} to {1} bytes", CompressedBytes.Length, data.Length);
			return System.Text.Encoding.UTF8.GetString(data, 0, data.Length);
		}

		/// <summary>
		/// Decompresses and deserializes the object
		/// </summary>
		/// <typeparam name="T">The type of object to deserialize to</typeparam>
		/// <param name="rsa">The RSA provider to use for verification, created with the public key for the originator of the object</param>
		/// <returns>An object created from the compressed data</returns>
		public T VerifyAndDeserialize<T>(RSACryptoServiceProvider rsa)
		{
			var xml = "";
			try
			{
				xml = VerifyAndDecompressToString(rsa);
				return EntityBase<T>.Deserialize(xml);
			}
			catch (Exception exception)
			{
				var previewXml = (xml.Length > 100? xml.Substring(0, 100) : xml);
				Log.Error("Exception deserializing " + typeof(T).Name + "object\nXML: " + previewXml, exception);
				if (exception.InnerException != null)
				{
					Log.Error("Inner exception", exception.InnerException);
				}
				throw;
			}
		}

		/// <summary>
		/// Decompresses and deserializes the object to the given type
		/// </summary>
		/// <returns>An object created from the compressed data</returns>
		public T Deserialize<T>()
		{
			return EntityBase<T>.Deserialize(DecompressDataToString());
		}

		/// <summary>
		/// Deserializes the object straight from its byte array form, usually obtained from a Blob column in SQL Server.
		/// </summary>
		/// <typeparam name="T">The type of object to deserialize to</typeparam>
		/// <param name="data">The array, usually obtained from a blob column in the SQl Server, see ToByteArray and FromByteArray methods for details of constructing this</param>
		/// <param name="rsa">The RSA provider to use for verification, created with the public key for the originator of the object</param>
		/// <returns>An object created from the compressed data</returns>
		public static T VerifyAndDeserialize<T>(byte[] data, RSACryptoServiceProvider rsa, string dictionary = null)
		{
			var compressedXmlObject = CompressedXML.FromByteArray(data, dictionary);
			return compressedXmlObject.VerifyAndDeserialize<T>(rsa);
		}

		/// <summary>
		/// Decompresses the given data 
		/// </summary>
		/// <param name="compressedData">The compressed data to use</param>
		/// <returns>Decompressed data</returns>
		public byte[] DecompressData(byte[] compressedData)
		{
			var inflater = new Inflater(false);
			var buffer = new byte[4098];

			inflater.SetInput(compressedData);
			inflater.Inflate(buffer);

			if (PreSharedDictionary == null)
			{
				CurrentDictionary = DefaultDictionary;
			}
			inflater.SetDictionary(PreSharedDictionary);

			using (MemoryStream outFs = new MemoryStream())
			{
				int result;
				do
				{
					result = inflater.Inflate(buffer);
					outFs.Write(buffer, 0, result);
				} while (result > 0);

				var outputBytes = new byte[outFs.Length];
				outFs.Position = 0;
				outFs.Read(outputBytes, 0, outputBytes.Length);
				return outFs.ToArray();
			}
		}

		private void Compress(byte[] toCompress)
		{
			if (toCompress == null || toCompress.Length == 0)
			{
				throw new ArgumentException("No bytes to compress", "toCompress");
			}
			if (PreSharedDictionary == null || PreSharedDictionary.Length == 0)
			{
				CurrentDictionary = DefaultDictionary;
			}
			var deflater = new Deflater(9, false);
			deflater.SetDictionary(PreSharedDictionary);

			var memoryStream = new MemoryStream();
			var outStream = new DeflaterOutputStream(memoryStream, deflater);

			outStream.Write(toCompress, 0, toCompress.Length);
			outStream.Finish();
			var length = outStream.Length; // Must be before any closing

			memoryStream.Position = 0;
			var result = new byte[length];
			memoryStream.Read(result, 0, result.Length);
			memoryStream.Position = 0; // Set to sart in case extra characters appended
			CompressedBytes = result;
		}
		private void CompressAndSign(byte[] toCompress, RSACryptoServiceProvider rsa)
		{
			Compress(toCompress);
			SignatureBytes = rsa.SignData(CompressedBytes, new MD5CryptoServiceProvider());
		}

		/// <summary>
		/// Creates an HTTP content with media type velrirel/zlib from the given request.
		/// Dictionary can contain a preshared dictionary. If - and only if - your partner has granted Velrirel a different dictionary to use from a number of a variations, then use this string to select that dictionary.
		/// </summary>
		public static HttpContent CreateHttpContent(ISelfSerializing request, string preSharedDictionary)
		{
			var requestCompressedXml = new CompressedXML(request, dictionary: preSharedDictionary);
			var content = new ByteArrayContent(requestCompressedXml.ToByteArray());
			content.Headers.ContentType = new MediaTypeHeaderValue(MediaType);
			return content;
		}
	}
}
