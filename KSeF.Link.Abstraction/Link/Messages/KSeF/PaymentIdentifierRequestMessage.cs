/*
 * Carries a list of KSeF reference numbers along with the inherited message Identifier. ToString
 * and PrintMembers both render the list as comma-joined text in square brackets.
 */
using System.Text;

namespace KSeF.Link.Abstraction.Link.Messages.KSeF
{
   /// <summary>
   /// Wiadomość przekazania identyfikatora identyfikującego zestawienie faktur do zapłaty do centralnej bazy
   /// </summary>
   public record PaymentIdentifierRequestMessage : MessageBase
   {
      /// <summary>
      /// Nmer ksef
      /// </summary>
      public string[] KsefReferenceNumberList { get; set; }

      /// <inheritdoc/>
      public PaymentIdentifierRequestMessage() { }

      /// <inheritdoc/>
      public PaymentIdentifierRequestMessage(string identifier, string[] ksefReferenceNumberList)
      {
         Identifier = identifier;
         KsefReferenceNumberList = ksefReferenceNumberList; 
      }

      /// <inheritdoc/>
      public override string ToString() => $"{nameof(KsefReferenceNumberList)}: [{string.Join(",", KsefReferenceNumberList ?? [])}]; {base.ToString()}";

      /// <inheritdoc/>
      protected override bool PrintMembers(StringBuilder builder)
      {
         if (base.PrintMembers(builder))
         {
            builder.Append(", ");
         }

         builder.Append($"{nameof(KsefReferenceNumberList)} = ");
         // A null list is replaced by an empty one, so it prints as [] rather than failing. For
         // example, a list holding A and B prints as [A,B], with no spaces.
         builder.Append($"[{string.Join(",", KsefReferenceNumberList ?? [])}]");
         return true;
      }
   }
}
