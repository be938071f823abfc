/*
 * Keeps qualified objects in a Hashtable keyed by their qualified name. It is serializable so
 * OfflineCache can write it.
 */
using System;
using System.Collections;

namespace Elrevia.SCI.Impl.MSIL
{
  [Serializable]
  class QualifiedObjectCache
  {
    private Hashtable lto = new Hashtable();

    internal QualifiedObjectCache()
    {
    }

    internal void Add( SciQualified newSciQualified )
    {
      if( newSciQualified == null ) return;
      // Hashtable.Add throws ArgumentException when an object with the same qualified name is
      // already stored.
      lto.Add( newSciQualified.QualifiedName, newSciQualified );
    }

    internal SciQualified Get( string qualifiedName )
    {
      // Returns null when no object has that name.
      return (SciQualified)lto[ qualifiedName ];
    }

    internal bool Contains( string qualifiedName )
    {
      return lto.ContainsKey( qualifiedName );
    }

    internal void Remove( string qualifiedName )
    {
      if( qualifiedName == null ) return;
      lto.Remove( qualifiedName );
    }

    internal ICollection Collection
    {
      get
      {
        // A live view of the stored objects, so later Add or Remove calls show through it.
        return lto.Values;
      }
    }
  }
}
