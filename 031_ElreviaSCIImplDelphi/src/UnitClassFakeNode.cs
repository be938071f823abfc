/*
 * Acts as the fake "globals" pseudo-class of a unit or program. It copies location and comment
 * from the compiled node and, on the first GetChilds call, gathers global declarations from the
 * interface and main sections plus the unit's init section. That list is then cached.
 */
using Elrevia.Delphi;
using System.Collections;


namespace Elrevia.SCI.Impl.Delphi
{
  class UnitClassFakeNode : Elrevia.Delphi.Node
  {
    /// <summary>
    /// Filled once and returned as-is afterwards, so later changes to the compiled node are not
    /// reflected.
    /// </summary>
    private ArrayList cashed;
    internal Elrevia.Delphi.CompiledNode compiled;
    /// <summary>
    /// ModuleNamespaceFakeNode passes "globals " plus the unqualified unit name, for example
    /// "globals Classes".
    /// </summary>
    internal string name;

    internal UnitClassFakeNode( Elrevia.Delphi.CompiledNode compiled, string name )
      : base( Kind.UnitClassFake ) {
      this.startLoc = compiled.startLoc;
      this.endLoc = compiled.endLoc;
      this.markLoc = compiled.markLoc;
      this.compiled = compiled;
      this.name = name;
      this.comment = compiled.comment;
    }

    internal ArrayList GetChilds() {
      if ( this.cashed != null ) {
        return this.cashed;
      }
      cashed = new ArrayList();
      NodeList interfaceDecl, mainDecl;
      NewNodeHelper.GetSectionLists( compiled, out interfaceDecl, out mainDecl );
      if ( interfaceDecl != null ) {
        NewNodeHelper.CollectGlobalDeclarations( cashed, interfaceDecl, false, null );
      }
      if ( mainDecl != null ) {
        // The main section is passed the interface list and true, while the interface pass gets
        // false and null.
        NewNodeHelper.CollectGlobalDeclarations( cashed, mainDecl, true, interfaceDecl );
      }

      if ( compiled is Elrevia.Delphi.UnitNode ) {
        //add init and final sections
        Elrevia.Delphi.InitSection node = NewNodeHelper.GetInitSection( (Elrevia.Delphi.UnitNode)compiled );
        if ( node != null ) {
          if ( node.init != null ) {
            // The same InitSection node is appended for init and again for final, so a unit with
            // both parts lists it twice.
            cashed.Add( node );
          }
          if ( node.final != null ) {
            cashed.Add( node );
          }
        }
      }

      return cashed;
    }
  }
}
