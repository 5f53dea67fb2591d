/*
 * Carries a request to fetch one invoice by its KSeF reference number, along with the inherited
 * message Identifier. ToString places the number before the base text, while PrintMembers appends
 * it after the base members.
 */
using System.Text;

namespace KSeF.Link.Abstraction.Link.Messages.KSeF
{
   /// <summary>
   /// Wiadomość żądania faktury z cenralnej bazy
   /// </summary>
   public record InvoiceGetMessage : MessageBase
   {
      /// <summary>
      /// Numer ksef
      /// </summary>
      public string KsefReferenceNumber { get; set; }

      /// <inheritdoc/>
      public InvoiceGetMessage() { }

      /// <inheritdoc/>
      public InvoiceGetMessage(string identifier, string ksefReferenceNumber)
      {
         Identifier = identifier;
         KsefReferenceNumber = ksefReferenceNumber; 
      }

      /// <inheritdoc/>
      public override string ToString() => $"{nameof(KsefReferenceNumber)}: {KsefReferenceNumber}; {base.ToString()}";

      /// <inheritdoc/>
      protected override bool PrintMembers(StringBuilder builder)
      {
         // The comma is written only when the base reports that it printed members, so an empty
         // base output gets no leading separator.
         if (base.PrintMembers(builder))
         {
            builder.Append(", ");
         }

         builder.Append($"{nameof(KsefReferenceNumber)} = ");
         // A null reference number appends nothing, which leaves "KsefReferenceNumber = " with no
         // value.
         builder.Append(KsefReferenceNumber);
         return true;
      }
   }
}
