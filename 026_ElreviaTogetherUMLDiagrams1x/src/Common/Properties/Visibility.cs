/*
 * Lists five internal visibility values under 'visibility.': public, protected, package, private
 * and undefined. These are distinct from the '$property' keys named VISIBILITY.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.Properties
{
	internal struct Visibility
	{
		public const string PUBLIC = "visibility.public";
		public const string PROTECTED = "visibility.protected";
		public const string PACKAGE = "visibility.package";
		public const string PRIVATE = "visibility.private";
		public const string UNDEFINED = "visibility.undefined";
	}
}
