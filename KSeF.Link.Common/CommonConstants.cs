using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.Common.Models;
using System;
using System.Linq;

namespace KSeF.Link.Common
{
    public static partial class CommonConstants
    {
        public static byte[] KsefLink_Get2FASecretKey(string? m, string? id, string? d, KSeFEnvironment option) => ComputeKeyHash(MagicString.TwoFA, option, $"{m}{Sep}{id}{Sep}{d}");
        public static byte[] KsefLink_GetAesIV(string? m, string? id, string? d, KSeFEnvironment option) => ComputeKeyHash(MagicString.AesIV, option, $"{m}{Sep}{id}{Sep}{d}").Where((a, i) => i % 2 == 0).Cast<byte>().ToArray();
        public static byte[] KsefLink_GetAesKey(string? m, string? id, string? d, KSeFEnvironment option) => ComputeKeyHash(MagicString.AesKey, option, $"{m}{Sep}{id}{Sep}{d}");
        public static string CacheKeySessionToken(KSeFEnvironment option, string userNip) => $"{MagicString.SessionToken}{option}{Sep}{userNip}";

        public static Abstraction.Link.IPayload KsefLinkAes(this Abstraction.Link.IPayload ipayload, KSeFEnvironment env = KSeFEnvironment.Prod)
        {
            string iv = Convert.ToBase64String(CommonExtensions.KsefLinkEncrypt(DeriveIv(env), KSeFEnvironment.Prod));
            string key = Convert.ToBase64String(CommonExtensions.KsefLinkEncrypt(DeriveKey(env), KSeFEnvironment.Prod));
            ipayload.SetAesPair(iv, key);
            return ipayload;
        }
        internal static byte[] DeriveIv(KSeFEnvironment option) => KsefLink_GetAesIV(KSF_APP_CODE_LINK, KSF_LINK_HD, KSF_LINK_M, option);
        internal static byte[] DeriveKey(KSeFEnvironment option) => KsefLink_GetAesKey(KSF_APP_CODE_LINK, KSF_LINK_HD, KSF_LINK_M, option);
        internal static byte[] ComputeKeyHash(MagicString option, KSeFEnvironment env, string s) => $"{option}{Sep}{env}{Sep}{s}".ToUtf8Bytes().Sha256();
    }
}
