using System.Collections.Generic;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Xunit;

namespace Elrevia.Together.Model3.Tests
{
	public class ModelTests
	{
		[Fact]
		public void EntitiesCreatedInTheModelAreReadBack()
		{
			ModelHost host = new ModelHost();
			Model model = ModelAccess.getInstance();

			Entity a = model.createChildEntity("Class", null);
			Entity b = model.createChildEntity("Class", null);

			Assert.NotNull(a);
			List<string> uins = new List<string>();
			EntityEnumeration children = model.childEntities();
			while (children.hasMoreElements())
				uins.Add(children.next().getUniqueName().getUin());
			Assert.Equal(new[] { a.getUniqueName().getUin(), b.getUniqueName().getUin() }, uins);
			Assert.Same(b, model.findElement(b.getUniqueName().getUin()));
			Assert.Equal("Class2", b.getPropertyValue("name"));
		}
	}
}
