using System.Collections;
using System.Collections.Generic;
using Elrevia.SCI;
using Moq;
using Xunit;
using com.elrevia.refactoring.api;
using com.elrevia.refactoring.service;
using com.elrevia.refactoring.service.inheritance;

namespace com.elrevia.refactoring.service.Tests
{
	public class InheritanceSearcherTests
	{
		private class Model
		{
			internal Dictionary<SciClass, List<SciClass>> parents = new Dictionary<SciClass, List<SciClass>>();

			internal SciClass cls( string name, SciProject project, params SciClass[] bases )
			{
				var m = new Mock<SciClass>();
				SciClass c = m.Object;
				parents[c] = new List<SciClass>( bases );
				m.Setup( x => x.Name ).Returns( name );
				m.Setup( x => x.Project ).Returns( project );
				m.Setup( x => x.Classes ).Returns( new ArrayList() );
				m.Setup( x => x.Inheritances ).Returns( () => inheritances( c ) );
				return c;
			}

			private IEnumerable inheritances( SciClass c )
			{
				var list = new ArrayList();
				foreach ( SciClass b in parents[c] )
				{
					var inh = new Mock<SciInheritance>();
					inh.Setup( x => x.ReferencedElement ).Returns( b );
					list.Add( inh.Object );
				}
				return list;
			}
		}

		private static Mock<SciProject> project( ArrayList classes, ArrayList namespaces )
		{
			var root = new Mock<SciNamespace>();
			root.Setup( x => x.Classes ).Returns( classes );
			root.Setup( x => x.Namespaces ).Returns( namespaces );
			var p = new Mock<SciProject>();
			p.Setup( x => x.RootNamespace ).Returns( root.Object );
			return p;
		}

		private static SciNamespace ns( params SciClass[] classes )
		{
			var n = new Mock<SciNamespace>();
			n.Setup( x => x.Classes ).Returns( new ArrayList( classes ) );
			n.Setup( x => x.Namespaces ).Returns( new ArrayList() );
			return n.Object;
		}

		private static string dump( InheritanceNode node )
		{
			string s = node.SciClass.Name;
			if ( node.ChildNodes.Count > 0 )
			{
				var parts = new List<string>();
				foreach ( InheritanceNode child in node.ChildNodes )
					parts.Add( dump( child ) );
				parts.Sort();
				s += "(" + string.Join( ",", parts ) + ")";
			}
			return s;
		}

		[Fact]
		public void DescendantsTreeOfTheClassOfASelectedMember()
		{
			var model = new Model();
			var classes = new ArrayList();
			var namespaces = new ArrayList();
			var p = project( classes, namespaces );
			SciClass a = model.cls( "A", p.Object );
			SciClass b = model.cls( "B", p.Object, a );
			SciClass c = model.cls( "C", p.Object, b );
			SciClass d = model.cls( "D", p.Object, a );
			SciClass other = model.cls( "Other", p.Object );
			classes.Add( a );
			classes.Add( c );
			classes.Add( other );
			namespaces.Add( ns( b, d ) );
			var member = new Mock<SciMember>();
			member.Setup( x => x.ContainingClass ).Returns( a );

			InheritanceSearcher searcher = InheritanceSearcherManager.Instance.getDescendantsSearcher(
				new RefactoringInvocationContext( new SciObject[] { member.Object } ) );
			InheritanceNode root = searcher.getDescendantsTree( searcher.TargetClass );

			Assert.Same( a, searcher.TargetClass );
			Assert.Equal( "A(B(C),D)", dump( root ) );
			Assert.Same( root, Assert.Single( searcher.Roots ) );
		}

		[Fact]
		public void DescendantsAreFoundInDependantProjects()
		{
			var model = new Model();
			var classes = new ArrayList();
			var p = project( classes, new ArrayList() );
			var otherClasses = new ArrayList();
			var dependant = project( otherClasses, new ArrayList() );
			SciClass a = model.cls( "A", p.Object );
			classes.Add( a );
			otherClasses.Add( model.cls( "E", dependant.Object, a ) );
			var sciModel = new Mock<SciModel>();
			sciModel.Setup( x => x.GetDependants( p.Object ) ).Returns( new ArrayList { dependant.Object } );
			sciModel.Setup( x => x.GetDependants( dependant.Object ) ).Returns( new ArrayList { p.Object } );
			TestModelAccess.Set( sciModel.Object );
			try
			{
				InheritanceSearcher searcher = InheritanceSearcherManager.Instance.getDescendantsSearcher(
					new RefactoringInvocationContext( new SciObject[] { a } ) );
				Assert.Equal( "A(E)", dump( searcher.getDescendantsTree( a ) ) );
			}
			finally
			{
				TestModelAccess.Set( null );
			}
		}

		[Fact]
		public void CircularAncestorsEnd()
		{
			var model = new Model();
			var p = project( new ArrayList(), new ArrayList() );
			SciClass x = model.cls( "X", p.Object );
			SciClass y = model.cls( "Y", p.Object, x );
			model.parents[x].Add( y );

			InheritanceSearcher searcher = InheritanceSearcherManager.Instance.getDescendantsSearcher(
				new RefactoringInvocationContext( new SciObject[] { x } ) );

			Assert.Equal( "X(Y)", dump( searcher.getAncestorsTree( x ) ) );
		}

		[Fact]
		public void ClassAtTheEditorPositionIsTheTarget()
		{
			var p = project( new ArrayList(), new ArrayList() );
			SciClass a = new Model().cls( "A", p.Object );
			var file = new Mock<SciFile>();
			file.Setup( f => f.ObjectAtPosition( SciObjectAtPositionLevel.Class, 42 ) ).Returns( a );

			InheritanceSearcher searcher = InheritanceSearcherManager.Instance.getDescendantsSearcher(
				new RefactoringInvocationContext( file.Object, 42, 42 ) );

			Assert.Same( a, searcher.TargetClass );
		}

		[Fact]
		public void ContextWithoutClassIsRefused()
		{
			TestI18n.Install();
			var nsObject = new Mock<SciNamespace>();

			var e = Assert.Throws<RefactoringException>( () => InheritanceSearcherManager.Instance.getDescendantsSearcher(
				new RefactoringInvocationContext( new SciObject[] { nsObject.Object } ) ) );

			Assert.Equal( "hierarchy.err.noclass", e.Message );
			Assert.True( e.doesNeedReport() );
		}
	}

	internal class TestModelAccess : SciModelAccess
	{
		internal static void Set( SciModel model )
		{
			SetModel( model );
		}
	}

	/// <summary>
	/// Gives back the key, so tests see which text was asked for.
	/// </summary>
	internal class TestI18n : I18n
	{
		internal static void Install()
		{
			setInstance( new TestI18n() );
		}

		public override string loadString( string key ) { return key; }
		public override string loadString( string key, params object[] args ) { return key; }
		public override string loadString( string key, object arg ) { return key; }
		public override string loadString( string key, object arg1, object arg2 ) { return key; }
		public override string loadString( string key, object arg1, object arg2, object arg3 ) { return key; }
		public override char loadChar( string key, char defaultChar ) { return defaultChar; }
		public override char loadChar( string key ) { return '\0'; }
	}
}
