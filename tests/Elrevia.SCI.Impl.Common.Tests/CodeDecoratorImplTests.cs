using Elrevia.SCI.Impl.Common;
using Xunit;

namespace Elrevia.SCI.Impl.Common.Tests
{
    public class CodeDecoratorImplTests
    {
        // A language decorator queues its edits with Replace and hands the text to ApplyModifications.
        private class Decorator : CodeDecoratorImpl
        {
            public override string Decorate(string text, bool deepformat)
            {
                int at = text.IndexOf("procedure");
                Replace(at, at, "  ");
                return ApplyModifications(text);
            }
        }

        [Fact]
        public void ChangeAtTheEndTrimsTrailingBlanksToOneLineBreak()
        {
            var decorator = new Decorator();
            decorator.Init(null);
            string text = "type T = class\r\nprocedure P;\r\n\r\n\r\n";
            decorator.SetModified(16, text.Length);

            Assert.Equal("type T = class\r\n  procedure P;\r\n", decorator.Decorate(text, true));
        }

        [Fact]
        public void ChangeInTheMiddleKeepsTheSurroundingBlanks()
        {
            var decorator = new Decorator();
            decorator.Init(null);
            string text = "\r\ntype T = class\r\nprocedure P;\r\nend;\r\n\r\n";
            decorator.SetModified(18, 30);

            Assert.Equal("\r\ntype T = class\r\n  procedure P;\r\nend;\r\n\r\n", decorator.Decorate(text, true));
        }
    }
}
