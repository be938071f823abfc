/*
 * Names the in properties a statement can read: parent, shape type, name, client, supplier and
 * pattern id.
 */
namespace Elrevia.Together.DesignPatterns.InternalAPI.Templet
{
    internal static class TempletInPropertyName
    {
		internal const string PARENT = "parent";
        internal const string SHAPETYPE= "shapetype";
        internal const string NAME = "name";
        internal const string CLIENT = "client";
        internal const string SUPPLIER = "supplier";
        internal const string UPID = "upid";
    }
}
