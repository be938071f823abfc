using Xunit;
using Elrevia.Together.InternalAPI.Util.Persistence;

namespace Elrevia.Together.InternalAPI.Tests
{
	public class UniqueNameUtilTests
	{
		// A method of a class in a read-only project (written with location "lib") is read back as a library
		// element, and its identifier before the class's rename keeps "lib".
		[Fact]
		public void ALibraryElementsIdentifierIsReadBackWithItsLocation()
		{
			Assert.True(UniqueNameUtil.isLibraryPUIN("csharp:e_class:lib:Lib:A.New"));
			Assert.Equal("csharp:e_method:lib:Lib:A.Old.Run()",
				UniqueNameUtil.getOldUinOfChild("csharp:e_class:lib:Lib:A.Old", "csharp:e_class:lib:Lib:A.New", "csharp:e_method:lib:Lib:A.New.Run()"));
		}
	}
}
