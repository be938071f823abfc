using System;
using System.Collections.Generic;
using Elrevia.SCI;
using Moq;
using Xunit;
using com.elrevia.refactoring.api;
using com.elrevia.refactoring.service;
using com.elrevia.refactoring.service.ui;
using Elrevia.Together.Refactoring.Platform;
using Elrevia.Together.Refactoring.Platform.Diagnostic;
using Elrevia.Together.Refactoring.Platform.UI;

namespace Elrevia.Together.Refactoring.Platform.Tests
{
	public class BaseParameters : RefactoringParameters
	{
		public override SciProject Project { get { return null; } }
	}
	public class MiddleParameters : BaseParameters { }
	public class LeafParameters : MiddleParameters { }
	public class OtherParameters : BaseParameters { }
	public class FailingParameters : BaseParameters { }

	public class BaseDialog : RefactoringDialog
	{
		public RefactoringWorker Worker { set { } }
		public bool display() { return true; }
	}
	public class MiddleDialog : BaseDialog { }
	public class FailingDialog : BaseDialog
	{
		public FailingDialog() { throw new InvalidOperationException( "no dialog" ); }
	}

	internal class RecordingLogger : Logger
	{
		internal List<Exception> severeErrors = new List<Exception>();
		internal static RecordingLogger Install()
		{
			RecordingLogger logger = new RecordingLogger();
			setLogger( logger );
			return logger;
		}
		public override void severe( Exception ex ) { severeErrors.Add( ex ); }
		public override void severe( string message ) { }
		public override void warning( string message ) { }
		public override void info( string message ) { }
		public override void fine( string message ) { }
		public override void finer( string message ) { }
		public override void finest( string message ) { }
		public override void warning( Exception ex ) { }
		public override void info( Exception ex ) { }
		public override void fine( Exception ex ) { }
		public override void finer( Exception ex ) { }
		public override void finest( Exception ex ) { }
	}

	public class PlatformTests
	{
		private static IRefactoring refactoring( string id )
		{
			var r = new Mock<IRefactoring>();
			r.Setup( x => x.Id ).Returns( id );
			return r.Object;
		}

		[Fact]
		public void RegisteredRefactoringsAreListedByOrderText()
		{
			PluginRegistrator registrator = PluginRegistrator.getInstance();
			RefactoringManager.Instance = registrator;
			registrator.Register( refactoring( "Nine" ), "9" );
			registrator.Register( refactoring( "Ten" ), "10" );
			registrator.Register( refactoring( "One" ), "1" );

			var ids = new List<string>();
			foreach ( IRefactoring r in RefactoringManager.Instance.getRefactoringList() )
				ids.Add( r.Id );

			Assert.Equal( new[] { "One", "Ten", "Nine" }, ids );
		}

		[Fact]
		public void NearestRegisteredDialogServesTheParameters()
		{
			PluginRegistrator registrator = PluginRegistrator.getInstance();
			registrator.Register( typeof( BaseParameters ), typeof( BaseDialog ).Assembly, typeof( BaseDialog ) );
			registrator.Register( typeof( MiddleParameters ), typeof( MiddleDialog ).Assembly, typeof( MiddleDialog ) );

			Assert.IsType<MiddleDialog>( registrator.createRefactoringDialog( new LeafParameters() ) );
			Assert.IsType<BaseDialog>( registrator.createRefactoringDialog( new OtherParameters() ) );
			Assert.Null( registrator.createRefactoringDialog( new Mock<RefactoringParameters>().Object ) );
		}

		[Fact]
		public void FailingDialogIsLoggedAndTheBaseDialogServes()
		{
			RecordingLogger logger = RecordingLogger.Install();
			PluginRegistrator registrator = PluginRegistrator.getInstance();
			registrator.Register( typeof( BaseParameters ), typeof( BaseDialog ).Assembly, typeof( BaseDialog ) );
			registrator.Register( typeof( FailingParameters ), typeof( FailingDialog ).Assembly, typeof( FailingDialog ) );

			Assert.IsType<BaseDialog>( registrator.createRefactoringDialog( new FailingParameters() ) );
			Assert.Single( logger.severeErrors );
		}

		private static SciElement element( SciElementKind kind, params SciProperty[] set )
		{
			var properties = new Mock<SciProperties>();
			foreach ( SciProperty p in set )
				properties.Setup( x => x[p] ).Returns( true );
			var e = new Mock<SciElement>();
			e.Setup( x => x.Kind ).Returns( kind );
			e.Setup( x => x.SciProperties ).Returns( properties.Object );
			return e.Object;
		}

		[Fact]
		public void ElementIconFollowsKindAndAccess()
		{
			RefactoringImages images = RefactoringImages.Instance;

			Assert.Equal( 1, images.getElementImageIndex( element( SciElementKind.Class, SciProperty.Public ) ) );
			Assert.Equal( 3, images.getElementImageIndex( element( SciElementKind.Class, SciProperty.Internal ) ) );
			Assert.Equal( 16, images.getElementImageIndex( element( SciElementKind.Method, SciProperty.Private ) ) );
			Assert.Equal( 0, images.getElementImageIndex( element( SciElementKind.Method ) ) );
			Assert.Equal( 42, images.ImageList.Images.Count );
			Assert.NotNull( images.getImage( "sfu.FindUsages.ico" ) );
		}
	}
}
