using System.Collections;
using System.Collections.Generic;
using Elrevia.SCI;
using Moq;
using Xunit;
using com.elrevia.refactoring.api;
using com.elrevia.refactoring.plugins.changer;
using com.elrevia.refactoring.plugins.inline;
using com.elrevia.refactoring.plugins.rename;
using com.elrevia.refactoring.plugins.searcher.references;
using com.elrevia.refactoring.plugins.sfu;
using com.elrevia.refactoring.plugins.util;
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.service;
using com.elrevia.refactoring.service.sfu;
using com.elrevia.refactoring.service.ui;

namespace com.elrevia.refactoring.plugins.Tests
{
	/// <summary>
	/// The refactorings on a source model faked with Moq. One class, as the tests set the
	/// service's static instances.
	/// </summary>
	public class RefactoringTests
	{
		public RefactoringTests()
		{
			I18n.setInstance( new KeyI18n() );
		}

		private static Mock<SciProject> delphiProject()
		{
			var helper = new Mock<SciLanguageHelper>();
			helper.Setup( h => h.IsValidIdentifier( It.IsAny<string>() ) ).Returns( ( string s ) => s.Length > 0 && char.IsLetter( s[0] ) && s.IndexOf( ' ' ) < 0 );
			var project = new Mock<SciProject>();
			project.Setup( p => p.Language ).Returns( SciLanguage.Delphi );
			project.Setup( p => p.GetLanguageHelper() ).Returns( helper.Object );
			return project;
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
		/// Rename of a class: the action runs the worker through the dialog registered for its
		/// parameters; the worker refuses a name another class of the unit has (in any case)
		/// and an invalid one, and takes a free one.
		/// </summary>
		[Fact]
		public void RenameClassChecksTheNewNameAgainstTheClassesOfItsNamespace()
		{
			var project = delphiProject();
			var classes = new ArrayList();
			var ns = new Mock<SciNamespace>();
			ns.Setup( n => n.Classes ).Returns( classes );
			var target = delphiClass( "TFoo", project.Object, classes );
			target.Setup( c => c.ContainingNamespace ).Returns( ns.Object );
			delphiClass( "TBar", project.Object, classes );
			var factory = new DialogFactory();
			RefactoringManager.Instance = factory;

			IAction action = new Rename().getAction( new RefactoringInvocationContext( new SciObject[] { target.Object } ) );
			Assert.True( action.Enabled );
			action.actionPerformed();

			RefactoringWorker worker = factory.Worker;
			var parameters = (RenameParameters)worker.Parameters;
			Assert.Same( target.Object, parameters.ElementToRename );
			parameters.NewName = "tbar";
			Assert.False( worker.checkParameters() );
			parameters.NewName = "1st";
			Assert.False( worker.checkParameters() );
			parameters.NewName = "TFoo";
			Assert.False( worker.checkParameters() );
			parameters.NewName = "TBaz";
			Assert.True( worker.checkParameters() );
			Assert.Equal( State.INITIAL, worker.getState() );
		}

		/// <summary>
		/// A read-only element gets a disabled action that, run anyway, says why.
		/// </summary>
		[Fact]
		public void RenameOfAReadOnlyElementOnlyTellsWhy()
		{
			var cls = delphiClass( "TFoo", delphiProject().Object, new ArrayList() );
			cls.Setup( c => c.ReadOnly ).Returns( true );
			var box = new Mock<MessageBox>();
			var ui = new Mock<UiFactory>();
			ui.Setup( u => u.createMessageBox() ).Returns( box.Object );
			UiFactoryAccess.Factory = ui.Object;

			IAction action = new Rename().getAction( new RefactoringInvocationContext( new SciObject[] { cls.Object } ) );
			Assert.False( action.Enabled );
			action.actionPerformed();
			box.VerifySet( b => b.Message = "comonErrors.readonly" );
			box.Verify( b => b.show() );
		}

		/// <summary>
		/// Inline Variable is offered for a Delphi variable in a writable file, not for one of
		/// another language.
		/// </summary>
		[Fact]
		public void InlineVariableIsOfferedForDelphiVariablesOnly()
		{
			var file = new Mock<SciFile>();
			var var = new Mock<SciVariable>();
			var.Setup( v => v.Kind ).Returns( SciElementKind.SciVARIABLE );
			var.Setup( v => v.ContainingFile ).Returns( file.Object );
			var.Setup( v => v.Language ).Returns( SciLanguage.Delphi );
			var context = new RefactoringInvocationContext( new SciObject[] { var.Object } );
			Assert.True( new InlineVariable().getAction( context ).Enabled );

			var.Setup( v => v.Language ).Returns( SciLanguage.CPP );
			Assert.False( new InlineVariable().getAction( context ).Enabled );
		}

		/// <summary>
		/// Introduce Variable on a selection holding no expression stops before its dialog and
		/// tells the user why.
		/// </summary>
		[Fact]
		public void IntroduceVariableOnAnEmptySelectionReportsIt()
		{
			var file = new Mock<SciFile>();
			file.Setup( f => f.GetText() ).Returns( "x :=    ;" );
			var box = new Mock<MessageBox>();
			var ui = new Mock<UiFactory>();
			ui.Setup( u => u.createMessageBox() ).Returns( box.Object );
			UiFactoryAccess.Factory = ui.Object;
			var factory = new DialogFactory();
			RefactoringManager.Instance = factory;

			IAction action = new com.elrevia.refactoring.plugins.introduce.IntroduceVariable().getAction( new RefactoringInvocationContext( file.Object, 4, 7 ) );
			Assert.True( action.Enabled );
			action.actionPerformed();

			box.VerifySet( b => b.Message = "SelectedExpressionSearcher.EmptySelection" );
			box.Verify( b => b.setType( MBType.ERROR ) );
			Assert.Null( factory.Worker );
		}

		/// <summary>
		/// Edits of one routine body are applied together on commit: the body is built again
		/// from its text with each edited range replaced.
		/// </summary>
		[Fact]
		public void TextualChangerRebuildsTheBodyWithAllEdits()
		{
			// body "begin x := a + a; end" at file offset 100
			string bodyText = "begin x := a + a; end";
			var factory = new Mock<SciGenericFactory>();
			var newBody = new Mock<SciCodeBlock>();
			string built = null;
			factory.Setup( f => f.NewCodeBlock( It.IsAny<string>() ) ).Callback( ( string t ) => built = t ).Returns( newBody.Object );
			var project = new Mock<SciProject>();
			project.Setup( p => p.GetGenericFactory() ).Returns( factory.Object );
			var body = new Mock<SciCodeBlock>();
			body.Setup( b => b.Positions ).Returns( new SciTextPositions( 100, 100 + bodyText.Length ) );
			body.Setup( b => b.GetText() ).Returns( bodyText );
			var routine = new Mock<SciMethod>();
			routine.Setup( r => r.Body ).Returns( body.Object );
			routine.Setup( r => r.Project ).Returns( project.Object );
			body.Setup( b => b.Owner ).Returns( routine.Object );

			var changer = new TextualChanger();
			changer.changeTextInBody( reference( body.Object, 115, 116 ), "b" );
			changer.changeTextInBody( reference( body.Object, 111, 112 ), "(c)" );
			Assert.Null( built );
			changer.commit();

			Assert.Equal( "begin x := (c) + b; end", built );
			routine.VerifySet( r => r.Body = newBody.Object );
		}

		private static SciReference reference( SciCodeBlock owner, int start, int end )
		{
			var refer = new Mock<SciReference>();
			refer.Setup( r => r.Owner ).Returns( owner );
			refer.Setup( r => r.Positions ).Returns( new SciTextPositions( start, end ) );
			return refer.Object;
		}

		/// <summary>
		/// A qualified reference is split into one reference per name it can resolve, outward
		/// from the element, each over its own text.
		/// </summary>
		[Fact]
		public void QualifiedReferenceIsSplitIntoItsNames()
		{
			var ns = new Mock<SciNamespace>();
			ns.Setup( n => n.Name ).Returns( "Unit1" );
			var cls = new Mock<SciClass>();
			cls.Setup( c => c.Name ).Returns( "TFoo" );
			cls.Setup( c => c.ContainingNamespace ).Returns( ns.Object );
			var method = new Mock<SciMethod>();
			method.Setup( m => m.Name ).Returns( "Run" );
			method.Setup( m => m.ContainingClass ).Returns( cls.Object );
			var refer = new Mock<SciReference>();
			refer.Setup( r => r.ReferenceText ).Returns( "unit1.TFoo.Run" );
			refer.Setup( r => r.ReferencedElement ).Returns( method.Object );
			refer.Setup( r => r.Language ).Returns( SciLanguage.Delphi );
			refer.Setup( r => r.Positions ).Returns( new SciTextPositions( 40, 54 ) );

			SciReference[] parts = ReferenceAnalyzer.analyzeAndSplitReference( refer.Object );

			Assert.Equal( 3, parts.Length );
			Assert.Same( ns.Object, parts[0].ReferencedElement );
			Assert.Equal( "unit1", parts[0].ReferenceText );
			Assert.Equal( new SciTextPositions( 51, 54 ), parts[2].Positions );
			Assert.Same( method.Object, parts[2].ReferencedElement );
			Assert.Same( refer.Object, ( (SplitReference)parts[1] ).OriginalReference );
		}

		/// <summary>
		/// A reference whose text is not the text at its positions is kept whole.
		/// </summary>
		[Fact]
		public void ReferenceWithOtherTextThanItsRangeIsNotSplit()
		{
			var cls = new Mock<SciClass>();
			cls.Setup( c => c.Name ).Returns( "TFoo" );
			var refer = new Mock<SciReference>();
			refer.Setup( r => r.ReferenceText ).Returns( "Unit1.TFoo" );
			refer.Setup( r => r.ReferencedElement ).Returns( cls.Object );
			refer.Setup( r => r.Positions ).Returns( new SciTextPositions( 40, 44 ) );

			Assert.Same( refer.Object, Assert.Single( ReferenceAnalyzer.analyzeAndSplitReference( refer.Object ) ) );
		}

		/// <summary>
		/// The search-for-usages results: references, overriding members and derived classes,
		/// a derived class shown by its first part, each found once.
		/// </summary>
		[Fact]
		public void SfuResultSetSortsWhatTheSearchFound()
		{
			var file = new Mock<SciFile>();
			file.Setup( f => f.GetText() ).Returns( "unit a;\n  x := Foo;\nend." );
			file.Setup( f => f.TimeStamp ).Returns( 7 );
			var target = new Mock<SciMember>();
			var refer = new Mock<SciReference>();
			refer.Setup( r => r.ContainingFile ).Returns( file.Object );
			refer.Setup( r => r.Positions ).Returns( new SciTextPositions( 15, 18 ) );
			var overriding = new Mock<SciMember>();
			var part = new Mock<SciClassPart>();
			var derived = new Mock<SciClass>();
			derived.Setup( c => c.Parts ).Returns( new List<SciClassPart> { part.Object } );
			var baseClass = new Mock<SciClass>();
			var results = new ReferenceSearchResults();
			results.addReference( refer.Object, target.Object );
			results.addReference( refer.Object, target.Object );
			results.addOverride( overriding.Object, target.Object );
			results.addDerived( derived.Object, baseClass.Object );

			var set = new SfuResultSetImpl( new SfuParameters(), results, true );

			SfuResult usage = (SfuResult)Assert.Single( (IEnumerable)set.ReferenceSearchResults );
			Assert.Equal( ResultKind.REFERENCE, usage.Kind );
			Assert.Equal( "x := Foo;", usage.Text );
			Assert.Equal( 7, usage.TimeStamp );
			Assert.Same( target.Object, usage.ReferencedElement );
			Assert.Same( overriding.Object, ( (SfuResult)Assert.Single( (IEnumerable)set.OverridesSearchResults ) ).SciObject );
			SfuResult drv = (SfuResult)Assert.Single( (IEnumerable)set.DerivedSearchResults );
			Assert.Same( part.Object, drv.SciObject );
			Assert.Same( baseClass.Object, drv.ReferencedElement );
			Assert.True( set.Cancelled );
		}

		/// <summary>
		/// Visibilities order from strict private to public; Delphi members get Delphi's own
		/// private and protected.
		/// </summary>
		[Fact]
		public void VisibilitiesOfDelphiMembersSortFromNarrowestToWidest()
		{
			SciElement strictPrivate = member( SciProperty.StrictPrivate );
			SciElement prot = member( SciProperty.Protected );
			SciElement pub = member( SciProperty.Public );
			SciElement[] members = { prot, pub, strictPrivate };

			Assert.Same( Visibility.STRICT_PRIVATE, SciTools.getMinVisibility( members, Visibility.PUBLIC ) );
			Assert.Same( Visibility.PUBLIC, SciTools.getMaxVisibility( members, Visibility.PRIVATE ) );
			Assert.Same( Visibility.DELPHI_PROTECTED, Visibility.getVisibililtyByElement( prot ) );
			Assert.True( Visibility.DELPHI_PROTECTED.match( prot ) );
			Assert.Same( Visibility.PRIVATE, SciTools.getMaxVisibility( new SciElement[0], Visibility.PRIVATE ) );
		}

		/// <summary>
		/// A deep search covers the projects that use the element's project and, in turn, the
		/// projects that use those.
		/// </summary>
		[Fact]
		public void DeepSearchCoversTheProjectsThatUseAProjectThatUsesTheElementsOwn()
		{
			var own = delphiProject();
			var user = delphiProject();
			var userOfUser = delphiProject();
			var model = new Mock<SciModel>();
			model.Setup( m => m.GetDependants( own.Object ) ).Returns( new ArrayList { user.Object } );
			model.Setup( m => m.GetDependants( user.Object ) ).Returns( new ArrayList { userOfUser.Object } );
			model.Setup( m => m.GetDependants( userOfUser.Object ) ).Returns( new ArrayList() );
			ModelAccess.Set( model.Object );
			var roots = new Dictionary<SciProject, SciNamespace>();
			var gate = new Mock<com.elrevia.refactoring.gate.SciGate>();
			gate.Setup( g => g.getRootNamespace( It.IsAny<SciProject>() ) ).Returns( ( SciProject p ) => roots[p] = new Mock<SciNamespace>().Object );
			com.elrevia.refactoring.gate.SciGateAccess.Gate = gate.Object;
			var cls = delphiClass( "TFoo", own.Object, new ArrayList() );

			var found = SciHelper.getProjectRootsToSearchIn( new SciObject[] { cls.Object }, true );

			Assert.Equal( 3, found.Count );
			Assert.Contains( roots[userOfUser.Object], found );
		}

		/// <summary>
		/// The set support's clone keeps its own elements; two dictionaries, or their
		/// enumerators, are equal only when every key and value is.
		/// </summary>
		[Fact]
		public void SupportClassClonesASetApartAndComparesEveryEntry()
		{
			var set = new SupportClass.HashSetSupport( new[] { "a", "b" } );
			var clone = (SupportClass.HashSetSupport)set.Clone();
			clone.Remove( "a" );
			Assert.Equal( new object[] { "a", "b" }, set.ToArray() );

			var source = new SortedList { { 1, "a" }, { 2, "b" } };
			Assert.False( SupportClass.EqualsSupport.Equals( source.GetEnumerator(), new SortedList { { 1, "a" }, { 2, "c" } }.GetEnumerator() ) );
			Assert.False( SupportClass.EqualsSupport.Equals( source, (IDictionary)new Hashtable { { 1, "a" }, { 2, "c" } } ) );
			Assert.True( SupportClass.EqualsSupport.Equals( source, (IDictionary)new Hashtable { { 1, "a" }, { 2, "b" } } ) );
		}

		/// <summary>
		/// Max, Min and Sort take any list, not only an ArrayList, and a read-only one is still
		/// refused; a formatter's clone is changed apart from the original.
		/// </summary>
		[Fact]
		public void SupportClassSortsAnyListAndClonesAFormatterApart()
		{
			var set = new SupportClass.HashSetSupport<string> { "b", "c", "a" };
			Assert.Equal( "c", SupportClass.CollectionsSupport.Max( set, null ) );
			Assert.Equal( "a", SupportClass.CollectionsSupport.Min( set, null ) );
			SupportClass.CollectionsSupport.Sort( set, null );
			Assert.Equal( new[] { "a", "b", "c" }, set.ToArray() );
			Assert.Throws<System.NotSupportedException>( () => SupportClass.CollectionsSupport.Sort( ArrayList.ReadOnly( new ArrayList() ), null ) );

			var format = SupportClass.TextNumberFormat.getTextNumberInstance();
			var clone = (SupportClass.TextNumberFormat)format.Clone();
			clone.setMaximumFractionDigits( 0 );
			Assert.Equal( 3, format.MaxFractionDigits );
		}

		private class ModelAccess : SciModelAccess
		{
			internal static void Set( SciModel model ) { SetModel( model ); }
		}

		private static SciElement member( SciProperty visibility )
		{
			var props = new Mock<SciProperties>();
			props.Setup( p => p.Readable( It.IsAny<SciProperty>() ) ).Returns( true );
			props.Setup( p => p[visibility] ).Returns( true );
			var element = new Mock<SciMember>();
			element.Setup( e => e.SciProperties ).Returns( props.Object );
			element.Setup( e => e.Language ).Returns( SciLanguage.Delphi );
			return element.Object;
		}

		/// <summary>
		/// Catches the worker the refactoring hands to its dialog; the dialog is cancelled.
		/// </summary>
		private class DialogFactory : RefactoringManager, RefactoringDialogFactory
		{
			internal RefactoringWorker Worker;

			public override IRefactoring[] getRefactoringList()
			{
				return new IRefactoring[0];
			}

			public RefactoringDialog createRefactoringDialog( RefactoringParameters parameters )
			{
				var dialog = new Mock<RefactoringDialog>();
				dialog.SetupSet( d => d.Worker = It.IsAny<RefactoringWorker>() ).Callback( ( RefactoringWorker w ) => Worker = w );
				dialog.Setup( d => d.display() ).Returns( false );
				return dialog.Object;
			}
		}

		/// <summary>
		/// Gives back the key, so tests see which text was asked for.
		/// </summary>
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
	}
}
