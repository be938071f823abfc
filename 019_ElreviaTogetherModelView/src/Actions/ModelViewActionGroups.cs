/*
 * Two string constants that name model view action groups as identifiers.
 */
namespace Elrevia.Together.ModelView.Actions
{
	internal struct ModelViewActionGroups
	{
		public const string RELOAD_PROJECT = "reload_project_group";
		public const string SHOW_ELEMENT_ON_DIAGRAM_GROUP = "show_element_on_diagram_group";
	}
}
