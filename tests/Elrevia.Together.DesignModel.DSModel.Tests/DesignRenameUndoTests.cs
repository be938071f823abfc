using System.Linq;
using Elrevia.Together.DesignModel.DSModel.Impl.virtualfile;
using Moq;
using Xunit;

namespace Elrevia.Together.DesignModel.DSModel.Tests
{
	public partial class DSModelTests
	{
		[Fact]
		public void UndoOfADesignPackagesRenameKeepsItsClassForTheModel()
		{
			IDSPackage project = openServedProject();
			Mock.Get(myServices.Project).Setup(p => p.Language).Returns("design");
			IDSPackage package = DesignModelAccess.Model.CreatePackage(project, "pkgA", null, null, false);
			package.Id = 1;
			IDSDiagramElement rect = package.CreateNode("Class", package);
			DesignModelAccess.Model.SaveStorage(package);
			string uid = package.Uid;
			FileProxy old = FileRegistry.Instance.getFileProxy(package.GetDataFile());
			string text = old.GetContent();
			FileRegistry.Instance.StartSavingChanges();
			package.setProperty("$name", "pkgR");
			ourModel.GetDelta().reset();   // the rename's model step

			FileProxy renamed = FileRegistry.Instance.getFileProxy(package.GetDataFile());
			undoStarting(renamed, old);
			renamed.Delete();
			old.Create();
			old.SetContent(text);
			TestServices.Undo.Raise(u => u.OnUndoFinished += null, (object)null);

			// The package is renamed back and its class kept, as the rename left it: the model's step
			// deletes no class, nor the links and shortcuts other packages hold to it.
			Assert.Same(package, DesignModelAccess.Model.FindByUid(uid));
			Assert.Same(rect, DesignModelAccess.Model.FindByUid(rect.Uid));
			Assert.DoesNotContain(ourModel.GetDelta().getDeletedElements().Cast<string>(), u => u.Contains(rect.Uid));
		}
	}
}
