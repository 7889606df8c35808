/*
 * Provides the cryptography for license handling: it checks an RSA signature against an embedded
 * public key, seals and opens byte arrays with AES-256-GCM, and hashes a machine fingerprint into
 * a 32-byte cache key. EncryptWithAes and DecryptWithAes share one byte layout (nonce, then
 * ciphertext, then tag), so the output of one is the input of the other. DeriveCacheKey yields
 * exactly the key length AES-256 needs for both.
 */
using System.Security.Cryptography;
using System.Text;

namespace DataProvider.Helpers
{
    internal static class LicenseCrypto
    {
        // Baked-in RSA public key used to verify activation signatures.
        private const string PublicKey =
            """
            -----BEGIN PUBLIC KEY-----
            MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAxVqapZGR9bNNggLGJhYJ
            oj7DsvK0xeAQPg6tjKq2qQoPXwvqdlWrqmDFf2DrYzOBJocnwcd/qYyRD1ggeTSp
            WqBMvU2YUcBIH0qtBF+UDbtcfI2JfS61GGVN+Npk/e9g/dINO0MnsAWDaIE225xj
            gYh8xtw/9/49glfKnlaArFR1ePQfspZxdgmd2xiSAnGFVn92FHQi15GRKgZE0bK3
            r6K4E0oiz0pZ7V+LP1qlbGT4/Okt+PAnPNmx+Wh2n8gkR6Ycl57zwF8zy2nHhgVa
            ts1GXSkb3eqs+X+5/Fn/zJ8bMCAaJCw8D6l59zPAxiPk/eJ/Orx0Oq/wokVERg0s
            2QIDAQAB
            -----END PUBLIC KEY-----
            """;

        /// <summary>Verify an RSA-PKCS1v15-SHA256 signature over the given canonical UTF-8 bytes.</summary>
        public static bool VerifyActivationSignature(byte[] data, byte[] signature)
        {
            // A new RSA object is created and the PEM text is parsed on every call, so no key
            // state is kept between calls. ImportFromPem throws if the embedded text cannot be
            // read as a key.
            using var rsa = RSA.Create();
            rsa.ImportFromPem(PublicKey);
            // A signature that does not match the data yields false here rather than an exception.
            return rsa.VerifyData(data, signature,
                HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        }

        /// <summary>
        /// AES-256-GCM encrypt. Return value layout: [12 nonce][ciphertext][16 tag].
        /// </summary>
        public static byte[] EncryptWithAes(byte[] data, byte[] key)
        {
            var nonce = new byte[AesGcm.NonceByteSizes.MaxSize]; // 12 bytes
            var ciphertext = new byte[data.Length];
            var tag = new byte[AesGcm.TagByteSizes.MaxSize]; // 16 bytes

            // A fresh random nonce on each call keeps GCM from ever reusing a nonce under the same
            // key.
            RandomNumberGenerator.Fill(nonce);

            using var gcm = new AesGcm(key, AesGcm.TagByteSizes.MaxSize);
            gcm.Encrypt(nonce, data, ciphertext, tag);

            // For example, 100 input bytes give a 128-byte output: 12 + 100 + 16.
            var output = new byte[nonce.Length + ciphertext.Length + tag.Length];
            nonce.CopyTo(output, 0);
            ciphertext.CopyTo(output, nonce.Length);
            tag.CopyTo(output, nonce.Length + ciphertext.Length);
            return output;
        }

        /// <summary>Inverse of EncryptWithAes; throws on tag mismatch or wrong key.</summary>
        public static byte[] DecryptWithAes(byte[] ciphertext, byte[] key)
        {
            // These sizes must equal the MaxSize values EncryptWithAes writes. Input shorter than
            // 28 bytes makes the middle range below invalid and throws.
            const int nonceSize = 12, tagSize = 16;
            var nonce = ciphertext[..nonceSize];
            var encrypted = ciphertext[nonceSize..^tagSize];
            var tag = ciphertext[^tagSize..];

            var output = new byte[encrypted.Length];
            using var gcm = new AesGcm(key, tagSize);
            gcm.Decrypt(nonce, encrypted, tag, output);
            return output;
        }

        /// <summary>SHA-256("{machineFingerprint}dorsabex-hub-cache-v1") — 32 bytes, the AES-256 key for the cache file.</summary>
        public static byte[] DeriveCacheKey(string machineFingerprint)
            => SHA256.HashData(Encoding.UTF8.GetBytes(machineFingerprint + "dorsabex-hub-cache-v1"));
    }
}
