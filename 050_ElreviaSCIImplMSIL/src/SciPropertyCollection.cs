/*
 * Holds SciProperty values in an ArrayList created on first Add. Because it is a struct, its
 * default value needs no constructor and counts as empty.
 */
using System;
using System.Collections;

using Elrevia.SCI;

namespace Elrevia.SCI.Impl.MSIL
{
  [ Serializable ]
  internal struct SciPropertyCollection
  {
    public void Add( SciProperty p )
    {
	  if( list == null )
	    list = new ArrayList();
	  list.Add( p );
    }

    public bool Contains( SciProperty p )
    {
	  if( list == null )
	    return false;
	  return list.Contains( p );
    }

    private ArrayList list;
  }
}
