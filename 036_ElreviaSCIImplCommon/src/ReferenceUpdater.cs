/*
 * Copies reference targets from one element to another by pairing references by position. Collect
 * lists the targets of the qualifying references in the source, and Sync walks the destination's
 * qualifying references in order, giving each the next listed target. Collect must run before
 * Sync, because Sync consumes the enumerator that Collect stores. A reference qualifies when it is
 * not a SourceReferenceEx or has UpdateNeeded set. Map lets subclasses substitute targets.
 */
using System;
using System.Collections;

namespace Elrevia.SCI.Impl.Common
{
  public class ReferenceUpdater
  {
    /// <summary>
    /// Targets gathered by Collect, in visiting order. The enumerator below walks this list during
    /// Sync.
    /// </summary>
    private ArrayList list;
    private IEnumerator en;

    public void SynchronizeReferences( SciElement source, SciElement dest )
    {
      Collect( source );
      Sync( dest );
    }

    public void Sync( SciElement dest )
    {
      // Only references in declarations are visited, matching the flag Collect passes.
      dest.VisitReferences( second, true );
    }

    public void Collect( SciElement source )
    {
      list = new ArrayList();
      source.VisitReferences( first, true );
      // The list is not changed after this point, so the enumerator stays valid through Sync.
      en = list.GetEnumerator();
      en.Reset();
    }

    private void first( SciReference r )
    {
      if ( !( r is Ext.SourceReferenceEx ) || ( ( Ext.SourceReferenceEx ) r ).UpdateNeeded )
      {
        // Null targets are also added so positions stay aligned with the destination. second skips
        // them.
        list.Add( r.ReferencedElement );
      }
    }
    protected virtual SciElement Map( SciElement e )
    {
      return e;
    }
    private void second( SciReference r )
    {
      if ( !( r is Ext.SourceReferenceEx ) || ( ( Ext.SourceReferenceEx ) r ).UpdateNeeded )
      {
        // Source targets A, B, C and destination references x, y, z pair as x with A, y with B and
        // z with C. Any destination references beyond the source's count keep their targets.
        if ( en.MoveNext() )
        {
          SciElement v = ( SciElement ) en.Current;
          if ( v != null )
          {
            SciElement mapped = Map( v );
            // Template non-specialized parameters are never assigned, and the reference must also
            // accept the mapped target.
            if ( !( mapped is SciTemplateNonSpecializedParameter ) )
            {
              if ( r.CanSetReferencedElement( mapped ) )
              {
                r.ReferencedElement = mapped;
              }
            }
          }
        }
      }
    }
  }

  public class MapReferenceUpdater : ReferenceUpdater
  {
    private Hashtable map;
    public MapReferenceUpdater( Hashtable map )
    {
      this.map = map;
    }
    protected override SciElement Map( SciElement e )
    {
      // Elements that are not in the map pass through unchanged. Lookup uses the elements' Equals
      // and GetHashCode.
      if ( map.Contains( e ) )
      {
        return ( SciElement ) map[ e ];
      }
      return e;
    }
  }

}
