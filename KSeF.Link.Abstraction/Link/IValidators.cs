/*
 * Declares checks over taxpayer identifiers, tokens, a role bitmask, invoice queries, session
 * references and invoice XML. Most return nothing, while the last three also hand back parsed
 * values: a reference number with an issue date, or with an invoicing date kept as a string.
 */
using System;
using KSeF.Link.Abstraction.KSeF.Models.Invoice;

namespace KSeF.Link.Abstraction.Link
{
    public interface IValidators
    {
        void ValidateNip(string nip, string paramName);
        void ValidatePesel(string pesel, string paramName);
        void ValidateToken(string token, string paramName);
        /// <summary>
        /// availableRoles is a bitmask of Role values, not a single member.
        /// </summary>
        void ValidateRoles(int availableRoles, bool validationForGrant);
        /// <summary>
        /// The query kind and its parameter object are passed together, so both can be checked
        /// against each other.
        /// </summary>
        void ValidateInvoiceQuery(InvoiceQuery queryType, InvoiceQueryParamsBase parameters);
        void ValidateSessionReferenceNumber(string sessionReferenceNumber, string paramName);
        void ValidateVisibilityReason(bool visibility, string reason);
        (string ksefReferenceNumber, DateTime issueDate) ValidateKsefReferenceNumber(string ksefReferenceNumber, string paramName);
        (string ksefReferenceNumber, string invoicingDate) ValidateFa1Xml(string fa1Xml);
        (string ksefReferenceNumber, string invoicingDate) ValidateFa2Xml(string fa2Xml);
    }
}
