namespace Elrevia.SCI {
    /// <summary>
    /// The language names under the spelling the sequence diagram generation (024) uses; the
    /// values are those of SciLanguage.
    /// </summary>
    public class SciCsDefs {
        public const string LANGUAGE_CSHARP = SciLanguage.CSharp;
        public const string LANGUAGE_VBNET = SciLanguage.VBNET;
        public const string LANGUAGE_DELPHI = SciLanguage.Delphi;
    }
}
