/*
 * Supplies the "@visibility" string property in the general category. From the parent entity's
 * meta type it decides which visibility keywords are offered, which one is the default, and when
 * the value is read-only or hidden. CreateProperty binds a VisibilityProperty to the inspected
 * element's entity, and the property reads the factory's readOnly flag through ownerFactory.
 * VisibilityProperty derives from InterfaceHiddenProperty but overrides IsHidden. Members inside
 * interfaces are therefore shown, and IsReadOnly locks them instead.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.DiagramClass.Properties
{
    /// <summary>
    /// A visibility property factory for class model element.
    /// </summary>
    public class VisibilityPropertyFactory : PropertyFactory
    {
        public VisibilityPropertyFactory(string propertyId, string propertyEditor) : this(propertyId, propertyEditor, false)
        {
        }

        /// <summary>
        /// Set only by the constructor that takes it; the overload with a custom display name and
        /// description leaves it false.
        /// </summary>
        private readonly bool readOnly;

        /// <summary>
        /// Display name and description are resource keys read from the caller's resource provider.
        /// </summary>
        public VisibilityPropertyFactory(string propertyId, string propertyEditor, bool readOnly) : base(propertyId, "@visibility", propertyEditor, PropertyAttributes.String, "$property.category.general", "Property.Class.Visibility.DisplayName", "Property.Class.Visibility.Description", ResourcesAccess.ResManager.CallerResourceProvider())
        {
            this.readOnly = readOnly;
        }

        public VisibilityPropertyFactory(string propertyId, string propertyEditor, string displayName, string description, IResProvider resProvider) : base(propertyId, "@visibility", propertyEditor, PropertyAttributes.String, "$property.category.general", displayName, description, resProvider)
        {
        }

        public override IProperty CreateProperty(Element element)
        {
            return new VisibilityProperty(this, ModelSearchHelper.GetEntity(element), PropertyName);
        }

        /// <summary>
        /// A visibility property class.
        /// </summary>
        internal class VisibilityProperty : InterfaceHiddenPropertyFactory.InterfaceHiddenProperty
        {
            /// <summary>
            /// Keywords as stored in the model; GetValues converts them to display values when the
            /// editor has a converter.
            /// </summary>
            private readonly string PUBLIC = "public";
            private readonly string PUBLISHED = "published";
            private readonly string PROTECTED_INTERNAL = "protected internal";
            private readonly string PROTECTED = "protected";
            private readonly string INTERNAL = "internal";
            private readonly string PRIVATE = "private";

            /// <summary>
            /// Null when the descriptor is not a VisibilityPropertyFactory, and then IsReadOnly
            /// ignores the factory flag.
            /// </summary>
            private readonly VisibilityPropertyFactory ownerFactory;

            public VisibilityProperty(IPropertyDescriptor descriptor, Element element, string propertyName) : base(descriptor, element, propertyName)
            {
                ownerFactory = descriptor as VisibilityPropertyFactory;

            }

            /// <summary>
            /// Builds the choices from the parent's meta type, in the order added, then passes each
            /// through the editor's converter when there is one. A struct parent gives public,
            /// internal, private. A class parent whose "$language" is "delphi" gets six entries,
            /// with published second. Any unlisted parent type gives none.
            /// </summary>
            public override string[] GetValues()
            {
                var values = new ArrayList();
                var metaInfo = ModelAccess.getInstance().getMetaInfo(ParentEntity);
                switch (metaInfo.TheMetaType)
                {
                    case "mt:Class":
                        {
                            values.Add(PUBLIC);
                            if (((PropertyMap)ParentEntity).getPropertyValue("$language") == "delphi" && metaInfo.TheMetaType != "mt:Module")
                                values.Add(PUBLISHED);
                            values.Add(PROTECTED_INTERNAL);
                            values.Add(PROTECTED);
                            values.Add(INTERNAL);
                            values.Add(PRIVATE);
                            break;
                        }

                    case "mt:Module":
                    case "mt:Struct":
                        values.Add(PUBLIC);
                        values.Add(INTERNAL);
                        values.Add(PRIVATE);
                        break;

                    case "mt:Interface":
                    case "mt:Namespace":
                    case "mt:Project":
                        values.Add(PUBLIC);
                        values.Add(INTERNAL);
                        break;
                }

                var result = new string[values.Count];
                for (int i = 0; i < values.Count; i++)
                {
                    // Checked for every value; without a converter the stored keyword is shown as
                    // is.
                    if (Editor != null && Editor.Converter != null)
                    {
                        result[i] = Editor.Converter.ConvertToDisplayValue(values[i] as string);
                    }
                    else
                    {
                        result[i] = values[i] as string;
                    }
                }

                // Reached only when the parent type matched no case, for example a null meta type;
                // the combo box editor's own values then serve as the choices.
                if (result.Length == 0 && Editor is IComboBoxPropertyEditor)
                {
                    result = ((IComboBoxPropertyEditor)Editor).GetValues();
                }

                return result;
            }

            /// <summary>
            /// getter:  returns the default Visibility value for
            /// the item based on parent type
            /// </summary>
            public override string DefaultValue
            {
                // Classes and any unlisted parent type default to private. Namespaces and projects
                // default to internal, so a type declared directly in one of them starts as
                // internal.
                get
                {
                    string result = null;
                    switch (ModelAccess.getInstance().getMetaInfo(ParentEntity).TheMetaType)
                    {
                        case "mt:Class":
                            result = PRIVATE;
                            break;
                        case "mt:Namespace":
                        case "mt:Project":
                            result = INTERNAL;
                            break;
                        default:
                            result = PRIVATE;
                            break;
                    }
                    return result;
                }
            }

            /// <summary>
            /// Determines read-only status of Visibility editor in the Inspector.
            /// For the description of IsReadOnly method refer to
            /// <seealso cref="Elrevia.Together.OpenAPI3.Inspector.Basics.InspectorProperty.IsReadOnly"/>.
            /// </summary>
            protected override bool IsReadOnly()
            {
                // Read-only when the factory was created read-only, for non-interface members inside
                // an interface, for operators, and for Delphi classes placed directly in a package.
                var parentMetaInfo = ModelAccess.getInstance().getMetaInfo(ParentEntity);
                var entity = ModelSearchHelper.GetEntity(ModelElement);
                var meta = ModelAccess.getInstance().getMetaInfo(entity);
                // Example: a member whose meta type is not mt:Interface, placed in an interface,
                // is read-only. A nested interface in an interface stays editable unless another
                // condition applies.
                return base.IsReadOnly() || (ownerFactory != null && ownerFactory.readOnly) || (parentMetaInfo.TheMetaType == "mt:Interface" && meta.TheMetaType != "mt:Interface") || "mt:Operator" == meta.TheMetaType || isDelphiReadOnly();
            }

            /// <summary>
            /// Determines hidden value of Visibility property.
            /// For the description of IsHidden method refer to
            /// superclass <seealso cref="Elrevia.Together.OpenAPI3.Inspector.Basics.InspectorProperty.IsHidden"/>.
            /// </summary>
            /// <returns>boolean</returns>
            protected override bool IsHidden()
            {
                var parentMetaInfo = ModelAccess.getInstance().getMetaInfo(ParentEntity);
                var meta = ModelAccess.getInstance().getMetaInfo(ModelSearchHelper.GetEntity(ModelElement));
                // Only constructors can be hidden: those declared in a module and those whose
                // "@Static" property is "True". InterfaceHiddenProperty's interface rule is not
                // applied because base.IsHidden is not called.
                return "mt:Constructor" == meta.TheMetaType && (parentMetaInfo.TheMetaType == "mt:Module" || ((PropertyMap)ModelElement).getPropertyValue("@Static") == bool.TrueString);
            }

            /// <summary>
            /// Check for conditions, under which the diagram element is read-only for Delphi
            /// </summary>
            private bool isDelphiReadOnly()
            {
                bool result = false;
                MetaInfo thisElementMetaInfo = ModelElement.getMetaInfo();
                // The parent comes from the element's entity, while the language and metaclass are
                // read from ModelElement itself.
                MetaInfo parentOfThisElementMetaInfo = ((Element)((Element)ModelSearchHelper.GetEntity(ModelElement)).getParent()).getMetaInfo();
                // Delphi classes, interfaces and association classes placed directly in a package
                // are read-only. The same types in another container, or in another language, stay
                // editable.
                if (((PropertyMap)ModelElement).getPropertyValue("$language") == "delphi")
                {
                    if (thisElementMetaInfo.TheMetaclass == "Class" ||
                        thisElementMetaInfo.TheMetaclass == "Interface" ||
                        thisElementMetaInfo.TheMetaclass == "AssociationClass")
                    {
                        if (parentOfThisElementMetaInfo.TheMetaclass == "Package")
                        {
                            result = true;
                        }
                    }
                }

                return result;
            }
        }
    }
}
