using System.Text;
using KSeF.Link.Abstraction.KSeF.Models.Credential;

namespace KSeF.Link.Abstraction.Link.Messages.KSeF
{
   /// <summary>
   /// Wiadomość żądania wycofania uprawnienia
   /// </summary>
   public record CredentialRevokeMessage : MessageBase
   {
      /// <summary>
      /// Uprawnienia do zwrócenia
      /// </summary>
      public CredentialPermission Permission { get; set; }
      /// <summary>
      /// Parametry przekazania uprawnień
      /// </summary>
      public CredentialPermissionParams Params { get; set; }

      /// <inheritdoc/>
      public override string ToString() => $"Permission: {Permission}; Params: {Params}; {base.ToString()}";

      /// <inheritdoc/>
      protected override bool PrintMembers(StringBuilder builder)
      {
         // The record's PrintMembers returns true only when the base wrote at least one member, so
         // the separator goes in just then and never leads an empty member list.
         if (base.PrintMembers(builder))
         {
            builder.Append(", ");
         }

         builder.Append($"{nameof(Permission)} = ");
         // The appended Params may be null and then adds nothing.
         builder.Append(Permission.ToString());
         builder.Append($", {nameof(Params)} = ");
         builder.Append(Params);
         return true;
      }
   }
}
