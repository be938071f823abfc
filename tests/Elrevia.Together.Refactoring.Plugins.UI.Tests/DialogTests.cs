using System;
using System.Collections;
using System.Windows.Forms;
using Elrevia.SCI;
using Elrevia.Together.Refactoring.Plugins.UI.Util;
using Moq;
using Xunit;
using com.elrevia.refactoring.plugins.rename;
using com.elrevia.refactoring.api;
using com.elrevia.refactoring.service;
using com.elrevia.refactoring.service.ui;

namespace Elrevia.Together.Refactoring.Plugins.UI.Tests
{
	/// <summary>
	/// The refactoring dialogs on a source model faked with Moq.
	/// </summary>
	public class DialogTests
	{
		private class KeyI18n : I18n
		{
			public override string loadString( string key ) { return key; }
			public override string loadString( string key, params object[] args ) { return key; }
			public override string loadString( string key, object arg ) { return key; }
			public override string loadString( string key, object arg1, object arg2 ) { return key; }
			public override string loadString( string key, object arg1, object arg2, object arg3 ) { return key; }
			public override char loadChar( string key, char defaultChar ) { return defaultChar; }
			public override char loadChar( string key ) { return '\0'; }
		}

		/// <summary>
		/// Keeps the worker a refactoring hands to its dialog, and cancels the dialog.
		/// </summary>
		private class WorkerCatcher : RefactoringManager, RefactoringDialogFactory
		{
			public RefactoringWorker Worker;

			public override IRefactoring[] getRefactoringList() { return new IRefactoring[0]; }

			public RefactoringDialog createRefactoringDialog( RefactoringParameters parameters )
			{
				var dialog = new Mock<RefactoringDialog>();
				dialog.SetupSet( d => d.Worker = It.IsAny<RefactoringWorker>() ).Callback( ( RefactoringWorker w ) => Worker = w );
				return dialog.Object;
			}
		}

		private static Mock<SciClass> delphiClass( string name, SciProject project, ArrayList siblings )
		{
			var cls = new Mock<SciClass>();
			cls.Setup( c => c.Name ).Returns( name );
			cls.Setup( c => c.Kind ).Returns( SciElementKind.Class );
			cls.Setup( c => c.Language ).Returns( SciLanguage.Delphi );
			cls.Setup( c => c.Project ).Returns( project );
			siblings.Add( cls.Object );
			return cls;
		}

		/// <summary>
		/// Renaming a class: each name typed goes to the worker's parameters, and OK is enabled
		/// only for a valid name no other class of the namespace has.
		/// </summary>
		[Fact]
		public void RenameDialogEnablesOkForAFreeValidNameOnly()
		{
			I18n.setInstance( new KeyI18n() );
			var helper = new Mock<SciLanguageHelper>();
			helper.Setup( h => h.IsValidIdentifier( It.IsAny<string>() ) ).Returns( ( string s ) => s.Length > 0 && char.IsLetter( s[0] ) );
			var project = new Mock<SciProject>();
			project.Setup( p => p.Language ).Returns( SciLanguage.Delphi );
			project.Setup( p => p.GetLanguageHelper() ).Returns( helper.Object );
			var classes = new ArrayList();
			var ns = new Mock<SciNamespace>();
			ns.Setup( n => n.Classes ).Returns( classes );
			var target = delphiClass( "TFoo", project.Object, classes );
			target.Setup( c => c.ContainingNamespace ).Returns( ns.Object );
			delphiClass( "TBar", project.Object, classes );
			var factory = new WorkerCatcher();
			RefactoringManager.Instance = factory;
			new Rename().getAction( new RefactoringInvocationContext( new SciObject[] { target.Object } ) ).actionPerformed();
			RefactoringWorker worker = factory.Worker;
			var parameters = (RenameParameters)worker.Parameters;

			var dialog = (RefactoringDialogBaseNew)Activator.CreateInstance(
				typeof( RefactoringDialogBaseNew ).Assembly.GetType( "Elrevia.Together.Refactoring.Plugins.UI.RenameDialog" ), true );
			dialog.Worker = worker;
			var name = (TextBox)dialog.Controls.Find( "txtName", false )[0];
			var ok = (Button)dialog.Controls.Find( "btnOk", false )[0];

			name.Text = "tbar";
			Assert.Equal( "tbar", parameters.NewName );
			Assert.False( ok.Enabled );
			name.Text = "1st";
			Assert.False( ok.Enabled );
			name.Text = "TBaz";
			Assert.True( ok.Enabled );
		}

		/// <summary>
		/// Introduce Variable's dialog, laid out from its resources: the name and the
		/// replace-all choice go to the parameters, and OK follows the worker's check.
		/// </summary>
		[Fact]
		public void IntroduceVariableDialogWritesItsInputToTheParameters()
		{
			var parameters = new com.elrevia.refactoring.plugins.introduce.IntroduceVariableParameters( new Mock<SciFile>().Object, 0, 1 );
			var worker = new Mock<RefactoringWorker>();
			worker.Setup( w => w.Parameters ).Returns( parameters );
			worker.Setup( w => w.checkParameters() ).Returns( () => !string.IsNullOrEmpty( parameters.Name ) );
			var dialog = new IntroduceVariableDialog();
			dialog.Worker = worker.Object;
			var name = (TextBox)dialog.Controls.Find( "txtName", false )[0];
			var replace = (CheckBox)dialog.Controls.Find( "cbReplace", false )[0];
			var ok = (Button)dialog.Controls.Find( "btnOk", false )[0];

			name.Text = "t";
			name.Text = "";
			Assert.False( ok.Enabled );
			name.Text = "total";
			replace.Checked = !replace.Checked;
			Assert.Equal( "total", parameters.Name );
			Assert.Equal( replace.Checked, parameters.Replace );
			Assert.True( ok.Enabled );
		}

		/// <summary>
		/// Extract Interface/Superclass's dialog: the name and the members checked go to the
		/// parameters, and OK follows the worker's check (no name, no member: refused).
		/// </summary>
		[Fact]
		public void ExtractDialogWritesTheNameAndTheMembersToTheParameters()
		{
			var props = new Mock<SciProperties>();
			var cls = new Mock<SciClass>();
			var members = new ArrayList();
			cls.Setup( c => c.Members ).Returns( members );
			foreach ( string sig in new[] { "Area()", "Grow(Double)" } )
			{
				var m = new Mock<SciMethod>();
				m.Setup( x => x.Kind ).Returns( SciElementKind.Method );
				m.Setup( x => x.Signature ).Returns( sig );
				m.Setup( x => x.SciProperties ).Returns( props.Object );
				members.Add( m.Object );
			}
			var parameters = new com.elrevia.refactoring.plugins.movemem.ExtractParameters( new[] { cls.Object }, new SciMember[] { (SciMember)members[0] }, "TCircleBase" );
			var worker = new Mock<RefactoringWorker>();
			worker.Setup( w => w.Parameters ).Returns( parameters );
			worker.Setup( w => w.checkParameters() ).Returns( () => parameters.ClassName.Length > 0 && parameters.hasSelectedMembers() );
			var dialog = new ExtractDialog();
			dialog.Worker = worker.Object;
			dialog.Shown += delegate { dialog.Close(); };
			dialog.display();
			var name = (TextBox)dialog.Controls.Find( "txtName", false )[0];
			var list = (CheckedListBox)dialog.Controls.Find( "lstMembers", false )[0];
			var ok = (Button)dialog.Controls.Find( "btnOk", false )[0];

			Assert.Equal( "TCircleBase", name.Text );
			name.Text = "";
			Assert.False( ok.Enabled );
			name.Text = "TRound";
			list.SetItemChecked( 1, true );
			list.SetItemChecked( 0, false );
			Assert.Equal( "TRound", parameters.ClassName );
			Assert.False( parameters.getMemberInfo( 0 ).Selected );
			Assert.True( parameters.getMemberInfo( 1 ).Selected );
			Assert.True( ok.Enabled );
			list.SetItemChecked( 1, false );
			Assert.False( ok.Enabled );
		}

		/// <summary>
		/// Safe Delete's dialog for a used element names it with its count of usages.
		/// </summary>
		[Fact]
		public void SafeDeleteDialogNamesTheUsagesOfAUsedElement()
		{
			var run = new Mock<SciMethod>();
			run.Setup( m => m.QualifiedName ).Returns( "U.TFoo.Run" );
			var parameters = new com.elrevia.refactoring.plugins.delete.DeleteParameters( new SciElement[] { run.Object } );
			var results = new com.elrevia.refactoring.plugins.delete.DeleteSearchResults();
			results.addReference( new Mock<SciReference>().Object, run.Object );
			// as the worker sets them from its search
			parameters.GetType().GetMethod( "setSearchResults", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance ).Invoke( parameters, new object[] { results } );
			var worker = new Mock<RefactoringWorker>();
			worker.Setup( w => w.Parameters ).Returns( parameters );
			var dialog = new SafeDeleteDialog();
			dialog.Worker = worker.Object;
			dialog.Shown += delegate { dialog.Close(); };

			dialog.display();

			Assert.Contains( "U.TFoo.Run: 1 usage", ( (RichTextBox)dialog.Controls.Find( "txtUsages", true )[0] ).Text );
		}

		/// <summary>
		/// Rename of an operation opens the operation dialog, which fills the name, the
		/// ancestors box of a member rename and the overloads box (enabled as the class has
		/// another method of that name), and cancelling it reports false.
		/// </summary>
		[Fact]
		public void RenameOperationDialogFillsItsBoxesFromTheParameters()
		{
			var methods = new ArrayList();
			var cls = new Mock<SciClass>();
			cls.Setup( c => c.Methods ).Returns( methods );
			var run = new Mock<SciMethod>();
			run.Setup( m => m.Name ).Returns( "Run" );
			run.Setup( m => m.ContainingClass ).Returns( cls.Object );
			var overload = new Mock<SciMethod>();
			overload.Setup( m => m.Name ).Returns( "Run" );
			methods.Add( run.Object );
			methods.Add( overload.Object );
			var parameters = new RenameOperationParameters( run.Object );
			var worker = new Mock<RefactoringWorker>();
			worker.Setup( w => w.Parameters ).Returns( parameters );
			worker.Setup( w => w.Name ).Returns( "Rename" );

			var dialog = (RefactoringDialogBaseNew)Activator.CreateInstance(
				typeof( RefactoringDialogBaseNew ).Assembly.GetType( "Elrevia.Together.Refactoring.Plugins.UI.RenameOperationDialog" ), true );
			dialog.Worker = worker.Object;
			dialog.Shown += delegate { dialog.Close(); };

			Assert.False( dialog.display() );
			Assert.Equal( "Run", ( (TextBox)dialog.Controls.Find( "txtName", false )[0] ).Text );
			Assert.False( ( (CheckBox)dialog.Controls.Find( "cbAnc", false )[0] ).Enabled );
			Assert.True( ( (CheckBox)dialog.Controls.Find( "cbOverloads", false )[0] ).Enabled );
		}
	}
}
