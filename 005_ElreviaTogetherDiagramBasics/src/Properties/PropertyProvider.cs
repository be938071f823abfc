/*
 * Registers, at construction, the property editors and categories this module offers with its base
 * extension provider. Four editors are added: color, boolean, null-or-not boolean and text area.
 * Nine categories are added, each with a "$property.category.*" id plus name and description
 * resource keys, and no property factories are added.
 */
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.Diagram.Basics.Properties
{
	public class PropertyProvider : PropertyExtensionProvider
	{
		public PropertyProvider(string group)
			: base(group)
		{
			// Runs after the base constructor has taken the group, adding editors, then
			// categories, then factories.
			AddEditors();
			AddCategories();
			AddPropertyFactories();

		}

		#region ConfigurablePropertyProvider
		private void AddEditors()
		{
			AddPropertyEditor(new ColorEditor());
			AddPropertyEditor(new BooleanEditor());
			AddPropertyEditor(new BooleanNullOrNotEditor());
			AddPropertyEditor(new TextAreaEditor());
		}

		private void AddCategories()
		{
			// One provider is fetched once and shared by all nine categories, so every name and
			// description key is looked up in the same resources.
			IResProvider resProvider = ResourcesAccess.ResManager.CallerResourceProvider();
			AddCategory(new Category("$property.category.general", "category.general.name", "category.general.description", resProvider));
			AddCategory(new Category("$property.category.design", "category.design.name", "category.design.description", resProvider));
			AddCategory(new Category("$property.category.comments", "category.comments.name", "category.comments.description", resProvider));
			AddCategory(new Category("$property.category.description", "category.description.name", "category.description.description", resProvider));
			AddCategory(new Category("$property.category.client", "category.client.name", "category.client.description", resProvider));
			AddCategory(new Category("$property.category.supplier", "category.supplier.name", "category.supplier.description", resProvider));
			AddCategory(new Category("$property.category.link", "category.link.name", "category.link.description", resProvider));
			AddCategory(new Category("$property.category.custom", "category.custom.name", "category.custom.description", resProvider));
			AddCategory(new Category("$property.category.constraints", "category.constraints.name", "category.constraints.description", resProvider));		}

		/// <summary>
		/// Adds nothing, so this provider contributes only editors and categories.
		/// </summary>
		private void AddPropertyFactories()
		{
		}
		#endregion ConfigurablePropertyProvider
	}
}
