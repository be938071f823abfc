/*
 * Lets the user edit a comma-separated list of type names, such as an implements or extends list,
 * through a modal chooser dialog. EditValue turns the current string into model elements with
 * GetElements and hands them to the chooser from CreateInterfaceChooser as the initial selection.
 * On OK it turns the chosen elements back into a string with ConvertToString. The nested
 * InterfacesChooser limits what can be picked by asking the edited element whether the named
 * property may take each candidate's fully qualified name. ClassImplementsEditor and
 * InterfaceExtendsEditor only pass the editor id, title resource key, help keyword and property
 * name.
 */
using System;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Inspector;
using System.Text;
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.InternalAPI.UI.Choosers;
using System.Collections;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.ModelPerformers.Basics;

namespace Elrevia.Together.DiagramClass.Properties
{
    public abstract class AbstractImplementsEditor : PropertyEditor, IExternalPropertyEditor
    {
        /// <summary>
        /// Resource key rather than display text; GetTitle looks it up each time a title is needed.
        /// </summary>
        private string myTitleKey;
        private int myHelpKeyword;
        /// <summary>
        /// The element whose property is edited: the context for resolving names, the entity the
        /// chooser refuses to offer, and the target of canSetPropertyValue.
        /// </summary>
        private Element myElement;
        /// <summary>
        /// Property name passed to canSetPropertyValue for each candidate, for example
        /// "$ImplementsText".
        /// </summary>
        private string myPropertyName;

        public AbstractImplementsEditor(string editorId, Element element, string sTitleKey, int helpKeyWord, string propertyName) : base(editorId, PropertyEditorType.Modal)
        {
            myTitleKey = sTitleKey;
            myHelpKeyword = helpKeyWord;
            myElement = element;
            myPropertyName = propertyName;
        }

        /// <summary>
        /// Returns the new list string, or sValue unchanged unless the dialog closes with OK.
        /// cancel starts true and is cleared only on OK, so callers can tell a cancelled edit from
        /// one that produced the same text.
        /// </summary>
        protected virtual string EditValue(string sValue, out bool cancel)
        {
            string result = sValue;
            cancel = true;
            // A null value is treated as empty, which gives the chooser an empty initial
            // selection.
            string stringValue = sValue != null ? sValue : "";
            InterfacesChooser chooseInterface = CreateInterfaceChooser(this, GetTitle(), GetElements(stringValue, myElement), myHelpKeyword, myPropertyName, myElement);
            // The flag is raised before the dialog opens and lowered in finally, so it is reset
            // even if showing the dialog throws.
            IsModalEditorActive = true;
            try
            {
                if (DialogResult.OK == chooseInterface.ShowDialog())
                {
                    cancel = false;
                    // The dialog's selection replaces the whole list; it is not merged with the
                    // old value.
                    result = ConvertToString(chooseInterface.SelectedElements);
                }

                chooseInterface.Dispose();
            }
            finally
            {
                IsModalEditorActive = false;
            }

            return result;
        }

        /// <summary>
        /// The dialog depends on whether it is a class or an interface.
        /// </summary>
        public virtual string EditValue(string sValue)
        {
            bool cancel;
            return EditValue(sValue, out cancel);
        }

        /// <summary>
        /// Subclasses must return a new instance of an interface chooser here.
        /// </summary>
        /// <returns>An instance of an interface chooser</returns>
        protected virtual InterfacesChooser CreateInterfaceChooser(AbstractImplementsEditor abstractImplementsEditor, string title, IElementCollection enumeration, int myHelpKeyword, string myPropertyName, Element myElement)
        {
            // A new chooser is made for every edit, and EditValue disposes it after the dialog
            // closes.
            return new InterfacesChooser(this, GetTitle(), enumeration, myHelpKeyword, myPropertyName, myElement);
        }

        /// <summary>
        /// Returns the title of the editor
        /// </summary>
        protected string GetTitle()
        {
            return ResourcesAccess.ResManager.CoreResourceProvider().GetString(myTitleKey);
        }

        /// <summary>
        /// Returns the elements currently in the editor
        /// </summary>
        /// <param name="sVal">The string value in the editor</param>
        protected virtual IElementCollection GetElements(string sVal, Element element)
        {
            ArrayList list = new ArrayList();
            // Null, empty or whitespace-only input gives an empty collection without any model
            // lookup.
            if (sVal != null && sVal.Trim().Length > 0)
            {
                foreach (string s in UniqueNameUtil.splitExtendsList(sVal))
                {
                    string generics;
                    // Lookup uses the nonspecialized name; the generics output is not used here.
                    string fqName = UniqueNameUtil.getNonspecializedQualifiedName(s, out generics);
                    Element interf = SciHelper.FindClassByFQName(fqName, element);
                    // Names that do not resolve are dropped, so they are not part of the chooser's
                    // initial selection.
                    if (interf != null)
                    {
                        list.Add(interf);
                    }
                }

            }

            return new ElementCollection(list);
        }

        /// <summary>
        /// Joins the elements' fully qualified names with commas and no spaces. For elements A and
        /// B the loop builds "A,B," and the trailing comma is removed, giving "A,B"; a null or
        /// empty enumeration gives "".
        /// </summary>
        protected string ConvertToString(ElementEnumeration elements)
        {
            StringBuilder result = new StringBuilder();
            if (elements != null)
            {
                while (elements.hasMoreElements())
                {
                    var ee = elements.next();
                    result.Append(SciHelper.GetElementFQN(ee));

                    result.Append(',');
                }
                if (result.Length > 0)
                    result.Remove(result.Length - 1, 1);
            }

            return result.ToString();
        }

        /// <summary>
        /// Return the element
        /// </summary>
        protected Element ModelElement
        {
            get { return myElement; }
        }

        /// <summary>
        /// The interface chooser for the Implements editor
        /// </summary>
        protected class InterfacesChooser : AdvancedElementChooser
        {
            AbstractImplementsEditor myEditor;
            private string myPropertyName;

            public InterfacesChooser(AbstractImplementsEditor editor, string title, IElementCollection selected, int help, string propertyName, Element element) : base(title, selected, help, element)
            {
                myEditor = editor;
                myPropertyName = propertyName;
            }

            protected override IAdvancedListBoxItem CreateListBoxItem(Element element)
            {
                return new InterfaceListItem(ModelSearchHelper.GetEntity(element));
            }

            /// <summary>
            /// A candidate is accepted only when all of these hold: it is not the edited element's
            /// own entity, and the base chooser accepts it. Its meta type must be interface, class
            /// or struct. The edited element must report that the property may be set to the
            /// candidate's fully qualified name. Any other meta type, including null, is rejected.
            /// </summary>
            protected override bool CanAddToSelected(Element element)
            {
                bool retVal = false;
                Entity entity = ModelSearchHelper.GetEntity(element);
                if (entity != ModelSearchHelper.GetEntity(myEditor.myElement))
                {
                    if (base.CanAddToSelected(element))
                    {
                        MetaInfo metaInfo = ModelAccess.getInstance().getMetaInfo(entity);
                        if (metaInfo.TheMetaType != null)
                        {
                            switch (metaInfo.TheMetaType)
                            {
                                case "mt:Interface":
                                case "mt:Class":
                                case "mt:Struct":
                                    String sVal = SciHelper.GetElementFQN(element);
                                    try
                                    {
                                        // The edited element is used as a PropertyMap; a
                                        // VetoException counts as rejection and leaves retVal
                                        // false.
                                        retVal = ((PropertyMap)myEditor.myElement).canSetPropertyValue(
                                                myPropertyName,
                                                sVal);
                                    }
                                    catch (VetoException)
                                    {
                                    }

                                    break;
                            }
                        }
                    }
                }

                return retVal;
            }

            /// <summary>
            /// The list item represents a selected interface.
            /// </summary>
            protected class InterfaceListItem : ElementListItem
            {
                public InterfaceListItem(Element element) : base(element)
                {
                }

                public override string Text
                {
                    get
                    {
                        // The list text is the presentable qualified name of the SCI element found
                        // for this entity.
                        var sciElement = SciHelper.FindSciElement((Element)ModelElementAsEntity);
                        return SciUtils.Generics.getPresentableQualifiedName(sciElement);
                    }
                }
            }
        }
    }
}
