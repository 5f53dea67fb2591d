namespace KSeF.Link.KSeF
{
    public sealed partial class KsefConstants
    {
        /// <summary>
        /// Base addresses of the KSeF API v1 per environment (ending with '/', the routes are
        /// relative); each can be pointed elsewhere by its environment variable.
        /// </summary>
        public static string TEST_BASE_ADDRESS = Setting("KSEF_TEST_BASE_ADDRESS", "https://ksef-test.mf.gov.pl/api/");
        public static string DEMO_BASE_ADDRESS = Setting("KSEF_DEMO_BASE_ADDRESS", "https://ksef-demo.mf.gov.pl/api/");
        public static string PROD_BASE_ADDRESS = Setting("KSEF_PROD_BASE_ADDRESS", "https://ksef.mf.gov.pl/api/");

        /// <summary>
        /// Public keys of the environments: Base64 of the PEM text, from their environment variables.
        /// </summary>
        public static string TEST_PUBLIC_KEY = Setting("KSEF_TEST_PUBLIC_KEY", string.Empty);
        public static string DEMO_PUBLIC_KEY = Setting("KSEF_DEMO_PUBLIC_KEY", string.Empty);
        public static string PROD_PUBLIC_KEY = Setting("KSEF_PROD_PUBLIC_KEY", string.Empty);

        private static string Setting(string name, string defaultValue)
            => Environment.GetEnvironmentVariable(name) is { Length: > 0 } value ? value : defaultValue;
    }
}
