using Elrevia.SCI;
using Elrevia.Together.DiagramInteraction.Signature;
using Elrevia.Together.LanguageSupport.Delphi;
using Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Children;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Moq;
using Xunit;

namespace Elrevia.Together.LanguageSupport.Delphi.Tests
{
    public class DelphiModuleTests
    {
        private static Entity Element(string language, string name)
        {
            Mock<Entity> entity = new Mock<Entity>();
            entity.Setup(e => e.getPropertyValue("$language")).Returns(language);
            entity.Setup(e => e.getPropertyValue("$name")).Returns(name);
            return entity.Object;
        }

        private class PackageChildren : DelphiPackageChildrenPerformer
        {
            public bool Lists(SciElementKind kind) { return IsValidSciKind(kind); }
        }

        private class ProjectChildren : DelphiProjectChildrenPerformer
        {
            public bool Lists(SciElementKind kind) { return IsValidSciKind(kind); }
        }

        [Fact]
        public void PostloadAddsTheSignatureHelperOfDelphiElements()
        {
            new DelphiModule().OnPostload();

            // A constructor (empty return type) carries the class name; another name is refused.
            Entity shape = Element("delphi", "TShape");
            Assert.True(SignatureProcessor.Instance.IsValidSignature("TShape(int):", shape));
            Assert.False(SignatureProcessor.Instance.IsValidSignature("TCircle(int):", shape));
            Assert.True(SignatureProcessor.Instance.IsValidSignature("Area():Double", shape));
        }

        [Fact]
        public void ADestructorTakesNoParameters()
        {
            new DelphiModule().OnPostload();
            Entity shape = Element("delphi", "TShape");

            Assert.True(SignatureProcessor.Instance.IsValidSignature("~TShape():", shape));
            Assert.False(SignatureProcessor.Instance.IsValidSignature("~TShape(int):", shape));
        }

        [Fact]
        public void AUnitListsItsClassesRecordsTypesAndUnitClassButNoMembers()
        {
            PackageChildren unit = new PackageChildren();

            Assert.True(unit.Lists(SciElementKind.UnitClass));
            Assert.True(unit.Lists(SciElementKind.Class));
            Assert.True(unit.Lists(SciElementKind.Struct));
            Assert.True(unit.Lists(SciElementKind.DispInterface));
            Assert.True(unit.Lists(SciElementKind.TypeDef));
            Assert.False(unit.Lists(SciElementKind.Method));
            Assert.False(unit.Lists(SciElementKind.Field));
        }

        [Fact]
        public void AProjectListsNoTypeAliasesOfItsOwn()
        {
            ProjectChildren project = new ProjectChildren();

            Assert.True(project.Lists(SciElementKind.UnitClass));
            Assert.True(project.Lists(SciElementKind.Interface));
            Assert.False(project.Lists(SciElementKind.TypeDef));
        }
    }
}
