/*
 * Selects the KSeF target environment; None, zero, is the default value.
 */
namespace KSeF.Link.Abstraction.KSeF
{
    public enum KSeFEnvironment
    {
        None = 0,
        Prod = 1,
        Demo = 2,
        Test = 3
    }
}
