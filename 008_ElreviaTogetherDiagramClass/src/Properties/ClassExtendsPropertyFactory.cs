/*
 * Builds the "$ExtendsText" property in the general category, whose editor is a ClassExtendsEditor
 * created with the title given to the factory. The factory keeps that title and hands it to every
 * ClassExtendsProperty it creates, and each property creates its editor only once.
 */
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model.Utils;

/// <summary>
/// A special factory for building the "extends" property.
/// </summary>
namespace Elrevia.Together.DiagramClass.Properties
{
    public class ClassExtendsPropertyFactory : PropertyFactory
    {
        /// <summary>
        /// Forwarded unchanged to each property and from there to its editor.
        /// </summary>
        private string myTitle;

        public ClassExtendsPropertyFactory(string id,
          string displayName,
          string description,
          IResProvider resProvider,
          string title) : base(id, "$ExtendsText", null, "$property.category.general", displayName, description, resProvider)
        {
            myTitle = title;
        }

        public override IProperty CreateProperty(Element element)
        {
            return new ClassExtendsProperty(this, ModelSearchHelper.GetEntity(element), PropertyName, myTitle);
        }

        internal class ClassExtendsProperty : ClassProperty
        {
            private IPropertyEditor myEditor;
            private string myTitle;

            public ClassExtendsProperty(IPropertyDescriptor descriptor, Element element, string propertyName, string title) : base(descriptor, element, propertyName)
            {
                myTitle = title;
            }

            public override IPropertyEditor Editor
            {
                get
                {
                    // The editor is created on first access and then reused, so each property
                    // instance keeps one editor for all later edits.
                    if (myEditor == null)
                    {
                        myEditor = new ClassExtendsEditor(ModelElement, myTitle);
                    }

                    return myEditor;
                }
            }
        }
    }
}
