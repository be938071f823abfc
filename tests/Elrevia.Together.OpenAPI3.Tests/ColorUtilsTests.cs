using System.Drawing;
using Elrevia.Together.OpenAPI3.Utils;
using Xunit;

namespace Elrevia.Together.OpenAPI3.Tests
{
    public class ColorUtilsTests
    {
        [Fact]
        public void AStoredColorOutOfRangeReadsAsEmpty()
        {
            // a diagram's background_color of "300, 2, 3" (the inspector and the shape read it so)
            Assert.Equal(Color.Empty, ColorUtils.getColorFromString("300, 2, 3"));
            Assert.Equal(Color.FromArgb(1, 2, 3), ColorUtils.getColorFromString("1, 2, 3"));
        }
    }
}
