/*
 * Derives environment-specific AES and 2FA material by SHA-256 hashing a separator-joined string
 * of a purpose tag, the environment and three input values. KsefLinkAes derives the IV and key for
 * the chosen environment, encrypts each under the Prod-derived pair and hands the base64 results
 * to a payload, which decrypts them again with Prod before use.
 */
using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.Common.Models;
using System;
using System.Linq;

namespace KSeF.Link.Common
{
    public static partial class CommonConstants
    {
        public static byte[] KsefLink_Get2FASecretKey(string? m, string? id, string? d, KSeFEnvironment env) => ComputeKeyHash(MagicString.TwoFA, env, $"{m}{Sep}{id}{Sep}{d}");
        /// <summary>
        /// Keeps the even-indexed bytes of the 32-byte hash (indices 0, 2, …, 30), which gives the
        /// 16 bytes an AES IV needs.
        /// </summary>
        public static byte[] KsefLink_GetAesIV(string? m, string? id, string? d, KSeFEnvironment env) => ComputeKeyHash(MagicString.AesIV, env, $"{m}{Sep}{id}{Sep}{d}").Where((a, i) => i % 2 == 0).ToArray();
        public static byte[] KsefLink_GetAesKey(string? m, string? id, string? d, KSeFEnvironment env) => ComputeKeyHash(MagicString.AesKey, env, $"{m}{Sep}{id}{Sep}{d}");
        public static string CacheKeySessionToken(KSeFEnvironment env, string userNip) => $"{MagicString.SessionToken}{env}{Sep}{userNip}";

        public static Abstraction.Link.IPayload KsefLinkAes(this Abstraction.Link.IPayload ipayload, KSeFEnvironment env = KSeFEnvironment.Prod)
        {
            string iv = Convert.ToBase64String(CommonExtensions.KsefLinkEncrypt(DeriveIv(env), KSeFEnvironment.Prod));
            string key = Convert.ToBase64String(CommonExtensions.KsefLinkEncrypt(DeriveKey(env), KSeFEnvironment.Prod));
            ipayload.SetAesPair(iv, key);
            return ipayload;
        }
        internal static byte[] DeriveIv(KSeFEnvironment env) => KsefLink_GetAesIV(KSF_APP_CODE_LINK, KSF_LINK_HD, KSF_LINK_M, env);
        internal static byte[] DeriveKey(KSeFEnvironment env) => KsefLink_GetAesKey(KSF_APP_CODE_LINK, KSF_LINK_HD, KSF_LINK_M, env);
        /// <summary>
        /// SHA-256 always yields 32 bytes, so the hash serves directly as a 256-bit AES key.
        /// </summary>
        internal static byte[] ComputeKeyHash(MagicString kind, KSeFEnvironment env, string material) => $"{kind}{Sep}{env}{Sep}{material}".ToUtf8Bytes().Sha256();
    }
}
