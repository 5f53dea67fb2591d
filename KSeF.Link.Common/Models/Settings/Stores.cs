/*
 * Settings listing the PKCS#11 stores, empty by default, plus an integer DefaultPkcs11Store value.
 */
namespace KSeF.Link.Common.Models.Settings;

public class Stores()
{
    public int DefaultPkcs11Store { get; set; }

    public List<Pkcs11Store> Pkcs11Stores { get; set; } = [];
}
