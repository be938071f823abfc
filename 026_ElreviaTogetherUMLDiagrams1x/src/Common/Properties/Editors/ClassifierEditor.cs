/*
 * Single-element editor for choosing a type. The tree shows projects, namespaces, classes,
 * interfaces, association classes and category diagrams, but only classes, interfaces and
 * association classes can be picked.
 */
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors
{
	public class ClassifierEditor : ChooseSingleElementEditor
	{
	    private const string DIALOG_TITLE = "property.editor.type.title";

		/// <summary>
		/// Both sets are static and filled once, when the type is first used, so every instance
		/// shares the same sets.
		/// </summary>
		static ClassifierEditor()
		{
			VisibleElementsRegClasses = new Hashset();
			SelectableElementsRegClasses = new Hashset();
			VisibleElementsRegClasses.AddRange(
				new string[] {
					// Project Profile
					"mt:Project", 
					// OO Profile
					"mt:design:Namespace", 
					"mt:design:Class", 
					"mt:design:Interface", 
					"mt:design:AssociationClass",
					"Category_Diagram"});

			// Now we will select only classes and interfaces, the ones that have properties (being this
			// both attributes and methods with arguments)
			SelectableElementsRegClasses.AddRange(
				new string[] {
					"mt:design:Class", 
					"mt:design:Interface", 
					"mt:design:AssociationClass"
								 });
		}

		public ClassifierEditor(string id, Element element, string titleKey, int helpKeyword)
			: base(id, element, titleKey, helpKeyword)
		{}

		/// <summary>
		/// Uses a fixed editor id, the DIALOG_TITLE resource key and help keyword 15038.
		/// </summary>
		public ClassifierEditor(Element element)
			: this("$property.common.type_editor",element,DIALOG_TITLE,15038)
		{}

		public ClassifierEditor(string id, string helpKeyword) 
			: this(id, null, null, 15038)
		{}

		/// <summary>
		/// Both overrides return non-null sets, so the base visibility and selection filters are
		/// always in effect for this editor.
		/// </summary>
		protected override Hashset getVisibleRegClasses()
		{
			return VisibleElementsRegClasses;
		}

		protected override Hashset getSelectableRegClasses()
		{
			return SelectableElementsRegClasses;
		}

		private static Hashset VisibleElementsRegClasses;
		private static Hashset SelectableElementsRegClasses;
	}
}
