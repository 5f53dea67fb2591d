/*
 * Defines account roles that take their serialized names from EnumMember and their display text
 * from Description. Every role after Unknown is a distinct power of two starting at 2, so any sum
 * of roles is unique.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace KSeF.Link.Abstraction.KSeF.Models
{
    public enum Role
    {
        /// <summary>
        /// Zero is the default for an unset Role and carries no Description or EnumMember
        /// attribute.
        /// </summary>
        Unknown = 0,

        [Description("Właściciel w KSeF")]
        [EnumMember(Value = "owner")]
        Owner = 2,

        [Description("Dostęp do faktur")]
        [EnumMember(Value = "invoice_read")]
        InvoiceRead = 4,

        [Description("Wystawianie faktur")]
        [EnumMember(Value = "invoice_write")]
        InvoiceWrite = 8,

        [Description("Potwierdzenia płatności")]
        [EnumMember(Value = "payment_confirmation_write")]
        PaymentConfirmationWrite = 16,

        [Description("Historia sesji")]
        [EnumMember(Value = "introspection")]
        Introspection = 32,

        [Description("Przeglądanie uprawnień")]
        [EnumMember(Value = "credentials_read")]
        CredentialRead = 64,

        [Description("Zarządzanie uprawnieniami")]
        [EnumMember(Value = "credentials_manage")]
        CredentialsManage = 128,

        [Description("Samofakturowanie")]
        [EnumMember(Value = "self_invoicing")]
        SelfInvoicing = 256,

        [Description("Przedstawiciel podatkowy")]
        [EnumMember(Value = "tax_representative")]
        TaxRepresentative = 512,

        /// <summary>
        /// From here on, the Description text repeats the member name rather than giving a readable
        /// label.
        /// </summary>
        [Description("EnforcementOperations")]
        [EnumMember(Value = "enforcement_operations")]
        EnforcementOperations = 1024,

        [Description("CourtBailiff")]
        [EnumMember(Value = "court_bailiff")]
        CourtBailiff = 2048,

        [Description("EnforcementAuthority")]
        [EnumMember(Value = "enforcement_authority")]
        EnforcementAuthority = 4096,

        [Description("SubunitManage")]
        [EnumMember(Value = "subunit_manage")]
        SubunitManage = 8192,

        [Description("LocalGovernmentUnit")]
        [EnumMember(Value = "local_government_unit")]
        LocalGovernmentUnit = 16384,

        [Description("LocalGovernmentSubUnit")]
        [EnumMember(Value = "local_government_sub_unit")]
        LocalGovernmentSubUnit = 32768,

        [Description("VatGroupUnit")]
        [EnumMember(Value = "vat_group_unit")]
        VatGroupUnit = 65536,

        /// <summary>
        /// VatGroupSubUnit is 2 to the 17th, the highest bit in use, which fits well within an int.
        /// </summary>
        [Description("VatGroupSubUnit")]
        [EnumMember(Value = "vat_group_sub_unit")]
        VatGroupSubUnit = 131072
    }
}
