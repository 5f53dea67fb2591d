/*
 * Carries a request for the UPO of a session, identified by its session reference number, along
 * with the inherited message Identifier. ToString puts the number before the base text, while
 * PrintMembers appends it after the base members.
 */
using System.Text;

namespace KSeF.Link.Abstraction.Link.Messages.KSeF
{
   /// <summary>
   /// Wiadomośc żądania UPO wysłania sesji
   /// </summary>
   public record OtherUPOMessage : MessageBase
   {
      /// <summary>
      /// Numer sesji
      /// </summary>
      public string SessionReferenceNumber { get; set; }

      /// <inheritdoc/>
      public OtherUPOMessage() { }

      /// <inheritdoc/>
      public OtherUPOMessage(string identifier, string sessionReferenceNumber)
      {
         Identifier = identifier;
         SessionReferenceNumber = sessionReferenceNumber;
      }

      /// <inheritdoc/>
      public override string ToString() => $"{nameof(SessionReferenceNumber)}: {SessionReferenceNumber}; {base.ToString()}";

      /// <inheritdoc/>
      protected override bool PrintMembers(StringBuilder builder)
      {
         // The comma is added only when the base printed something.
         if (base.PrintMembers(builder))
         {
            builder.Append(", ");
         }

         builder.Append($"{nameof(SessionReferenceNumber)} = ");
         builder.Append(SessionReferenceNumber);
         return true;
      }
   }
}
