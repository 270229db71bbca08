using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using Selleno.Velrirel.BeanHopper.VelrirelServiceClasses.API;
using Selleno.Velrirel.BeanHopper.Repositories;
using Selleno.Velrirel.Core.Helpers;
using Common.Logging;

namespace Selleno.Velrirel.BeanHopper.VelrirelServiceClasses
{
  public class RsaSignedActionAttribute
  {
    private static readonly ILog Log = LogManager.GetLogger(typeof (RsaSignedActionAttribute));
    /// <summary>
    /// The response header naming the server's key.
    /// </summary>
    internal const string VelrirelServerHeader = @"VelrirelServer";

    /// <summary>
    /// The response header which will be passed back from Beanhopper including the public key.
    /// </summary>
    internal const string BaristaHeader = @"Barista#";
    /// <summary>
    /// The response header which will be passed back from Beanhopper including the public key.
    /// </summary>
    internal const string BeanHopperHeader = @"BeanHopper#";

    /// <summary>
    /// /// The response header which will be passed back from Beanhopper including the seal.
    /// </summary>
    public const string RsaSignatureHeader = @"RSASig";

    public bool BeanHopperOnly { get; set; }

    /// <summary>
    /// Only inspect the body of the request, don't seal the response.
    /// Allow Velrirel Clients that don't sign requests to class this method.
    /// Which can be useful if debugging in a browser.
    /// You should set <seealso cref="DoNotSealResponse"/> = true to ensure
    /// that the client does not see the security header, preferebly in
    /// the Release build.
    /// </summary>
    public bool AllowMissingSeal { get; set; }

    /// <summary>
    /// Only inspect the body of the request
    /// Allow Velrirel Clients to sign the response, which can be of use when
    /// debugging.
    /// </summary>
    public bool AllowIncorrectSeal { get; set; }

    /// <summary>
    /// Default false; when set to true the response is not sealed.
    /// </summary>
    public bool DoNotSealResponse { get; set; }

    public PublicKey.PermissionFlags PermissionsRequired{get; set;}



    /// <summary>
    /// Return null if no signature to test against.
    /// </summary>
    public static bool? VerifyResponseSeal(byte[] signedBytes, byte[] signatureBytes, PublicKeyBaseType rsa)
    {
      // Three results: null means there is no signature to check, false means the key is
      // incomplete or verification failed, true means the seal matched.
      if (signatureBytes == null || signatureBytes.Length == 0)
      {
        return null;
      }
      if (rsa == null || rsa.Modulus == null || rsa.Exponent == null)
      {
        return false;
      }
      try
      {
        var key = rsa.CryptoProvider.ImportParameters(new PCLCrypto.RSAParameters
        {
          Modulus = rsa.Modulus,
          Exponent = rsa.Exponent
        });
        // A null signed body is checked as an empty array, so only the signature decides the
        // result.
        return PCLCrypto.WinRTCrypto.CryptographicEngine.VerifySignature(key, signedBytes ?? new byte[0], signatureBytes);
      }
      catch (Exception ex)
      {
        Log.Error(@"The response RSA signiture could not be verified.", ex);
      }
      return false;
    }

    public static byte[] GetRSASignatureFromResponseHeaders(HttpResponseHeaders headers)
    {
      // Null means there is no usable signature, whether the header is missing, blank or not valid
      // Base64.
      if (!headers.Any(x => x.Key == RsaSignatureHeader))
      {
        return null;
      }
      var sigHeader = headers.First(x => x.Key == RsaSignatureHeader);
      var header64 = sigHeader.Value.FirstOrDefault();
      if (string.IsNullOrWhiteSpace(header64))
      {
        return null;
      }
      try
      {
        return Convert.FromBase64String(header64);

      }
      catch (Exception ex)
      {
        Log.Error(@"The response header contained the RSA signiture but it could not be converted from Base64: " +
                  header64, ex);
      }
      return null;
    }

    public static PublicKey GetServerPublicKeyFromResponseHeaders(HttpResponseHeaders headers)
    {
      // With no server header the default BeanHopper permissions are used rather than failing.
      if (!headers.Contains(VelrirelServerHeader))
      {
        return RSAKeyRepository.DefaultBeanHopperPermissions;
      }
      var keyHeader = headers.GetValues(VelrirelServerHeader).First();
      Int32 keyId = 0;
      // The header must split into exactly two parts on '/'. No slash, or more than one, falls
      // back to the default permissions.
      string[] keyHeaderParts = keyHeader.Split('/');
      if (keyHeaderParts.Length != 2)
      {
        return RSAKeyRepository.DefaultBeanHopperPermissions;
      }
      // The first part must be the BeanHopper# prefix followed by an integer id. For example
      // "BeanHopper#7/x" gives key id 7, while "Barista#7/x" falls back to the default
      // permissions.
      if (!keyHeaderParts[0].StartsWith(BeanHopperHeader, StringComparison.Ordinal) ||
          !Int32.TryParse(keyHeaderParts[0].Substring(BeanHopperHeader.Length), out keyId))
      {
        return RSAKeyRepository.DefaultBeanHopperPermissions;
      }
      var rsaKeys = RSAKeyRepository.GetKey(KeyType.BeanHopper, keyId);
      if (rsaKeys == null)
      {
        // A well-formed id that has no stored key still gets default permissions for that id, not
        // the general default.
        return RSAKeyRepository.GetDefaultBeanHopperPermissions(keyId);
      }
      return rsaKeys;
    }

    public static string SoftwareVersion
    {
      get
      {
        if (_softwareVersion != null)
          return _softwareVersion;
        // Set once and cached; later reads return the same value.
        _softwareVersion = "1.0";
        return _softwareVersion;
      }
    }
    private static string _softwareVersion = null;

  }
}
