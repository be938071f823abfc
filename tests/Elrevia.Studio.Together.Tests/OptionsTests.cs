using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Branetec.Studio.Modeling.Interop;
using Xunit;

namespace Elrevia.Studio.Together.Tests
{
    /// <summary>Tools > Options: the pages the IDE takes from TogetherOptionInterop, on the shipped configs.</summary>
    [Collection("Start")]
    public class OptionsTests
    {
        public OptionsTests(Start start)
        {
        }

        [Fact]
        public void EveryFormatterPageAndTheDefaultModellingPagesListTheOptionsOfTheirCategory()
        {
            TogetherOptionInterop options = new TogetherOptionInterop();
            int checkedPages = 0;
            for (int i = 1; i <= options.GetCount(); i++)
            {
                string area = options.GetArea(i);
                if (!area.StartsWith("Formatter.") && !area.StartsWith("Modeling.Default"))
                    continue;
                PropertyGrid grid = options.GetInteropWindow(i).Control.Controls.OfType<PropertyGrid>().Single();
                // The sheet selects its first option; a category without options leaves nothing to select.
                Assert.True(grid.SelectedGridItem != null, area + " - " + options.GetCaption(i));
                checkedPages++;
            }
            // The nine formatter pages (C++ and Delphi); the modelling pages come with the licence.
            Assert.True(checkedPages >= 9);
        }

        [Fact]
        public void AColourTypedAsARGBReadsWhereTheListSeparatorIsNotAComma()
        {
            // as a property sheet's grid converts the text typed into a colour row, under the German culture
            object colour = new Property.Cusomizer.Converter.StringColorConverter().ConvertFrom(null, new CultureInfo("de-DE"), "A=255, R=10, G=20, B=30");

            Assert.Equal(Color.FromArgb(255, 10, 20, 30).ToArgb(), ((Color)colour).ToArgb());
        }
    }
}
