/*
 * Lets a user pick several model elements for one property and stores them as a comma-separated
 * list of qualified names. EditValue asks the GetSelectedElementsForChooser hook for the starting
 * selection and builds a MultiElementChooser whose selection test is the inherited
 * CanSelectElement. When the dialog ends with OK, ConvertToString turns the chosen elements into
 * text. In design projects the chooser gets a tree rooted at getRoots and filtered by
 * IsElementVisible; in other projects it uses its default view.
 */
using System.Windows.Forms;
using Elrevia.Together.InternalAPI.UI.Choosers;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.InternalAPI.UI.Trees;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors
{
	public abstract class ChoosMultiElementEditor : ChooseSingleElementEditor
	{
		public ChoosMultiElementEditor(string editorId, Element element, string title, int helpKeyword)
			: base(editorId,element, title, helpKeyword)
		{}

		/// <summary>
		/// The incoming value comes back unchanged unless the dialog closes with OK. sValue is only
		/// handed to GetSelectedElementsForChooser to seed the selection.
		/// </summary>
		public override string EditValue(string sValue)
		{
			string result = sValue;

			MultiElementChooser chooser = CreateElementChooser(GetSelectedElementsForChooser(sValue));

			if (DialogResult.OK == chooser.ShowDialog())
			{
				result = ConvertToString(chooser.SelectedElements);
			}

			chooser.Dispose();
			return result;
		}

		/// <summary>
		/// The project is found by walking up from the edited element to its Project parent. Only a
		/// design project gets a custom tree view; otherwise the constructor without a view is
		/// used.
		/// </summary>
		private MultiElementChooser CreateElementChooser(IElementCollection selectedEntities)
		{
			MultiElementChooser result;
			Entity project = ModelSearchHelper.FindParentByMetaclass(this.EditedElement, new string[] { "Project" });

			if (ProjectUtils.IsDesignProject(project))
			{
				ElementTreeView view = new ElementTreeView(new TreeModel(getRoots(), new ValidateElement(IsElementVisible)));
				result = new MultiElementChooser(new ValidateElement(CanSelectElement), this.Title, selectedEntities, this.HelpKeyword, EditedElement, view);
			}
			else
			{
				result = new MultiElementChooser(new ValidateElement(CanSelectElement), this.Title, selectedEntities, this.HelpKeyword, EditedElement);
			}
			return result;
		}

		/// <summary>
		/// By default the chooser starts with nothing selected; subclasses override this to
		/// preselect the values the property already holds.
		/// </summary>
		protected virtual IElementCollection GetSelectedElementsForChooser(string val)
		{
			return ElementCollection.EMPTY_COLLECTION;

		}

		/// <summary>
		/// Elements that ModelSearchHelper cannot resolve to an entity are skipped. Each name gets
		/// a trailing comma and the last comma is cut off, so A.B and then C yield "A.B,C", and an
		/// empty selection yields an empty string.
		/// </summary>
		protected string ConvertToString(ElementEnumeration selected)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			while (selected.hasMoreElements())
			{
				Entity element = ModelSearchHelper.GetEntity(selected.next());

				if (element != null)
				{
					sb.Append(element.getPropertyValue("$qualified_name"));
					sb.Append(",");
				}
			}

			if (sb.Length > 0)
				sb.Remove(sb.Length-1,1);

			return sb.ToString();
		}

		protected class MultiElementChooser: AdvancedElementChooser
		{
			public MultiElementChooser(ValidateElement selectionValidator, string title, IElementCollection selected, int help, Element element)
				: base(title, selected, help, element)
			{
				mySelectionValidator = selectionValidator;
			}

			public MultiElementChooser(ValidateElement selectionValidator, string title, IElementCollection selected, int help, Element element, ElementTreeView view)
				: base(title, selected, help, element, view)
			{
				mySelectionValidator = selectionValidator;
			}

			protected override IAdvancedListBoxItem CreateListBoxItem(Element element)
			{
				return new ListItem(ModelSearchHelper.GetEntity(element));
			}

			/// <summary>
			/// An element can be added only when both the base chooser rule and the editor's
			/// validator accept it.
			/// </summary>
			protected override bool CanAddToSelected(Element element)
			{
				return base.CanAddToSelected(element)
					&& mySelectionValidator(element);
			}

			protected class ListItem: AdvancedElementChooser.ElementListItem
			{
				public ListItem(Element element): base(element)
				{
				}

				/// <summary>
				/// Each list entry is labelled with the entity's qualified name.
				/// </summary>
				public override string Text
				{
					get
					{
						return ModelElementAsEntity.getPropertyValue("$qualified_name");
					}
				}
			}
			private ValidateElement mySelectionValidator;
		}
	}

}
