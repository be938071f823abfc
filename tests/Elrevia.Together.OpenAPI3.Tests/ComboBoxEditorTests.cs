using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;
using Xunit;

namespace Elrevia.Together.OpenAPI3.Tests
{
    public class ComboBoxEditorTests
    {
        private class VisibilityEditor : ComboBoxEditor
        {
            public VisibilityEditor() : base("$editor.visibility", true) { }

            protected override string[,] GetData()
            {
                return new string[,] { { "public", "Public" }, { "private", null } };
            }

            protected override IResProvider GetResourceProvider()
            {
                return null;
            }
        }

        [Fact]
        public void Converter_MapsBetweenStoredAndShownValues()
        {
            IPropertyValueConverter converter = new VisibilityEditor().Converter;

            Assert.Equal("Public", converter.ConvertToDisplayValue("public"));
            Assert.Equal("public", converter.ConvertFromDisplayValue("Public"));
            // A row without display text shows its stored value.
            Assert.Equal("private", converter.ConvertToDisplayValue("private"));
            // Text that is no row passes through, so non-exclusive combos accept free text.
            Assert.Equal("protected", converter.ConvertFromDisplayValue("protected"));
        }
    }
}
