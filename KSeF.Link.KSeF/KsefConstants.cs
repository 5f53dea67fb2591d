/*
 * Holds internal label strings and two public lists of numeric KSeF error codes, one for session
 * errors and one for retry.
 */
namespace KSeF.Link.KSeF
{
    public sealed partial class KsefConstants
    {
        internal static string TokenKsef = "Token KSeF";
        internal static string TokenUwierzytelniajacy = "Token uwierzytelniający";
        internal static string KsefOdpowiedz = "KSeF odpowiedź";
        internal static string KsefBlad = "KSeF błąd";
        internal static string KsefKomunikat = string.Empty;
        internal static string KsefSzczegolyBledu = string.Empty;
        public static int[] KsefSessionErrors = new int[] { 21149, 21151, 21153, 21154, 21170, 21173 };
        /// <summary>
        /// Includes 21121, the detail code that the client wrapper maps to the missing certificate
        /// permissions message.
        /// </summary>
        public static int[] KsefRetryErrors = new int[] { -2146232800, 21121, 21149, 21151, 21153, 21154, 21170 };
    }
}
