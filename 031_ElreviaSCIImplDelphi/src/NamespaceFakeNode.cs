using System;
using System.Collections;
using Elrevia.Delphi;
using Elrevia.SCI.Impl.Common.Source;
using System.Collections.Generic;

namespace Elrevia.SCI.Impl.Delphi
{

  // base type for all namespace fake nodes ( stuff like children, fqn, sci ID, etc )
  //
  abstract class NamespaceFakeNode : Node
  {
    /// <summary>
    /// Fake nodes that stand for a namespace in the code model; subclasses supply the children and
    /// the name.
    /// </summary>
    abstract public ArrayList GetChilds();
    abstract public string GetName();
    abstract public List<Unresolved> GetNameParts();
    public NamespaceFakeNode() : base( Kind.NameSpaceFake ) { }
  }

  /// <summary>
  /// Namespace for one compiled program, unit or library. Its children are the pseudounit followed
  /// by the types declared in both sections.
  /// </summary>
  class ModuleNamespaceFakeNode : NamespaceFakeNode
  {
    // we provide this so that C# code can get at the right info
    internal CompiledNode compiledNode;

    // keep a reference so that we can work out whether this unit is 'intermediate' or not
    // (dots can mean different things ... system.types is a real unit with special behaviour,
    //  a defaultnamespace_system_types unit would not get the dot behaviour)
    //
    SourceProject sourceProject;

    // Create fake pseudounit. This must be compatible with Delphi, since Delphi
    // parser already relies on this.
    //
    UnitClassFakeNode pseudounit;

    // construct
    //
    public ModuleNamespaceFakeNode( CompiledNode compiledNode, SourceProject sourceProject )
    {
      this.compiledNode = compiledNode;
      this.startLoc = compiledNode.startLoc;
      this.endLoc = compiledNode.endLoc;
      this.markLoc = compiledNode.markLoc;
      this.sourceProject = sourceProject;
      // Now fake the 'globals <unitname> node'.
      //
      string compilenodename = GetCompileUnitName();
      // need unqualified name
      if ( compilenodename.IndexOf( '.' ) != -1 ) {
        // Only the segment after the last dot is kept, so "A.B.C" gives the pseudounit name
        // "globals C".
        compilenodename = compilenodename.Substring( compilenodename.LastIndexOf( '.' ) + 1 );
      }
      this.pseudounit = new UnitClassFakeNode( compiledNode, "globals " + compilenodename );
    }

    // GetNameParts
    //
    override public List<Unresolved> GetNameParts()
    {
      System.Collections.Generic.List<Unresolved> list = new System.Collections.Generic.List<Unresolved>();
      Node name;
      if ( this.compiledNode is Elrevia.Delphi.ProgramNode ) {
        name = ( this.compiledNode as Elrevia.Delphi.ProgramNode ).titleNode.title;
      } else {
        name = compiledNode.name;
      }
      // A dotted name is a left-nested chain of Dot nodes. It is walked from the right and then
      // reversed, so "A.B.C" gives [A, B, C].
      while ( name != null ) {
        if ( name.kind == Node.Kind.Dot ) {
          list.Add( (Unresolved)( (BinaryOp)name ).right );
          name = ( (BinaryOp)name ).left;
        } else {
          list.Add( (Unresolved)name );
          name = null;
        }
      }
      list.Reverse();
      return list;
    }

    // Initialize the subnodes of this node.
    //
    override public ArrayList GetChilds()
    {
      ArrayList subnodes = new ArrayList();

      // The pseudounit must come first, so that callers see the globals node before the types.
      subnodes.Add( pseudounit );

      NodeList interfaceDecl, mainDecl;
      NewNodeHelper.GetSectionLists( compiledNode, out interfaceDecl, out mainDecl );

      if ( interfaceDecl != null ) {
        foreach ( Node node in interfaceDecl ) {
          if ( node.kind == Node.Kind.TypeSection ) {
            NewNodeHelper.CollectTypeSectionElements( subnodes, (SectionNode)node );
          }
        }
      }

      if ( mainDecl != null ) {
        foreach ( Node node in mainDecl ) {
          if ( node.kind == Node.Kind.TypeSection ) {
            NewNodeHelper.CollectTypeSectionElements( subnodes, (SectionNode)node );
          }
        }
      }

      return subnodes;
    }

    // gets the unqualified name
    //
    private string GetCompileUnitName()
    {
      Elrevia.Delphi.Node compilename = null;
      // work out the name we need
      if ( compiledNode is Elrevia.Delphi.ProgramNode ) {
        compilename = ( compiledNode as Elrevia.Delphi.ProgramNode ).titleNode.title;
      } else {
        compilename = compiledNode.name;
      }
      return Elrevia.Delphi.Node.NameOf( compilename );
    }

    // removes the rightmost id, if any
    //
    private string RemoveRightmostID( string name )
    {
      if ( !DelphiStrings.IsDottedName( name ) ) {
        return name;
      }
      return name.Substring( 0, name.LastIndexOf( "." ) );
    }

    // Returns the name of this node
    //
    public override string GetName()
    {
      string ret = GetCompileUnitName();

      // The cast assumes the project is a DelphiProject. Outside .NET mode the plain unit name is
      // returned unchanged.
      if ( !(sourceProject as DelphiProject).IsDelphiDotNet ) {
        return ret;
      }

      string nameSpacePrefix = "";

      // If the option cannot be read, the code falls back to having no default namespace.
      try {
        nameSpacePrefix = sourceProject.platformProject.GetIDEOption( "DefaultNamespace" );
      } catch {
      }
      if ( nameSpacePrefix == null ) {
        nameSpacePrefix = "";
      }

      string compilename = "";

      // Any kind other than a program, such as a plain unit, takes the unit name.
      switch ( compiledNode.kind ) {
      case Node.Kind.SystemUnit:
      case Node.Kind.Library:
      default:
        if ( DelphiStrings.IsDottedName( ret ) ) {
          compilename = ret;
        } else if ( nameSpacePrefix != "" ) {
          compilename = nameSpacePrefix + "." + ret;
        } else {
          compilename = ret;
        }
        break;

      case Node.Kind.Program:
        if ( DelphiStrings.IsDottedName( ret ) ) {
          // A program's namespace is its name without the last segment, for example "A.B.Prog"
          // becomes "A.B". Without a dot, the default namespace is used if one is set.
          compilename = RemoveRightmostID( ret );
        } else if ( nameSpacePrefix != "" ) {
          compilename = nameSpacePrefix;
        } else {
          compilename = ret;
        }
        break;
      }
      return compilename;
    }

    public string IntermediateName
    {
      get
      {
        // This is only non-null for dotted program names in .NET mode. For example, "A.B.Prog"
        // gives "Prog".
        if ( this.compiledNode.kind == Node.Kind.Program && ( (Elrevia.SCI.Impl.Delphi.DelphiProject)sourceProject ).IsDelphiDotNet ) {
          string unitname = GetCompileUnitName();
          if ( unitname.LastIndexOf( '.' ) >= 0 ) {
            return unitname.Substring( unitname.LastIndexOf( '.' ) + 1 );
          }
        }
        return null;

      }
    }
  }
}
