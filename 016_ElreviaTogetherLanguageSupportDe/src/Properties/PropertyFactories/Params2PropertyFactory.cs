/*
 * Supplies the Delphi parameter-list property for operations. It is keyed by
 * DelphiProperties.PARAMS2, stored under "$Params", and uses the display-name and description
 * resource keys. The factory also passes the DelphiParams2Editor type to its base. CreateProperty
 * wraps the operation entity in a Params2Property. That property creates one DelphiParams2Editor
 * on first access and reuses it afterwards. The list is read-only in three cases: when the base
 * says so, for a static constructor, and for a compound member whose references point at anything
 * other than methods.
 */
using System;
using Elrevia.Together.UMLDiagrams1x.Common.Properties.Factories;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors;
using Elrevia.Together.LanguageSupport.Delphi.Properties.Editors;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Inspector;

namespace Elrevia.Together.LanguageSupport.Delphi.Properties.PropertyFactories
{
    public class Params2PropertyFactory : CustomEditorPropertyFactory
    {
        public Params2PropertyFactory(IResProvider resProvider)
            : base(Elrevia.Together.LanguageSupport.Delphi.Properties.DelphiProperties.PARAMS2, "$Params", "$property.category.general", "Property.Operation.Params2.DisplayName", "Property.Operation.Params2.Description", resProvider, typeof(DelphiParams2Editor) )
        {
        }

        private Type myEditorType;


        public override IProperty CreateProperty(Element element)
        {
            return new Params2Property(this, ModelSearchHelper.GetEntity(element), PropertyName);
        }

        class Params2Property : InspectorProperty
        {
            public Params2Property(IPropertyDescriptor descriptor, Element element, string propertyName)
                : base(descriptor, element, propertyName)
            {
                myFactoty = descriptor as CustomEditorPropertyFactory;
            }

            private CustomEditorPropertyFactory myFactoty;
            private IPropertyEditor myEditor = null;
            /// <summary>
            /// The editor is created on first access to Editor and kept for the life of this
            /// property instance.
            /// </summary>
            public override IPropertyEditor Editor
            {
                get
                {
                    if (myEditor == null)
                    {
                        myEditor = new Elrevia.Together.LanguageSupport.Delphi.Properties.Editors.DelphiParams2Editor(ModelElement);
                    }
                    return myEditor;
                }
            }

            /// <summary>
            /// A base read-only result wins. Otherwise, a static constructor is read-only, and so
            /// is any element that canHaveParameters rejects.
            /// </summary>
            protected override bool IsReadOnly()
            {
                bool rtVal = base.IsReadOnly();
                if (!rtVal)
                {
                    // Both "$Constructor" must be present and "@Static" must equal "True". A
                    // non-static constructor stays editable.
                    if (((PropertyMap)ModelElement).hasProperty("$Constructor") && ((PropertyMap)ModelElement).hasPropertyValue("@Static", bool.TrueString))
                        return true;
                    return !canHaveParameters();
                }
                return true;
            }

            /// <summary>
            /// Returns true unless the element's SCI counterpart is a compound member with a
            /// reference accessor that does not point at a SciMethod. The &amp;= means a single
            /// such reference is enough to make the result false. Accessors that are not
            /// SciReference are ignored, and an element with no compound counterpart can have
            /// parameters.
            /// </summary>
            private bool canHaveParameters()
            {
                bool rtVal = true;
                Elrevia.SCI.SciCompoundMember compound = Elrevia.Together.OpenAPI3.SCI.SciHelperAccess.SciHelper.FindSciElement((Element)this.ModelElement) as Elrevia.SCI.SciCompoundMember;
                if (compound != null)
                {
                    foreach (Elrevia.SCI.SciAccessor accessor in compound.Accessors)
                    {
                        if (accessor is Elrevia.SCI.SciReference)
                        {
                            rtVal &= (((Elrevia.SCI.SciReference)accessor).ReferencedElement is Elrevia.SCI.SciMethod);
                        }
                    }
                }
                return rtVal;
            }
        }
    }
}
