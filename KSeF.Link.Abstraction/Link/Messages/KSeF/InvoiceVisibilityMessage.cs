/*
 * Carries a request to hide or unhide an invoice, identified by its KSeF reference number, with a
 * free-text reason, along with the inherited message Identifier. ToString and PrintMembers both
 * print the fields in the same order: Hide, then Reason, then the reference number.
 */
using System.Text;

namespace KSeF.Link.Abstraction.Link.Messages.KSeF
{
   /// <summary>
   /// Wiadomość żądania wprowadzenia ukrycia faktury do cenralnej bazę
   /// </summary>
   public record InvoiceVisibilityMessage : MessageBase
   {
      /// <summary>
      /// Ukrycie faktury
      /// </summary>
      public bool Hide { get; set; }

      /// <summary>
      /// Powód
      /// </summary>
      public string Reason { get; set; }

      /// <summary>
      /// Numer ksef
      /// </summary>
      public string KsefReferenceNumber { get; set; }

      /// <inheritdoc/>
      public InvoiceVisibilityMessage() { }

      /// <inheritdoc/>
      public InvoiceVisibilityMessage(string identifier, bool hide, string reason, string ksefReferenceNumber)
      {
         Identifier = identifier;
         Hide = hide;
         Reason = reason;
         KsefReferenceNumber = ksefReferenceNumber;
      }

      /// <inheritdoc/>
      public override string ToString() => $"{nameof(Hide)}: {Hide}; {nameof(Reason)}: {Reason}; {nameof(KsefReferenceNumber)}: {KsefReferenceNumber}; {base.ToString()}";

      /// <inheritdoc/>
      protected override bool PrintMembers(StringBuilder builder)
      {
         // The separator depends on the base result, so no comma is written when the base printed
         // nothing.
         if (base.PrintMembers(builder))
         {
            builder.Append(", ");
         }

         builder.Append($"{nameof(Hide)} = ");
         // Hide prints as True or False, while a null Reason or reference number below appends
         // nothing.
         builder.Append(Hide.ToString());
         builder.Append($", {nameof(Reason)} = ");
         builder.Append(Reason);
         builder.Append($", {nameof(KsefReferenceNumber)} = ");
         builder.Append(KsefReferenceNumber);
         return true;
      }
   }
}
