/*
 * Lets the user add, edit and delete, in one dialog, the constraints attached to a model element.
 * Apply resolves each "@mod__constraintReferencedElement" property of the subject to a constraint
 * entity and loads it into a ConstraintPropertyHolder. In that holder each constraint is one
 * ConstraintData, shown as a category with a name item and a body item. The dialog edits the
 * holder. On OK it compares the initial holder with the final one to derive the deleted, added and
 * changed constraints. Apply writes these back in that order. A veto on one constraint skips that
 * constraint only.
 */
using System;
using System.Collections;

using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.InternalAPI.UI.Properties;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using UIForms = System.Windows.Forms;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Actions
{
    public class EditConstraintsAction : BaseDiagramAction
    {
        public EditConstraintsAction(AbstractAction.ActionInitializer initializer)
            : base(initializer) { }

        /// <summary>
        /// The read-only library check runs before the base check, so such elements are refused
        /// whatever the base would answer.
        /// </summary>
        public override bool IsApplicable(IActionContext context)
        {
            Entity entity = ModelSearchHelper.GetEntity(context.Subject);

            //class is from library and is readonly then constraint editing is not allowed 
            if (IsLibraryElement(context, entity) && bool.TrueString.Equals(entity.getPropertyValue("$ReadOnly")))
            {
                return false;
            }
            return base.IsApplicable(context);
        }

        public override bool Apply(IActionContext objContext)
        {
            Entity e = GetEntity(objContext.Subject);
            ConstraintPropertyHolder propertyHolder = new ConstraintPropertyHolder();

            // Each matching property holds an identifier that findElement resolves. A value that
            // no longer resolves is cleared by setting null. If that set is vetoed, the property
            // stays and is skipped.
            PropertyEnumeration props = e.properties("@mod__constraintReferencedElement");
            while (props.hasMoreElements())
            {
                Property prop = props.next();
                String name = prop.getName();
                String val = prop.getValue();
                Entity constraintEntity = ModelAccess.getInstance().findElement(val) as Entity;
                if (constraintEntity == null)
                {
                    //Here we correct this situation by removing property.
                    try
                    {
                        prop.setValue(null);
                    }
                    catch (VetoException vetoException)
                    {
                    }
                }
                else
                {
                    // Only constraints that resolve become groups in the dialog.
                    propertyHolder.AddConstraintProperties(constraintEntity);
                }

            }

            // Nothing is written to the model unless the dialog closes with OK.
            EditConstraintsDialog dlg = new EditConstraintsDialog(propertyHolder, e);
            if (dlg.ShowDialog(IdeService.Instance.MainIDEWindow) == UIForms.DialogResult.OK)
            {
                foreach (ConstraintPropertyHolder.ConstraintData cd in dlg.DeletedConstraints)
                {
                    Entity constraintLink = null;
                    int linksCount = 0;
                    // Counts the ConstraintLink children of the constraint and remembers the one
                    // whose destination is the subject entity. The loop stops early once both
                    // are known.
                    EntityEnumeration links = ((Container)cd.ConstraintEntity).childEntities();
                    while (links.hasMoreElements())
                    {

                        Entity link = links.next();
                        if (link.getUniqueName().getMetaclass() == "ConstraintLink")
                        {
                            linksCount++;
                            if (((Link)link).Destination != null && ((Link)link).Destination == e)
                            {
                                constraintLink = link;
                            }

                            if (linksCount > 1 && constraintLink != null)
                            {
                                break;
                            }
                        }
                    }

                    try
                    {
                        // A constraint with more than one ConstraintLink is shared, so only its
                        // link to this element is removed and the other elements keep it. Example:
                        // links to A and B, edited from A, deletes only A's link. With one link or
                        // none, the whole constraint is deleted. With several links but none to
                        // this element, nothing is deleted.
                        if (linksCount > 1)
                        {
                            if (constraintLink != null)
                            {
                                constraintLink.delete();
                            }
                        }
                        else
                        {
                            cd.ConstraintEntity.delete();
                        }

                    }
                    catch (VetoException vetoException)
                    {
                    }
                }
                // New constraints are created in the element's parent package, not under the
                // element itself.
                Entity parentPackage = ModelSearchHelper.FindParentPackage(e);
                foreach (ConstraintPropertyHolder.ConstraintData cd in dlg.AddedConstraints)
                {
                    try
                    {
                        // If no child is created, this entry is skipped and none of its values are
                        // written.
                        Entity constraint = ((Container)parentPackage).createChildEntity("Constraint", null);
                        if (constraint == null)
                        {
                            continue;
                        }
                        // A ConstraintLink child of the new constraint, created from a template
                        // built from the constraint and the element, connects the two. The dialog
                        // values are written after the link exists.
                        Entity connectorTemplate = TemplateHelper.CreateTemplateForLink(constraint, e);
                        ((Container)constraint).createChildEntity("ConstraintLink", connectorTemplate);
                        constraint.setPropertyValue("$name", cd.Name.Value);
                        constraint.setPropertyValue("@language", cd.Language.Value);
                        constraint.setPropertyValue("$body", cd.Text.Value);

                        // A view is added only when a diagram is present. If the subject reference
                        // is marked "$imported", the constraint goes in as a shortcut into that
                        // reference's collection; otherwise it is added directly to the diagram.
                        if (objContext.Diagram != null)
                        {
                            Reference reference = objContext.Subject as Reference;
                            if (reference != null && bool.TrueString.Equals(reference.getPropertyValue("$imported")))
                            {
                                DMPerformerUtil.AddShortcut(reference.getReferenceCollection(), constraint);
                            }
                            else
                            {
                                objContext.Diagram.addReference(constraint, null);
                            }
                        }
                    }
                    catch(VetoException vetoException) { }
                }
                // Only the fields whose ElementPropertyData reports a change are written back.
                foreach (ConstraintPropertyHolder.ConstraintData cd in dlg.ChangedConstraints)
                {
                    try
                    {
                        Entity constr = cd.ConstraintEntity;
                        if (cd.Name.Changed)
                        {
                            constr.setPropertyValue("$name", cd.Name.Value);
                        }
                        if (cd.Language.Changed)
                        {
                            constr.setPropertyValue("@language", cd.Language.Value);
                        }
                        if (cd.Text.Changed)
                        {
                            constr.setPropertyValue("$body", cd.Text.Value);
                        }
                    }
                    catch (VetoException vetoException) { }
                }
            }
            // True is returned even when the dialog is cancelled or some writes were vetoed.
            return true;
        }

        #region InnerClasses
        //---------------------------------------------------------------------------------//

        private class ConstraintPropertyHolder : PropertyHolder
        {
            #region Internal data
            //---------------------------------------------------------------------------------//
            internal class ConstraintData
            {
                /// <summary>
                /// Holds one constraint's name, body and language under their model property keys,
                /// together with the constraint entity. The entity is null for a constraint added
                /// in the dialog. CollectResults uses that null to tell added constraints from
                /// existing ones.
                /// </summary>
                public ConstraintData(string name, string text, string language, Entity constraintEntity)
                {
                    myName = new ElementPropertyData("$name", name);
                    myText = new ElementPropertyData("$body", text);
                    myLanguage = new ElementPropertyData("@language", language);
                    myConstraintEntity = constraintEntity;
                }
                public ElementPropertyData Name
                {
                    get
                    {
                        return myName;
                    }
                }
                public ElementPropertyData Text
                {
                    get
                    {
                        return myText;
                    }
                }
                public ElementPropertyData Language
                {
                    get
                    {
                        return myLanguage;
                    }
                }

                public Entity ConstraintEntity
                {
                    get
                    {
                        return myConstraintEntity;
                    }
                }

                /// <summary>
                /// True if any of the three fields was changed; CollectResults uses this to fill
                /// the changed set.
                /// </summary>
                internal bool Changed
                {
                    get
                    {
                        return Name.Changed || Text.Changed || Language.Changed;
                    }
                }

                private ElementPropertyData myName;
                private ElementPropertyData myText;
                private ElementPropertyData myLanguage;
                private Entity myConstraintEntity;
            }

            //------------------------------------------------------------------------------//

            #endregion

            #region Inner classes
            //--------------------------------------------------------------------------------//
            internal abstract class ConstraintPropertyItem : PropertyItem
            {
                /// <summary>
                /// The name item and the text item of one constraint share the same ConstraintData,
                /// so an edit made through either item lands in one object.
                /// </summary>
                public ConstraintPropertyItem(ConstraintData constraintData)
                    : base(constraintData.ConstraintEntity)
                {
                    myConstraintData = constraintData;
                }
                #region Properties
                public ConstraintData ConstraintData
                {
                    get
                    {
                        return myConstraintData;
                    }
                }

                #endregion Properties

                #region Fields
                private ConstraintData myConstraintData;
                #endregion
            }
            private class NamePropertyItem : ConstraintPropertyItem
            {
                public NamePropertyItem(ConstraintData constraintData)
                    : base(constraintData)
                {
                    DisplayName = DISPLAY_NAME;
                }

                #region OverrRides
                /// <summary>
                /// Reads and writes only the ConstraintData value; the model is updated later, in
                /// Apply.
                /// </summary>
                protected override string GetValue()
                {
                    return ConstraintData.Name.Value;
                }

                protected override void SetValue(string val)
                {
                    ConstraintData.Name.Value = val;
                }

                #endregion

                /// <summary>
                /// Each item type loads its display name once, the first time the type is used.
                /// </summary>
                private static readonly string DISPLAY_NAME = ResourcesAccess.ResManager.CallerResourceProvider().GetString("constraint_name");
            }
            /* --------------------------------------------------------------*/
            private class TextPropertyItem : ConstraintPropertyItem
            {
                public TextPropertyItem(ConstraintData constraintData)
                    : base(constraintData)
                {
                    DisplayName = DISPLAY_NAME;
                }

                #region OverrRides
                protected override string GetValue()
                {
                    return ConstraintData.Text.Value;
                }

                protected override void SetValue(string val)
                {
                    ConstraintData.Text.Value = val;
                }

                #endregion
                private static readonly string DISPLAY_NAME = ResourcesAccess.ResManager.CallerResourceProvider().GetString("constraint_text");
            }
            /* --------------------------------------------------------------*/
            private class LanguagePropertyItem : ConstraintPropertyItem
            {
                public LanguagePropertyItem(ConstraintData constraintData)
                    : base(constraintData)
                {
                    DisplayName = DISPLAY_NAME;
                }

                #region OverrRides
                protected override string GetValue()
                {
                    return ConstraintData.Language.Value;
                }

                protected override void SetValue(string val)
                {
                    ConstraintData.Language.Value = val;
                }

                #endregion
                private static readonly string DISPLAY_NAME = ResourcesAccess.ResManager.CallerResourceProvider().GetString("constraint_language");
            }
            /* --------------------------------------
            constructor
            */
            public ConstraintPropertyHolder()
            { }

            /// <summary>
            /// Name, body and language are all read from the given entity.
            /// </summary>
            public void AddConstraintProperties(Entity constraint)
            {
                AddConstraintProperties(constraint, null, null, null);
            }

            /// <summary>
            /// A new constraint has a null entity, a generated name, a null body and the language
            /// "text".
            /// </summary>
            public void AddNewConstraintProperties()
            {
                AddConstraintProperties(null, null, null, null);
            }

            #endregion

            #region ProporertyHolder overrides
            /// <summary>
            /// Each existing property is passed to AddProperty on the new holder; no new items are
            /// created here.
            /// </summary>
            public override object Copy()
            {
                ConstraintPropertyHolder res = new ConstraintPropertyHolder();
                foreach (IProperty property in GetProperties())
                {
                    res.AddProperty(property);
                }
                return res;
            }

            /// <summary>
            /// Each constraint contributes two items, so duplicates are dropped and
            /// first-appearance order is kept. Example: four items from two constraints give two
            /// entries.
            /// </summary>
            public ConstraintData[] GetConstraintsData()
            {
                ArrayList al = new ArrayList();
                Hashset used = new Hashset();
                foreach (IProperty prop in GetProperties())
                {
                    ConstraintPropertyItem item = (ConstraintPropertyItem)prop;
                    if (!used.Contains(item.ConstraintData))
                    {
                        al.Add(item.ConstraintData);
                        used.Add(item.ConstraintData);
                    }
                }
                return (ConstraintData[])al.ToArray(typeof(ConstraintData));
            }
            #endregion
            #region private methods
            //------------------------------------
            private void AddConstraintProperties(Entity constraint, string name, string text, string language)
            {
                // Only null arguments are filled. Without an entity, the name is generated, the
                // body stays null and the language becomes "text".
                if (name == null)
                {
                    name = constraint == null ? GetDefaultPropertyName() : constraint.getPropertyValue("$name");
                }
                if (text == null)
                {
                    text = constraint == null ? null : constraint.getPropertyValue("$body");
                }
                if (language == null)
                {
                    language = constraint == null ? "text" : constraint.getPropertyValue("@language");
                }
                ConstraintData cd = new ConstraintData(name, text, language,
					       constraint);
                AddConstraintProperties(cd);
            }

            /// <summary>
            /// The category name is computed before the items are added, so it counts only the
            /// categories already present. Only the name and body items are added; the body uses
            /// the text-area editor.
            /// </summary>
            public void AddConstraintProperties(ConstraintData data)
            {
                string categoryName = GetNextCategoryName(data);
                IPropertyCategory category = new Category(categoryName, categoryName, categoryName);
                PropertyItem item = new NamePropertyItem(data);
                item.Category = category;
                AddProperty(item);
                item = new TextPropertyItem(data);
                item.Category = category;
                item.Editor = PropertyManagerAccess.PropertyManager.GetEditor("$editor.textarea");
                AddProperty(item);
            }
            #endregion

            #region private properties
            //----------------------------

            private string GetDefaultPropertyName()
            {
                // The counter starts at the number of distinct existing names divided by three,
                // plus one. It is raised until the formatted name is unused. Example: with two
                // names the start is 2/3+1 = 1; if that name exists, 2 is tried, then 3, and so
                // on.
                Hashset names = new Hashset();
                foreach (IProperty prop in GetProperties())
                {
                    if (prop is NamePropertyItem)
                    {
                        names.Add(((NamePropertyItem)prop).Value);
                    }
                }
                string format = NAME_FORMAT;
                int i = names.Count / 3 + 1;
                string res = String.Format(format, i);
                while (names.Contains(res))
                {
                    res = String.Format(format, ++i);
                }
                return res;
            }

            private string GetNextCategoryName(ConstraintData data)
            {
                // The index is the number of distinct category names plus one. Example: two
                // existing constraint groups give index 3, formatted together with the
                // constraint's name.
                Hashset names = new Hashset();
                foreach (IProperty prop in GetProperties())
                {
                    names.Add(prop.Category.DisplayName);
                }
                string format = CATEGORY_FORMAT;
                int i = names.Count + 1;
                return String.Format(format, i, data.Name.Value);
            }
            #endregion // private.. end

            /// <summary>
            /// Both format strings come from resources and are loaded once for the holder type.
            /// </summary>
            private static readonly string CATEGORY_FORMAT
                    = ResourcesAccess.ResManager.CallerResourceProvider().GetString("constraint_category_name_format");
            private static readonly string NAME_FORMAT
                    = ResourcesAccess.ResManager.CallerResourceProvider().GetString("constraint_name_format");
        }

        private class EditConstraintsDialog : PropertiesDialog
        {
            /// <summary>
            /// All three sets stay null until the first read of any of DeletedConstraints,
            /// ChangedConstraints or AddedConstraints, which calls CollectResults to fill them
            /// together.
            /// </summary>
            private Hashset myDeletedConstraints; // ConstraintPropertyHolder.ConstraintData
            private Hashset myChangedConstraints; // ConstraintPropertyHolder.ConstraintData
            private Hashset myAddedConstraints;  // ConstraintPropertyHolder.ConstraintData

            internal EditConstraintsDialog(ConstraintPropertyHolder propertyHolder, Entity entity)
                : base(propertyHolder, entity)
            {
                Text = ResourcesAccess.ResManager.CallerResourceProvider().GetString("EditConstraintsDialog.Title");
                HelpKeyword = 15032;
            }
            #region PropertiesDialog Overrides
            /// <summary>
            /// The dialog is always editable; read-only elements are excluded earlier, by
            /// IsApplicable.
            /// </summary>
            protected override bool IsReadonly
            {
                get
                {
                    return false;
                }
            }

            /// <summary>
            /// The setter replaces the dialog's holder; RemovePropertyGroup depends on this.
            /// </summary>
            protected ConstraintPropertyHolder ConstraintPropertyHolder
            {
                get
                {
                    return PropertyHolder as ConstraintPropertyHolder;
                }
                set
                {
                    PropertyHolder = value;
                }
            }

            /// <summary>
            /// Reset refreshes the dialog after the new group is appended.
            /// </summary>
            protected override void AddPropertyGroup()
            {
                ConstraintPropertyHolder.AddNewConstraintProperties();
                Reset();
            }

            /// <summary>
            /// Rebuilds a fresh holder from every constraint whose category name differs from the
            /// given id, adding each kept ConstraintData once. The categories are therefore
            /// renumbered: removing group 2 of 3 turns the former group 3 into group 2. The kept
            /// ConstraintData objects are reused, so CollectResults can still match them against
            /// the initial data.
            /// </summary>
            protected override void RemovePropertyGroup(string gropId)
            {
                ConstraintPropertyHolder props = new ConstraintPropertyHolder();
                Hashset used = new Hashset();

                foreach (IProperty prop in ConstraintPropertyHolder.GetProperties())
                {
                    ConstraintPropertyHolder.ConstraintPropertyItem item = (ConstraintPropertyHolder.ConstraintPropertyItem)prop;
                    if (item.Category.DisplayName != gropId && !used.Contains(item.ConstraintData))
                    {
                        used.Add(item.ConstraintData);
                        props.AddConstraintProperties(item.ConstraintData);
                    }
                }
                ConstraintPropertyHolder = props;
            }

            public ConstraintPropertyHolder.ConstraintData[] DeletedConstraints
            {
                get
                {
                    if (myDeletedConstraints == null)
                    {
                        CollectResults();
                    }
                    return (ConstraintPropertyHolder.ConstraintData[])
                        myDeletedConstraints.ToArray(typeof(ConstraintPropertyHolder.ConstraintData));
                }
            }

            public ConstraintPropertyHolder.ConstraintData[] ChangedConstraints
            {
                get
                {
                    if (myChangedConstraints == null)
                    {
                        CollectResults();
                    }
                    return (ConstraintPropertyHolder.ConstraintData[])
                        myChangedConstraints.ToArray(typeof(ConstraintPropertyHolder.ConstraintData));
                }
            }

            public ConstraintPropertyHolder.ConstraintData[] AddedConstraints
            {
                get
                {
                    if (myAddedConstraints == null)
                    {
                        CollectResults();
                    }
                    return (ConstraintPropertyHolder.ConstraintData[])
                        myAddedConstraints.ToArray(typeof(ConstraintPropertyHolder.ConstraintData));
                }
            }

            private void CollectResults()
            {
                // The initial holder is compared with the current one by ConstraintData object.
                // Entries present at the start but missing now are deleted.
                Hashset initData = new Hashset(((ConstraintPropertyHolder)InitPropertyHolder).GetConstraintsData());
                Hashset newData = new Hashset(ConstraintPropertyHolder.GetConstraintsData());

                myDeletedConstraints = Hashset.Subtract(initData, newData);
                myChangedConstraints = new Hashset();
                myAddedConstraints = new Hashset();
                foreach (ConstraintPropertyHolder.ConstraintData cd in newData)
                {
                    // A null entity marks a constraint added in the dialog; it counts only as
                    // added, even if it was edited. Existing constraints count as changed only
                    // when some field changed.
                    if (cd.ConstraintEntity == null)
                    {
                        myAddedConstraints.Add(cd);
                    }
                    else if (cd.Changed)
                    {
                        myChangedConstraints.Add(cd);
                    }
                }
            }
            #endregion
        }
        #endregion
    }
}
