using System.Collections;
using System.Collections.Generic;

namespace Elrevia.SCI.Impl.Common
{
  class ReferenceRenamer
  {
    internal static readonly AlgUtil.TwoParam COLLECT_ELEMENTS = new AlgUtil.TwoParam( collect_elements );
    readonly SciElement renamedElement;
    readonly IList<Tuples.T<SciReference, SciElement>> res = new List<Tuples.T<SciReference, SciElement>>();

    private Dictionary<SciElement, int> all = new Dictionary<SciElement, int>();
    
    internal ReferenceRenamer( SciElement e )
    {     
      renamedElement = e;
      AlgUtil.Fold( new ArrayList() { e }, all, COLLECT_ELEMENTS );
      if ( e.Project != null )
      {
        SciReferenceVisitor v = visit;
        e.Project.RootNamespace.VisitReferences( v );
        foreach ( SciProject p in SciModelAccess.Model.GetDependants( e.Project ) )
        {
          p.RootNamespace.VisitReferences( v );
        }
      }
    }

    internal void Do()
    {
      foreach ( Tuples.T<SciReference, SciElement> p in res )
      {
        if ( p.t1.ReferencedElement != p.t2 )
          p.t1.ReferencedElement = p.t2;
      }
    }

    internal IEnumerable References
    {
      get
      {
        ArrayList result = new ArrayList();
        foreach ( Tuples.T<SciReference, SciElement> p in res )
        {
          result.Add( p.t1 );
        }
        return result;
      }
    }

    private void visit( SciReference sciReference )
    {
      SciElement e = sciReference.ReferencedElement;
      IEnumerable pp = sciReference.Project.GetLanguageHelper().GetParametrizedReferenceParamets( sciReference );
      if ( pp != null )
      {
        foreach ( SciReference r in pp )
        {
          visit( r );
        }
      }
      SciElement be = e;
      while ( be is SciTemplateInstantiation )
      {
        be = ( ( SciTemplateInstantiation ) be ).InstantiatedTemplate;
      }
      while ( be is SciTemplateChildInstantiation )
      {
        be = ( SciElement ) ( ( SciTemplateChildInstantiation ) be ).InstantiatedObject;
      }

      if ( be != null && all.ContainsKey( be ) )
      {
        res.Add( new Tuples.T<SciReference, SciElement>( sciReference, e ) );
      }
    }


    private static object collect_elements( object o1, object o2 )
    {
      Dictionary<SciElement, int> result = ( Dictionary<SciElement, int> ) o1;
      if ( ( o2 is SciElement ) && !( o2 is SciParameter ) )
      {
        result[ ( SciElement ) o2 ] = 1;
      }
      if ( o2 is SciContainer )
      {
        result = ( Dictionary<SciElement, int> ) AlgUtil.Fold( ( ( SciContainer ) o2 ).Objects, result, COLLECT_ELEMENTS );
      }
      return result;
    }

  }
}
