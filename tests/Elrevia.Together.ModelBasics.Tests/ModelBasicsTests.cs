using System;
using System.Collections.Generic;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Xunit;

namespace Elrevia.Together.ModelBasics.Tests
{
	public class ModelBasicsTests : IDisposable
	{
		readonly ModelHost myHost = new ModelHost();
		readonly Model myModel = ModelAccess.getInstance();

		public void Dispose()
		{
			myHost.Dispose();
		}

		List<Entity> Children(Entity parent)
		{
			List<Entity> children = new List<Entity>();
			EntityEnumeration e = parent.childEntities();
			while (e.hasMoreElements())
				children.Add(e.next());
			return children;
		}

		[Fact]
		public void TheSupportedProjectIsTheModelsChildWithItsName()
		{
			List<Entity> children = Children(myModel);

			Assert.Single(children);
			Assert.Equal("Project", children[0].getPropertyValue("$registrationClass"));
			Assert.Equal("P", children[0].getPropertyValue("$name"));
		}
	}
}
