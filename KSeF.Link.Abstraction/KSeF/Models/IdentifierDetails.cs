namespace KSeF.Link.Abstraction.KSeF.Models
{
   /// <summary>
   /// Informacja o idnetyfikatorze
   /// </summary>
   public record IdentifierDetails
   {
      /// <summary>
      /// Typ idnetyfikatora
      /// </summary>
      public string Type { get; set; }

      /// <summary>
      /// Wartość identyfiaktora
      /// </summary>
      public string Identifier { get; set; }
   }
}
