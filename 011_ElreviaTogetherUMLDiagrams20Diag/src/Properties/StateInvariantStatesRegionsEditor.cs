/*
 * Lets a state invariant's states and regions be edited as a multi-selection. EditValue parses the
 * current property string into elements and preselects them in a StatesRegionsChooser rooted at
 * the project. On OK it serialises the new selection back into a string through
 * StateInvariantStatesRegionsHelper. The chooser accepts only State20 and Region20 elements and
 * lists each by its qualified name, so states with equal names can be told apart.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.InternalAPI.UI.Choosers;
using Elrevia.Together.OpenAPI3.ModelView;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Config;
using System.Windows.Forms;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Properties
{
    //editor for the states and regions of a state invariant
    internal class StateInvariantStatesRegionsEditor : PropertyEditor, IExternalPropertyEditor
    {
        /// <summary>
        /// Resource key of the dialog title, looked up once in the constructor.
        /// </summary>
        private const string DIALOG_TITLE = "StateInvariantStatesRegionsChooser.Title";
        private readonly Entity stateInvariant;
        private readonly String myLocalizedTitle;

        internal StateInvariantStatesRegionsEditor(Entity entity) : base("$interaction20.editor.stateInvariant.statesRegions", PropertyEditorType.PET_EXTERNAL)
        {
            stateInvariant = entity;
            myLocalizedTitle = ResourcesAccess.ResManager.CallerResourceProvider().GetString(DIALOG_TITLE);
        }
        public string EditValue(string val)
        {
            // Defaults to the incoming string, so a cancelled dialog leaves the property
            // unchanged.
            string returnValue = val;

            // The current string becomes the element list that the chooser shows as already
            // selected.
            IList curList = StateInvariantStatesRegionsHelper.ParseStatesRegions(stateInvariant, val, true);
            IElementCollection curCol = new ElementCollection(ArrayList.Adapter(curList));

            // The chooser browses the whole enclosing Project, not a sub-tree.
            Entity project = ModelSearchHelper.FindParentByMetaclass(this.stateInvariant, "Project");

            StatesRegionsChooser chooser = new StatesRegionsChooser(project, curCol, myLocalizedTitle, 15039);
            // The flag is reset in finally even if the dialog or the serialisation throws.
            IsModalEditorActive = true;
            try
            {
                if (chooser.ShowDialog() == DialogResult.OK)
                {
                    ElementEnumeration en = chooser.SelectedElements;

                    
                    // Sized to the selection count; the enumeration is drained in order into a
                    // list for the helper.
                    IList newList = new ArrayList(en.getCount());
                    while (en.hasMoreElements())
                    {
                        newList.Add(en.next());
                    }

                    // An OK with no selection still goes through the helper with an empty list
                    // instead of keeping val.
                    returnValue = StateInvariantStatesRegionsHelper.GetStatesRegionsPropertyString(newList);
                }
            }
            finally
            {
                IsModalEditorActive = false;
            }
            return returnValue;
        }

        // filters Region20 and State20, every state or region can be used in a state invariant
        private class StatesRegionsChooser : AdvancedElementChooser
        {
            internal StatesRegionsChooser(Entity project, IElementCollection selectedElements, string title, int helpKeyword)
                : base(title, selectedElements, helpKeyword, project)
            {
            }

            protected override bool CanAddToSelected(Elrevia.Together.OpenAPI3.Model.Elements.Element element)
            {
                bool retVal = false;
                if (element != null)
                {
                    // Checks the unique name's metaclass, not the registration class that
                    // SDElementChooser uses.
                    string elementClass = element.getUniqueName().getMetaclass();
                    if ("Region20".Equals(elementClass) || "State20".Equals(elementClass))
                        retVal = true;
                }
                return retVal;
            }

            protected override IAdvancedListBoxItem CreateListBoxItem(Elrevia.Together.OpenAPI3.Model.Elements.Element element)
            {
                // Every row in the list box uses the qualified-name item below.
                return new SRChooserListBoxItem(element);
            }

            // adaption of ElementListItem, which displays qualified name as well
            private class SRChooserListBoxItem : ElementListItem
            {
                internal SRChooserListBoxItem(Elrevia.Together.OpenAPI3.Model.Elements.Element element)
                    : base(element)
                {
                }

                public override string Text
                {
                    get
                    {
                        // Casts the entity to PropertyMap to read its $qualified_name value as the
                        // row text.
                        return ((Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap)this.ModelElementAsEntity).getPropertyValue("$qualified_name");
                    }
                }
            }
        }
    }
}
