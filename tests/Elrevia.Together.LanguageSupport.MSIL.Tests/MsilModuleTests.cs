using Elrevia.Together.DiagramInteraction.Signature;
using Elrevia.Together.LanguageSupport.MSIL;
using Elrevia.Together.LanguageSupport.MSIL.Interaction;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Moq;
using Xunit;

namespace Elrevia.Together.LanguageSupport.MSIL.Tests
{
    public class MsilModuleTests
    {
        private static Entity Element(string language, string name)
        {
            Mock<Entity> entity = new Mock<Entity>();
            entity.Setup(e => e.getPropertyValue("$language")).Returns(language);
            entity.Setup(e => e.getPropertyValue("$name")).Returns(name);
            return entity.Object;
        }

        [Fact]
        public void PostloadAddsTheHelperOfAssemblyElementsAndNoOther()
        {
            new MsilModule().OnPostload();

            Assert.True(SignatureProcessor.Instance.IsValidSignature("Stream(int):", Element("msil", "Stream")));
            Assert.False(SignatureProcessor.Instance.IsValidSignature("Reader(int):", Element("msil", "Stream")));
            // A language with no helper goes to the design helper, which is not added here.
            Assert.False(SignatureProcessor.Instance.IsValidSignature("Stream(int):", Element("vb", "Stream")));
            Assert.Null(SignatureProcessor.Instance.FindMethod("Read()", Element("vb", "Stream")));
        }

        [Fact]
        public void ASetterSignatureGivesItsLastParameterAsThePropertyType()
        {
            string type = null;
            string rest = new SignatureHelper().removeLastParameter("int index,string value", ref type);

            Assert.Equal("int index", rest);
            Assert.Equal("string", type);
        }
    }
}
