using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Moq;
using Xunit;

namespace Elrevia.Together.UMLDiagrams1x.Tests
{
	public class MemberRowTests
	{
		private class Row : InnerMemberWithInplaceAsNameShape
		{
			public Row(Reference reference, IDiagramElement parent) : base(reference, parent) { }
			public string Label { get { return getNameLabelText(); } }
		}

		[Fact]
		public void AMemberRowOfAClassShapeShowsTheInplaceTextItsReferenceGives()
		{
			// Every language registers "$inplace_string" as a reference property: the entity has none.
			Mock<Entity> entity = new Mock<Entity>();
			entity.Setup(e => e.getPropertyValue("$name")).Returns("Color");
			Mock<Reference> reference = new Mock<Reference>();
			reference.Setup(r => r.getEntity()).Returns(entity.Object);
			reference.Setup(r => r.getPropertyValue("$inplace_string")).Returns("+ Color:Integer");
			Mock<IDiagramElement> classShape = new Mock<IDiagramElement>();
			classShape.As<IShape>().Setup(s => s.Style).Returns(StyleFactory.Instance.createInnerNodeStyle());

			Row row = new Row(reference.Object, classShape.Object);

			Assert.Equal("+ Color:Integer", row.Label);
		}
	}
}
