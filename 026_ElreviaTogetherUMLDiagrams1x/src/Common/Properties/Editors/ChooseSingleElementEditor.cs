/*
 * Base for inspector property editors that open a dialog to pick one model element and store its
 * qualified name. Subclasses supply two sets of names: getVisibleRegClasses limits what the tree
 * shows through IsElementVisible, and getSelectableRegClasses limits what may be picked through
 * CanSelectElement. Both checks are wrapped in ValidateElement delegates when the chooser is
 * built. The tree starts from getRoots, which collects the design projects that share the edited
 * element's profile. The title text is loaded from resources on first use and then cached.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Elrevia.Together.InternalAPI.UI.Choosers;
using Elrevia.Together.InternalAPI.UI.Trees;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.UMLDiagrams1x.Common;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors
{

	public abstract class ChooseSingleElementEditor : PropertyEditor, IExternalPropertyEditor
	{
		public ChooseSingleElementEditor(string editorId, Element element, string titleKey, int helpKeyword)
			: base(editorId, PropertyEditorType.PROPERTY_EDITOR_EXTERNAL)
		{
			// The given element is resolved to its Entity once here, and every later check and
			// root search works from that entity.
			myEntity = ModelSearchHelper.GetEntity(element);
			myTitleKey = titleKey;
			myHelpKeyword = helpKeyword;
		}

		/// <summary>
		/// IsModalEditorActive stays true while the dialog is open and is reset in finally even if
		/// showing the dialog throws. The value changes only on OK with a non-null selection.
		/// </summary>
		public virtual string EditValue(string sValue)
		{
			string result = sValue;

			ElementChooser chooser = CreateElementChooser();
			this.IsModalEditorActive = true;
			try
			{
				if (chooser.ShowDialog() == DialogResult.OK)
				{
					Element element = chooser.SelectedElement;
					if (element != null)
					{
						result = ModelSearchHelper.GetEntity(element).getPropertyValue("$qualified_name");
					}
				}

				chooser.Dispose();
			

			}
			finally
			{
				this.IsModalEditorActive = false;
			}
			return result;
		}

		/// <summary>
		/// Hook for subclasses to report the element the property currently holds; this base
		/// reports none.
		/// </summary>
		protected virtual Entity GetSelectedEntity(string sValue)
		{
			return null;
		}

		#region subclasses

		/// <summary>
		/// Tree model whose roots are added by unique ID and whose visibility is decided by the
		/// given validator.
		/// </summary>
		protected class TreeModel : ElementTreeModel
		{
			public TreeModel(ICollection roots, ValidateElement visibilityValidator): base()
			{
				myVisibilityValidator = visibilityValidator;
				foreach (Element root in roots)
				{
					AddRoot(root.getUniqueName().getID());
				}
			}

			public override bool IsElementVisible(Element element)
			{
				return myVisibilityValidator(element);
			}

			private ValidateElement myVisibilityValidator;
		}
	

		protected class Chooser: ElementChooser
		{
			internal Chooser(ValidateElement selectionValidator, Element element, string title, int help, ElementTreeView view): base(view)
			{
				mySelectionValidator = selectionValidator;

				this.Text = title;
				this.HelpKeyword = help;
			}

			/// <summary>
			/// A null element is never selectable; any other element is judged by the delegate
			/// supplied by the editor.
			/// </summary>
			override protected bool CanSelectElement(Element element)
			{
				bool result = false;
				if (element != null)
				{
					result = mySelectionValidator(element);
				}
				return result;
			}

			private ValidateElement mySelectionValidator;
		}
		#endregion

		#region TO-Overrides of Common Code

		private ElementChooser CreateElementChooser()
		{
			TreeModel model = new TreeModel(getRoots(), new ValidateElement(IsElementVisible));
			ElementTreeView view = new ElementTreeView(model);
			return new Chooser(new ValidateElement(CanSelectElement), EditedElement, this.Title, this.HelpKeyword, view);
		}

		/// <summary>
		/// Keeps only top-level entities of metaclass Project that are design projects and whose
		/// profile equals the profile of the edited element's own project. The Hashset holds each
		/// project once.
		/// </summary>
		protected virtual ICollection getRoots()
		{
			Hashset result = new Hashset();
			Entity root = ModelSearchHelper.FindParentByMetaclass(EditedElement, new string[] { "Project" });
			string profileName = ProjectUtils.GetProfile((Element)root);
			EntityEnumeration projects = ModelAccess.getInstance().childEntities();
			while (projects.hasMoreElements())
			{
				Entity project = projects.next();
				if (project.getUniqueName().getMetaclass()=="Project"
					&& ProjectUtils.IsDesignProject(project)
					&&profileName.Equals(ProjectUtils.GetProfile((Element)project)))
				{
					result.Add(project);
				}
			}
			return result;
		}

		/// <summary>
		/// A null set means no restriction. Otherwise a match on the registration class, the meta
		/// category or the meta type is enough, so one set may mix all three kinds of names.
		/// </summary>
		protected virtual bool CanSelectElement(Element element)
		{
			Hashset selectableRegClasses = getSelectableRegClasses();
			if (selectableRegClasses != null)
			{
				MetaInfo info = element.getMetaInfo();
				return selectableRegClasses.Contains(info.TheRegistrationClass)
					|| selectableRegClasses.Contains(info.TheMetaCategory)
					|| selectableRegClasses.Contains(info.TheMetaType);
			}
			return true;
		}

		/// <summary>
		/// Applies the same matching rule as CanSelectElement, but to what the tree displays rather
		/// than to what may be picked.
		/// </summary>
		protected virtual bool IsElementVisible(Element element)
		{
			Hashset visibleRegClasses = getVisibleRegClasses();
			if (visibleRegClasses != null)
			{
				MetaInfo info = element.getMetaInfo();
				return visibleRegClasses.Contains(info.TheRegistrationClass)
					|| visibleRegClasses.Contains(info.TheMetaCategory)
					|| visibleRegClasses.Contains(info.TheMetaType);
			}
			return true;
		}

		protected abstract Hashset getVisibleRegClasses();
		protected abstract Hashset getSelectableRegClasses();

		protected virtual ValidateElement ReferencedProjectValidator
		{
			get { return null; }
		}
		#endregion

		protected Entity EditedElement
		{
			get { return myEntity; }
		}

		/// <summary>
		/// The key is first looked up in the caller's resources. If that lookup returns the
		/// provider's ErrorString, the assembly of the concrete editor type is tried instead. The
		/// result is cached after the first read.
		/// </summary>
		protected string Title
		{
			get {
				if (myTitle == null)
				{
					myTitle = ResManager.CallerResourceProvider().GetString(myTitleKey);
					if (myTitle == ResManager.CallerResourceProvider().ErrorString)
					{
						myTitle = ResManager.AssemblyResourceProvider(this.GetType().Assembly).GetString(myTitleKey);
					}
				}
				return myTitle;
			}
		}

		protected int HelpKeyword
		{
			get { return myHelpKeyword; }
			set { myHelpKeyword = value; }
		}

		private string myTitle;
		private string myTitleKey;
		private int myHelpKeyword;
		private Entity myEntity;
	}
}
