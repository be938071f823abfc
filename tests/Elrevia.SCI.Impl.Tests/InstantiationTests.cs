using System.Collections;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Instantiations;
using Moq;
using Xunit;

namespace Elrevia.SCI.Impl.Tests
{
    public class InstantiationTests
    {
        [Fact]
        public void ClassInstantiationNamesItsTypeArgumentsAndPairsThemWithTheParameters()
        {
            var ns = new Mock<SciNamespace>();
            ns.Setup(n => n.QualifiedName).Returns("Coll");
            var parameter = Mock.Of<SciTemplateNonSpecializedParameter>(p => p.Name == "T");
            var parameters = Mock.Of<SciTemplateNonSpecializedParameterList>(l => l.Parameters == new[] { parameter });
            var template = new Mock<SciTemplate>();
            template.Setup(t => t.Name).Returns("List");
            template.Setup(t => t.TemplateParameterList).Returns(parameters);
            template.As<SciClass>().Setup(c => c.ContainingNamespace).Returns(ns.Object);
            var int32 = Mock.Of<SciClass>(c => c.QualifiedName == "System.Int32");
            var argument = new Mock<SciType>();
            argument.Setup(t => t.Kind).Returns(SciTypeKind.Ordinary);
            argument.As<SciReference>().Setup(r => r.ReferencedElement).Returns(int32);

            SciTemplateInstantiation inst = new ClassInstantiation(null, template.Object, new[] { argument.Object });

            Assert.Equal("Coll.List<System.Int32>", ((SciElement)inst).QualifiedName);
            var specialized = (SciTemplateSpecializedParameter)Assert.Single(AlgUtil.Fetch(inst.SpecializedParameters));
            Assert.Equal("T", specialized.Name);
            Assert.Equal("System.Int32", ((SciType)specialized.Value).GetCanonicalText());
        }

        [Fact]
        public void FiltersSelectMembersByKind()
        {
            var method = Mock.Of<SciMethod>();
            var field = Mock.Of<SciField>();
            var cls = Mock.Of<SciClass>();
            var objects = new object[] { method, field, cls };

            Assert.Equal(new object[] { method }, AlgUtil.Filter(objects, Filters.METHOD));
            Assert.Equal(new object[] { method, field }, AlgUtil.Filter(objects, Filters.MEMBER));
            Assert.Equal(new object[] { cls }, AlgUtil.Filter(objects, Filters.NOTMEMBER));
        }
    }
}
