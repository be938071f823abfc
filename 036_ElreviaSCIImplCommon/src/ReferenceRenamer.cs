/*
 * Finds every reference that points into a given element or anything nested in it, and can later
 * reassert those targets. The constructor gathers the element and its contents into a set. It then
 * visits all references in the element's project and in each project that depends on it, recording
 * each match together with the element it resolved to at that moment. Do compares each reference's
 * current target with the recorded one and sets it back where they differ. References exposes the
 * recorded references.
 */
using System.Collections;
using System.Collections.Generic;

namespace Elrevia.SCI.Impl.Common
{
  class ReferenceRenamer
  {
    /// <summary>
    /// Fold step shared by the constructor and by its own recursion into containers.
    /// </summary>
    internal static readonly AlgUtil.TwoParam COLLECT_ELEMENTS = new AlgUtil.TwoParam( collect_elements );
    readonly SciElement renamedElement;
    /// <summary>
    /// Pairs of each matching reference and the target it resolved to during construction, in
    /// visiting order.
    /// </summary>
    readonly IList<Tuples.T<SciReference, SciElement>> res = new List<Tuples.T<SciReference, SciElement>>();

    /// <summary>
    /// Used as a set, with the value always 1. Lookups use each element's Equals and GetHashCode.
    /// </summary>
    private Dictionary<SciElement, int> all = new Dictionary<SciElement, int>();
    
    internal ReferenceRenamer( SciElement e )
    {     
      renamedElement = e;
      // Folding a one-item list adds e and, through collect_elements, everything nested in it.
      AlgUtil.Fold( new ArrayList() { e }, all, COLLECT_ELEMENTS );
      // Without a project nothing is visited, so res stays empty and Do changes nothing.
      if ( e.Project != null )
      {
        SciReferenceVisitor v = visit;
        e.Project.RootNamespace.VisitReferences( v );
        // References from dependant projects are visited as well, since they too can point into
        // the element.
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
        // The target is written only when it has changed, leaving references that still resolve
        // untouched.
        if ( p.t1.ReferencedElement != p.t2 )
          p.t1.ReferencedElement = p.t2;
        // One that still resolves keeps its text, but the name of an element that is a reference (an
        // inheritance's link) ends with the renamed one's: it is told changed, as a rewritten one is.
        else if ( p.t1 is SciElement )
          ( ( Source.SourceProject ) p.t1.Project ).CurrentProjectChange.FixChanged( ( SciElement ) p.t1 );
      }
    }

    /// <summary>
    /// Returns a new list on each read, in the order the references were found.
    /// </summary>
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

    /// <summary>
    /// Parametrized reference parameters are visited first, so argument references are recorded
    /// before the reference that contains them.
    /// </summary>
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
      // Unwraps instantiations down to the template, then template children down to their
      // instantiated object. A constructor of an instantiated class therefore matches the class's
      // element in the set.
      SciElement be = e;
      while ( be is SciTemplateInstantiation )
      {
        be = ( ( SciTemplateInstantiation ) be ).InstantiatedTemplate;
      }
      while ( be is SciTemplateChildInstantiation )
      {
        be = ( SciElement ) ( ( SciTemplateChildInstantiation ) be ).InstantiatedObject;
      }

      // be can become null when an instantiated object is null. Such references are not recorded.
      if ( be != null && all.ContainsKey( be ) )
      {
        // The original target e is stored rather than the unwrapped be, so Do restores the
        // instantiation-level target.
        res.Add( new Tuples.T<SciReference, SciElement>( sciReference, e ) );
      }
    }


    /// <summary>
    /// Parameters are left out of the set but containers are always descended into. A container
    /// that is also an element is both added and descended into.
    /// </summary>
    private static object collect_elements( object collected, object item )
    {
      Dictionary<SciElement, int> result = ( Dictionary<SciElement, int> ) collected;
      if ( ( item is SciElement ) && !( item is SciParameter ) )
      {
        result[ ( SciElement ) item ] = 1;
      }
      if ( item is SciContainer )
      {
        result = ( Dictionary<SciElement, int> ) AlgUtil.Fold( ( ( SciContainer ) item ).Objects, result, COLLECT_ELEMENTS );
      }
      return result;
    }

  }
}
