/*
 * Picks the property-grid editor and type converter for a property by asking registered
 * customizers in turn, and the first one that claims the property supplies the result. A single
 * shared instance holds two lists, and its constructor registers the built-in customizers. Each
 * registration goes to the front of its list, so a customizer added later is asked before earlier
 * ones. When no customizer claims the property, null is returned.
 */
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;

using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Studio.Together.Property.Cusomizer.Editor;
using Elrevia.Studio.Together.Property.Cusomizer.Converter;

namespace Elrevia.Studio.Together.Property.Cusomizer
{
    public sealed class PropertyCustomizerFactory
    {
        private static PropertyCustomizerFactory _instance;
        private IList _editorCustomizers = new ArrayList();
        private IList _typeConverterCustomizers = new ArrayList();

        private PropertyCustomizerFactory()
        {
            // Because each insert goes to the front, ColorEditorCustomizer ends up asked before
            // ExternalEditorCustomizer, and ExpandableTypeConverterCustomizer before
            // DropDownTypeConverterCustomizer and ColorTypeConverterCustomizer.
            AddEditorCustomizer(ExternalEditorCustomizer.Instance);
            AddEditorCustomizer(ColorEditorCustomizer.Instance);
            AddTypeConverterCustomizer(new ColorTypeConverterCustomizer());
            AddTypeConverterCustomizer(new DropDownTypeConverterCustomizer());
            AddTypeConverterCustomizer(new ExpandableTypeConverterCustomizer());
        }

        public static PropertyCustomizerFactory Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Created on first access, so the built-in registrations in the constructor
                    // run once for the shared instance.
                    _instance = new PropertyCustomizerFactory();
                }
                return _instance;
            }
        }

        public UITypeEditor GetEditor(IProperty property)
        {
            UITypeEditor result;
            foreach (IEditorCustomizer customizer in _editorCustomizers)
            {
                // The out value is used only when the customizer returns true; a false answer
                // moves on to the next customizer in the list.
                if (customizer.GetEditor(property, out result))
                {
                    return result;
                }
            }
            return null;
        }

        public TypeConverter GetTypeConverter(IProperty property)
        {
            TypeConverter result;
            foreach (ITypeConverterCustomizer customizer in _typeConverterCustomizers)
            {
                if (customizer.GetTypeConverter(property, out result))
                {
                    return result;
                }
            }
            return null;
        }

        public void AddEditorCustomizer(IEditorCustomizer customizer)
        {
            // Putting a new customizer at index 0 lets it take precedence over every customizer
            // already registered.
            _editorCustomizers.Insert(0, customizer);
        }

        public void AddTypeConverterCustomizer(ITypeConverterCustomizer customizer)
        {
            _typeConverterCustomizers.Insert(0, customizer);
        }

    }
}
