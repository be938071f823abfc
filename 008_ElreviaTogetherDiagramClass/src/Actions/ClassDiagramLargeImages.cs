/*
 * Names the large images for seven create actions; each value is also registered under the
 * TransparentLarge kind in ResourcesExtensionProvider.
 */
namespace Elrevia.Together.DiagramClass.Actions
{
	public struct ClassDiagramLargeImages
	{
		public const string CREATE_PACKAGE = "package32";
		public const string CREATE_CLASS = "class32";
		public const string CREATE_INTERFACE = "interface32";
		public const string CREATE_OPERATION = "operation32";
		public const string CREATE_ATTRIBUTE = "attribute32";
		public const string CREATE_PROPERTY = "property32";
		public const string CREATE_CLASS_DIAGRAM = "class_diagram32";
	}
}
