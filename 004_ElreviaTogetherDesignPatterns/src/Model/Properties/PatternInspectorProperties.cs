/*
 * Inspector property keys for a pattern's name, link name, supplier role, participants and
 * stereotype, each starting with "$pattern.".
 */
namespace Elrevia.Together.DesignPatterns.Model.Properties
{
    internal struct PatternInspectorProperties
    {
        public const string NAME = "$pattern.name";
        public const string LINK_NAME = "$pattern.link.name";
        public const string SUPPLIER_ROLE = "$pattern.link.supplier.role";
        public const string PARTICIPANTS = "$pattern.participants";
        public const string STEREOTYPE = "$pattern.sterotype";
    }
}
