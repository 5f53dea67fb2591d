namespace KSeF.Link.Common
{
    public static partial class CommonConstants
    {
        /// <summary>
        /// Separator of the parts hashed into derived keys and of cache keys.
        /// </summary>
        public const string Sep = "|";

        /// <summary>
        /// Key material of the Link's derived AES key and IV (KsefLinkEncrypt, KsefLinkAes).
        /// </summary>
        public const string KSF_APP_CODE_LINK = "KSeF.Link";
        public const string KSF_LINK_HD = "KSeF.Link.Agent";
        public const string KSF_LINK_M = "KSeF.Link.Daemon";

        /// <summary>
        /// Top-level sections of the settings file, read through options and written by WritableOptions.
        /// </summary>
        public const string KsefLink_CredentialStoragePath = "Credentials";
        public const string KsefLink_WebhookStoragePath = "Webhooks";
    }

    internal static class StaticApp
    {
        /// <summary>
        /// Salt of GetChecksum.
        /// </summary>
        public const string CONSTSALT = "KSeF.Link.Checksum";
    }
}
