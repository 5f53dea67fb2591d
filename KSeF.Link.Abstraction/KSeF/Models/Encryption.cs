namespace KSeF.Link.Abstraction.KSeF.Models
{
   /// <summary>
   /// Wykorzystana szyfrowanie do string zawartości
   /// </summary>
   public record Encryption
   {
      /// <summary>
      /// Wektor inicjalizacyjny
      /// </summary>
      public string IV { get; set; }

      /// <summary>
      /// Klucz symetryczny
      /// </summary>
      public string Key { get; set; }

      /// <inheritdoc/>
      public override string ToString() => $"{nameof(IV)}: {IV}; {nameof(Key)}: {Key}";
   }
}
