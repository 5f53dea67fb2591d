using System.Text;
using KSeF.Link.Abstraction.KSeF.Models.Invoice;

namespace KSeF.Link.Abstraction.Link.Messages.KSeF
{
   /// <summary>
   /// Wiadomość żądania faktur z centralnej bazy
   /// </summary>
   public record InvoiceQueryMessage : MessageBase
   {
      /// <summary>
      /// Sposób odpytywania certyfikatu ksef
      /// </summary>
      public InvoiceQuery Query { get; set; }
      /// <summary>
      /// Przekazanie kryteriów odpytywania bazy faktur
      /// </summary>
      public InvoiceQueryParamsBase Params { get; set; }

      /// <inheritdoc/>
      public override string ToString() => $"Query: {Query}; Params: {Params}; {base.ToString()}";

      /// <inheritdoc/>
      protected override bool PrintMembers(StringBuilder builder)
      {
         // The separator goes in only after base members, so output has no stray leading comma.
         if (base.PrintMembers(builder))
         {
            builder.Append(", ");
         }

         builder.Append($"{nameof(Query)} = ");
         // The appended Params tolerates null.
         builder.Append(Query.ToString());
         builder.Append($", {nameof(Params)} = ");
         builder.Append(Params);
         return true;
      }
   }
}
