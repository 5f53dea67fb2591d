/*
 * Carries a request for the reference numbers tied to one payment identifier, along with the
 * inherited message Identifier. ToString and PrintMembers both render that identifier.
 */
using System.Text;

namespace KSeF.Link.Abstraction.Link.Messages.KSeF
{
   /// <summary>
   /// Wiadomość requestu żądania płatności z bazy
   /// </summary>
   public record PaymentGetReferenceNumbersMessage : MessageBase
   {
      /// <summary>
      /// Numer płatności
      /// </summary>
      public string PaymentIdentifier { get; set; }

      /// <inheritdoc/>
      public PaymentGetReferenceNumbersMessage() { }

      /// <inheritdoc/>
      public PaymentGetReferenceNumbersMessage(string identifier, string paymentIdentifier)
      {
         Identifier = identifier;
         PaymentIdentifier = paymentIdentifier; 
      }

      /// <inheritdoc/>
      public override string ToString() => $"{nameof(PaymentIdentifier)}: {PaymentIdentifier}; {base.ToString()}";

      /// <inheritdoc/>
      protected override bool PrintMembers(StringBuilder builder)
      {
         // The separator follows the base result, so an empty base output gets no leading comma.
         if (base.PrintMembers(builder))
         {
            builder.Append(", ");
         }

         builder.Append($"{nameof(PaymentIdentifier)} = ");
         // A null payment identifier appends nothing after the label.
         builder.Append(PaymentIdentifier);
         return true;
      }
   }
}
