using System.Text;

namespace KSeF.Link.Abstraction.Link.Messages.KSeF
{
   /// <summary>
   /// Wiadomość żądaniy dodatkowego identyfikacji interanego dla usługodawcy
   /// </summary>
   public record OtherInternalIdMessage : MessageBase
   {
      /// <summary>
      /// Jak dodatkowe idenytfikacja ma być formuwan
      /// </summary>
      public int Digits { get; set; }

      /// <inheritdoc/>
      public OtherInternalIdMessage() { }

      /// <inheritdoc/>
      public OtherInternalIdMessage(string identifier, int digits)
      {
         Identifier = identifier;
         Digits = digits;
      }

      /// <inheritdoc/>
      public override string ToString() => $"{nameof(Digits)}: {Digits}; {base.ToString()}";

      /// <inheritdoc/>
      protected override bool PrintMembers(StringBuilder builder)
      {
         // The comma is added only when the base printed members, avoiding a leading separator.
         if (base.PrintMembers(builder))
         {
            builder.Append(", ");
         }

         builder.Append($"{nameof(Digits)} = ");
         // Digits is an int, so this prints its number even when it is 0.
         builder.Append(Digits.ToString());
         return true;
      }
   }
}
