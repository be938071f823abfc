/*
 * Lets the user pick generalization targets for a component in a chooser dialog. The constructor
 * works out the allowed destinations once, from the element's $language, and the two overrides
 * give the base editor a wider set of classes to show and a narrower set that can actually be
 * chosen.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramComponent.Properties
{
	using Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors;
	using Elrevia.Together.OpenAPI3.Model.Elements;
	using Elrevia.Together.OpenAPI3.Model.Utils;
	using Elrevia.Together.InternalAPI.Util;

	/// <summary>This class provides an editor capable of setting extends relationship for components.</summary>
	internal class ComponentAncestorEditor : ChooseLinkDestinationsEditor
	{
		private const string DIALOG_TITLE_KEY = "property.editor.component.title";
        /// <summary>
        /// Field initializers run before the base constructor, so both sets already exist, though
        /// still empty, while it executes.
        /// </summary>
        private Hashset VisibleElementsRegClasses = new Hashset();
        private Hashset SelectableElementsRegClasses = new Hashset();

		/// <summary>Constructors the editor.</summary>
		/// <param name="element">The component whose possible descendants have to be displayed.</param>
		public ComponentAncestorEditor(Element element)
       :base("$property.component20.extends_editor", element, DIALOG_TITLE_KEY, 15038, "Generalization20")
		{
       
			string[] linkDestinations = ChooseLinkDestinationsEditor.getLinkDestinations("Component20", "Generalization20", ModelSearchHelper.GetEntity(element).getPropertyValue("$language"));
			this.SelectableElementsRegClasses.AddRange(linkDestinations);
			
			this.VisibleElementsRegClasses.AddRange(linkDestinations);
			// These containers are added only to the visible set, so projects, packages and
			// diagram categories are shown without becoming valid generalization targets.
			this.VisibleElementsRegClasses.AddRange(new string[] 
			{
				"Project", 
				"rc:design:Namespace20", 
				"Category_Diagram",
			});
    	
		}
		
        protected override Hashset getVisibleRegClasses()
        {
            return this.VisibleElementsRegClasses;
        }

        protected override Hashset getSelectableRegClasses()
        {
            return this.SelectableElementsRegClasses;
        }
	}
}
