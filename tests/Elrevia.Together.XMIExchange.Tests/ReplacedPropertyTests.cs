using System.Linq;
using System.Windows.Forms;
using Elrevia.Together.XMIExchange.util;
using Moq;
using Xunit;

namespace Elrevia.Together.XMIExchange.Tests
{
	public class ReplacedPropertyTests : System.IDisposable
	{
		readonly Services myServices = new Services();

		public void Dispose()
		{
			Renamer.releaseRenames();
			Elrevia.Together.OpenAPI3.SCI.SciHelperAccess.SciHelper = null;
		}

		// The property pasted by the import names the project's own field (read FCount): answered Replace, the copy is
		// deleted without the members its accessors name, which are the project's.
		[Fact]
		public void ReplaceDeletesThePastedDelphiPropertyWithoutTheFieldsItNames()
		{
			var project = new Node("Project", "Lab", null);
			Node owner = project.Add("Class", "TFoo");
			owner.Properties[XMIPropertySet.LANGUAGE] = "delphi";
			owner.Add("Property", "Count");
			Node pasted = owner.Add("Property", "Count1");
			var member = new Mock<Elrevia.SCI.SciCompoundMember> { DefaultValue = DefaultValue.Mock };
			var helper = new Mock<Elrevia.SCI.SciDelphiHelper>();
			Mock.Get(member.Object.Project).Setup(p => p.GetLanguageHelper()).Returns(helper.Object);
			bool withAccessors = true;
			helper.Setup(h => h.SetAccessorsPastePolicy(member.Object, Elrevia.SCI.SciPasteParameter.policyCopyAccessors, false)).Callback(() => withAccessors = false);
			bool deletedWithAccessors = false;
			pasted.Mock.Setup(e => e.delete()).Callback(() => { pasted.Deleted = true; deletedWithAccessors = withAccessors; });
			var sci = new Mock<Elrevia.Together.OpenAPI3.SCI.SciHelper>();
			sci.Setup(h => h.FindSciElement(pasted.Object)).Returns(member.Object);
			Elrevia.Together.OpenAPI3.SCI.SciHelperAccess.SciHelper = sci.Object;

			var timer = new Timer { Interval = 100 };
			timer.Tick += (s, e) =>
			{
				Form dialog = Application.OpenForms.OfType<RenameDlg>().FirstOrDefault();
				if (dialog == null) return;
				timer.Stop();
				((Button)dialog.Controls.Find("replaceBtn", true)[0]).PerformClick();
			};
			timer.Start();
			Renamer.setName(pasted.Object, "Count");
			timer.Dispose();

			Assert.True(pasted.Deleted);
			Assert.False(deletedWithAccessors);
		}
	}
}
