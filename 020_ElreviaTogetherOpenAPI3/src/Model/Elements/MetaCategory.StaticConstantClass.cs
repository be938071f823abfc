/*
 * Meta category name constants. IsMetaCategory accepts only the node, link, diagram and project
 * values, so UNKNOWN or null gives false.
 */
namespace Elrevia.Together.OpenAPI3.Model.Elements
{
	public struct MetaCategory
	{
		public const string NODE = "Category_Node";

		public const string LINK = "Category_Link";

		public const string DIAGRAM = "Category_Diagram";

		public const string PROJECT = "Category_Project";

		public const string UNKNOWN = "Unknown";

		public static bool IsMetaCategory(string val)
		{
			if (NODE != val && LINK != val && DIAGRAM != val)
			{
				return PROJECT == val;
			}
			return true;
		}
	}
}
