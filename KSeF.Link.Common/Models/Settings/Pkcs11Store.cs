/*
 * Settings entry that names a PKCS#11 store and gives the path to its library.
 */
namespace KSeF.Link.Common.Models.Settings;


public class Pkcs11Store()
{
    public string Name { get; set; }

    public string LibraryPath { get; set; }
}
