using System.Text;

namespace KSeF.Link.Abstraction.Link.Messages.KSeF
{
   /// <summary>
   /// Wiadomość formuralnego wysłania faktury do centralnej bazy
   /// </summary>
   public record InvoiceSendMessage : MessageBase
   {
      /// <summary>
      /// Numer faktury
      /// </summary>
      public string InvoiceNumber { get; set; }

      /// <summary>
      /// Treść faktury
      /// </summary>
      public string InvoiceBody { get; set; }

      /// <inheritdoc/>
      public override string ToString() => $"{nameof(InvoiceNumber)}: {InvoiceNumber}; {nameof(InvoiceBody)}: {InvoiceBody}; {base.ToString()}";

      /// <inheritdoc/>
      protected override bool PrintMembers(StringBuilder builder)
      {
         // The comma follows base members only; without this check the list would start with ", ".
         if (base.PrintMembers(builder))
         {
            builder.Append(", ");
         }

         builder.Append($"{nameof(InvoiceNumber)} = ");
         builder.Append(InvoiceNumber);
         builder.Append($", {nameof(InvoiceBody)} = ");
         // The full invoice body is written into every record printout, so log lines grow with the
         // invoice size.
         builder.Append(InvoiceBody);
         return true;
      }
   }
}
