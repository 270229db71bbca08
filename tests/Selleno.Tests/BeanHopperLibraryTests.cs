using System;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD;
using Selleno.Velrirel.BeanHopper.ITSO.ISAMParts;
using Selleno.Velrirel.BeanHopper.ITSO.LocationDefinitions;
using Selleno.Velrirel.BeanHopper.Repositories;
using Selleno.Velrirel.BeanHopper.VelrirelServiceClasses;
using Selleno.Velrirel.BeanHopper.VelrirelServiceClasses.API;
using Selleno.Velrirel.Core.Helpers;
using Xunit;

namespace Selleno.Tests
{
    public class BeanHopperLibraryTests
    {
        [Fact]
        public void AResponseSealVerifiesOnlyForTheSignedBody()
        {
            using (var rsa = RSA.Create(2048))
            {
                var body = Encoding.UTF8.GetBytes("<VerifyShellImageResponse SessionKey=\"42\" />");
                var seal = rsa.SignData(body, HashAlgorithmName.SHA512, RSASignaturePadding.Pkcs1);
                var parameters = rsa.ExportParameters(false);
                var key = new PublicKey { Modulus = parameters.Modulus, Exponent = parameters.Exponent };

                Assert.True(RsaSignedActionAttribute.VerifyResponseSeal(body, seal, key));
                var tampered = (byte[])body.Clone();
                tampered[10] ^= 0x01;
                Assert.False(RsaSignedActionAttribute.VerifyResponseSeal(tampered, seal, key));
                Assert.Null(RsaSignedActionAttribute.VerifyResponseSeal(body, null, key));
                Assert.False(RsaSignedActionAttribute.VerifyResponseSeal(body, seal, new PublicKey()));
            }
        }

        [Fact]
        public void TheSealIsReadFromTheResponseHeaders()
        {
            var response = new HttpResponseMessage();
            Assert.Null(RsaSignedActionAttribute.GetRSASignatureFromResponseHeaders(response.Headers));

            response.Headers.Add(RsaSignedActionAttribute.RsaSignatureHeader, Convert.ToBase64String(new byte[] { 1, 2, 3 }));
            Assert.Equal(new byte[] { 1, 2, 3 }, RsaSignedActionAttribute.GetRSASignatureFromResponseHeaders(response.Headers));

            var broken = new HttpResponseMessage();
            broken.Headers.Add(RsaSignedActionAttribute.RsaSignatureHeader, "not base 64!");
            Assert.Null(RsaSignedActionAttribute.GetRSASignatureFromResponseHeaders(broken.Headers));
        }

        [Fact]
        public void AMessageSurvivesCompressedXML()
        {
            var request = new RaiseExceptionRequest { SessionKey = "session 7", ExceptionTypeId = 28, ShellOID = 154 };
            var bytes = new CompressedXML(request).ToByteArray();

            var read = CompressedXML.FromByteArray(bytes).Deserialize<RaiseExceptionRequest>();
            Assert.Equal("session 7", read.SessionKey);
            Assert.Equal(28, read.ExceptionTypeId);
            Assert.Equal(154, read.ShellOID);
            Assert.True(bytes.Length < Encoding.UTF8.GetByteCount(request.Serialize()));
        }

        [Fact]
        public void ASignedMessageIsReadOnlyWithItsOriginatorsKey()
        {
            using (var originator = new RSACryptoServiceProvider(2048))
            using (var publicKey = new RSACryptoServiceProvider())
            using (var otherKey = new RSACryptoServiceProvider(2048))
            {
                publicKey.ImportParameters(originator.ExportParameters(false));
                var request = new RaiseExceptionRequest { SessionKey = "session 7", ExceptionTypeId = 28, ShellOID = 154 };
                var signed = new CompressedXML(request, originator);

                Assert.Equal("session 7", signed.VerifyAndDeserialize<RaiseExceptionRequest>(publicKey).SessionKey);
                Assert.Throws<CompressedXML.SealVerificationException>(() => signed.VerifyAndDeserialize<RaiseExceptionRequest>(otherKey));
            }
        }

        [Fact]
        public void EachCompressedXMLKeepsItsOwnDictionary()
        {
            var request = new RaiseExceptionRequest { SessionKey = "session 7", ExceptionTypeId = 28, ShellOID = 154 };
            var withOwnDictionary = new CompressedXML(request, dictionary: "RaiseExceptionRequestSessionKeyExceptionTypeIdShellOID");
            var withStandardDictionary = new CompressedXML(request);

            Assert.Equal("session 7", withOwnDictionary.Deserialize<RaiseExceptionRequest>().SessionKey);
            Assert.Equal("session 7", withStandardDictionary.Deserialize<RaiseExceptionRequest>().SessionKey);
        }

        [Fact]
        public void AKeyFromTheServiceReplacesTheKnownKeyOfItsIdAndType()
        {
            RSAKeyRepository.LoadPublicKeyFromNero(1, 9021, "", 1);
            RSAKeyRepository.LoadPublicKeyFromNero(2, 9021, "", 1);
            RSAKeyRepository.LoadPublicKeyFromNero(2, 9021, "", 2);

            Assert.Equal(2, RSAKeyRepository.GetKey(KeyType.Barista, 9021).Permissions);
            Assert.Single(RSAKeyRepository.PublicKeys, x => x.Id == 9021 && x.ForBarista);
            Assert.NotNull(RSAKeyRepository.GetKey(KeyType.BeanHopper, 9021));
        }

        [Fact]
        public void ISAMCommandsGiveTheirAPDUBytes()
        {
            var update = new UpdateBinaryCommand { FileOffset = 0x0102, DataAsHexString = "AA BB" };
            Assert.Equal(new byte[] { 0x04, 0xD6, 0x01, 0x02, 0x02, 0xAA, 0xBB }, update.ToByteArray());
            Assert.Equal(new byte[] { 0x00, 0xA4, 0x00, 0x00, 0x02, 0x3F, 0x00, 0x00 }, new SelectFileCommand { FileId = 0x3F00 }.ToByteArray());
            var record = new UpdateRecordCommand { SFI = 3, RecordToUpdate = 5, SpecificRecord = true, RecordData = new byte[] { 0xAA } };
            Assert.Equal(new byte[] { 0x04, 0xDC, 0x05, 0x1C, 0x01, 0xAA }, record.ToByteArray());
        }

        [Fact]
        public void ALocationDefinitionIsParsedFromItsBytes()
        {
            var station = LocationDefinition.ReadLocationDefinition(1, ByteArrayHelper.HexStringToByteArray("CB0400001234"));
            Assert.Equal(203, station.LocDefType);
            Assert.Equal(new byte[] { 0x00, 0x00, 0x12, 0x34 }, station.OriginNLC);
            Assert.Equal("CB0400001234", station.ToString());

            var zone = LocationDefinition.ReadLocationDefinition(1, ByteArrayHelper.HexStringToByteArray("CC05010203FFFF"));
            Assert.Equal(new byte[] { 1, 2, 3 }, zone.ZoneBytes);

            var wrongLength = LocationDefinition.ReadLocationDefinition(1, ByteArrayHelper.HexStringToByteArray("CB03000012"));
            Assert.Null(wrongLength.OriginNLC);
            Assert.Equal("CB03000012", wrongLength.ToString());
        }
    }
}
