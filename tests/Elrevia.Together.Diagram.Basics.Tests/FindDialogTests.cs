using System.Windows.Forms;
using Elrevia.Together.Diagram.Basics.Diagram.Find;
using Xunit;

namespace Elrevia.Together.Diagram.Basics.Tests
{
	public class FindDialogTests
	{
		[Fact]
		public void TheFindDialogOpensLaidOutAndAsksForAPlainSearchOfTheCurrentDiagramByDefault()
		{
			using (FindDialog dialog = new FindDialog())
			{
				dialog.Show();
				Assert.Equal("Find", dialog.Text);

				int options = dialog.Options;

				Assert.True(FindState.testOption(options, VSFindOptions.FR_Document));
				Assert.False(FindState.testOption(options, VSFindOptions.FR_Backwards));
				Assert.Equal(0, options & (int)VSFindOptions.FR_SyntaxMask);
				Assert.True(FindState.testOption(options, VSFindOptions.FR_TopNodes | VSFindOptions.FR_InnerNodes | VSFindOptions.FR_Members));
				Assert.False(FindState.testOption(options, VSFindOptions.FR_Links));
			}
		}
	}
}
