/*
 * Holds the stored values for Delphi property access (read, write, read-write), which
 * DelphiPropertyAccessEditor pairs with "get", "set" and "get_set".
 */
namespace Elrevia.Together.LanguageSupport.Delphi.Properties
{
    struct DelphiAccessValues
    {
        public const string READ = "propaccess.read";

        public const string WRITE = "propaccess.write";

        public const string READ_WRITE = "propaccess.readwrite";
    }
}
