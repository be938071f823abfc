/*
 * Holds the default diagram display name, read once from core resources, and the default file
 * name.
 */
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.OpenAPI3.Model.Elements
{
	public struct DiagramName
	{
		public static readonly string DEFAULT_DISPLAYABLE = ResourcesAccess.ResManager.CoreResourceProvider().GetString("DefaultDiagramDisplayName");

		public static readonly string DEFAULT_FILE = "default";
	}
}
