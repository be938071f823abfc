using Elrevia.SCI;
using Moq;
using Xunit;
using com.elrevia.refactoring.service;
using com.elrevia.refactoring.service.sfu;
using com.elrevia.refactoring.service.ui;

namespace com.elrevia.refactoring.service.Tests
{
	public class ServiceTests
	{
		[Fact]
		public void MaxSeverityOfMergedProblemLists()
		{
			var problems = new ProblemList();
			Assert.True( problems.Empty );
			Assert.Same( Problem.Severity.NONE, problems.MaxSeverity );

			var searcherProblems = new ProblemList();
			searcherProblems.add( new Problem( Problem.Severity.FATAL, "brief", "full" ) );
			problems.add( new Problem( Problem.Severity.WARNING, "brief", "full" ) );
			problems.add( searcherProblems );
			problems.add( new Problem( Problem.Severity.ERROR, "brief", "full" ) );

			Assert.False( problems.Empty );
			Assert.Same( Problem.Severity.FATAL, problems.MaxSeverity );
			Assert.True( problems.MaxSeverity.compareTo( Problem.Severity.FATAL ) == 0 );
			Assert.True( Problem.Severity.ERROR.compareTo( Problem.Severity.FATAL ) < 0 );
		}

		[Fact]
		public void SfuTargetsKeepTheFileTheyWereChosenIn()
		{
			var parameters = new SfuParameters();
			var first = new Mock<SciElement>().Object;
			var second = new Mock<SciElement>().Object;
			var file1 = new Mock<SciFile>().Object;
			var file2 = new Mock<SciFile>().Object;
			var project = new Mock<SciProject>().Object;

			parameters.addElement( first, file1, project, null );
			parameters.addElement( second, file2, project, null );

			Assert.Same( file1, parameters.getContextFile( first ) );
			Assert.Same( file2, parameters.getContextFile( second ) );
			Assert.Same( file2, parameters.getContextFile() );
			Assert.Same( project, parameters.getCurrentProject() );
			Assert.Equal( new object[] { first, second }, parameters.Elements );
			Assert.Same( SfuParameters.Scope.PROJECT, parameters.getScope() );
		}

		[Fact]
		public void MessageBoxGoesThroughThePlatformFactory()
		{
			var box = new Mock<MessageBox>();
			var factory = new Mock<UiFactory>();
			factory.Setup( f => f.createMessageBox() ).Returns( box.Object );
			UiFactoryAccess.Factory = factory.Object;
			try
			{
				UiUtils.messageBox( "text", "caption", MBType.ERROR );
			}
			finally
			{
				UiFactoryAccess.Factory = null;
			}
			box.VerifySet( b => b.Caption = "caption" );
			box.VerifySet( b => b.Message = "text" );
			box.Verify( b => b.setType( MBType.ERROR ) );
			box.Verify( b => b.show() );
		}
	}
}
