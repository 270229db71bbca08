// Stand-in for the PCLCrypto package (not served here): the members the BeanHopper classes call,
// handing the RSA work on to System.Security.Cryptography.
using System.Security.Cryptography;

namespace PCLCrypto
{
    public enum AsymmetricAlgorithm
    {
        RsaSignPkcs1Sha512
    }

    public struct RSAParameters
    {
        public byte[] Modulus { get; set; }
        public byte[] Exponent { get; set; }
        public byte[] P { get; set; }
        public byte[] Q { get; set; }
        public byte[] DP { get; set; }
        public byte[] DQ { get; set; }
        public byte[] InverseQ { get; set; }
        public byte[] D { get; set; }
    }

    public interface ICryptographicKey
    {
    }

    public interface IAsymmetricKeyAlgorithmProvider
    {
        ICryptographicKey ImportParameters(RSAParameters parameters);
    }

    public interface IAsymmetricKeyAlgorithmProviderFactory
    {
        IAsymmetricKeyAlgorithmProvider OpenAlgorithm(AsymmetricAlgorithm algorithm);
    }

    public interface ICryptographicEngine
    {
        bool VerifySignature(ICryptographicKey key, byte[] data, byte[] signature);
    }

    public static class WinRTCrypto
    {
        public static IAsymmetricKeyAlgorithmProviderFactory AsymmetricKeyAlgorithmProvider { get; } = new RsaPkcs1Sha512();

        public static ICryptographicEngine CryptographicEngine { get; } = new RsaPkcs1Sha512();

        /// <summary>
        /// RSA signatures with PKCS#1 v1.5 padding over a SHA-512 hash.
        /// </summary>
        private sealed class RsaPkcs1Sha512 : IAsymmetricKeyAlgorithmProviderFactory, IAsymmetricKeyAlgorithmProvider, ICryptographicEngine
        {
            public IAsymmetricKeyAlgorithmProvider OpenAlgorithm(AsymmetricAlgorithm algorithm)
            {
                return this;
            }

            public ICryptographicKey ImportParameters(RSAParameters parameters)
            {
                var rsa = RSA.Create();
                rsa.ImportParameters(new System.Security.Cryptography.RSAParameters { Modulus = parameters.Modulus, Exponent = parameters.Exponent, P = parameters.P, Q = parameters.Q, DP = parameters.DP, DQ = parameters.DQ, InverseQ = parameters.InverseQ, D = parameters.D });
                return new Key(rsa);
            }

            public bool VerifySignature(ICryptographicKey key, byte[] data, byte[] signature)
            {
                return ((Key)key).Rsa.VerifyData(data, signature, HashAlgorithmName.SHA512, RSASignaturePadding.Pkcs1);
            }
        }

        private sealed class Key : ICryptographicKey
        {
            public Key(RSA rsa)
            {
                Rsa = rsa;
            }

            public RSA Rsa { get; private set; }
        }
    }
}
