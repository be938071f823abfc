/*
 * Derives SciProperty flags for a property-like compound member from one of its accessor methods,
 * which the compound member chooses for the given object. The accessor's access and inheritance
 * modifiers become flags. Indexer is added when the compound member reports the object as its
 * default member. As in the other property classes, the indexer getter answers by membership and
 * nothing can be set.
 */
using System;
using System.Reflection;

using Elrevia.SCI;

namespace Elrevia.SCI.Impl.MSIL
{
  [ Serializable ]
  internal class ClsPropertyPropertiesLib : SciProperties
  {
    public ClsPropertyPropertiesLib( ClsCompoundMemberLib compoundMember, object o )
	{
		_compoundMember = compoundMember;

		FillProps( o );
	}

    public bool this[ SciProperty property ]
    {
	  get
	  {
	    return properties.Contains( property );
	  }
	  set
	  {
	  }
    }

    private void FillProps( object o )
    {
	  MethodInfo mi = _compoundMember.GetAccessorToReadProps( o );
	  // Without a read accessor nothing is added, so every indexer query then answers false,
	  // including Indexer.
	  if( mi == null )
		return;

	  if( mi.IsPublic )
	    properties.Add( SciProperty.Public );
	  if( mi.IsFamily )
	    properties.Add( SciProperty.Protected );
	  if( mi.IsAssembly )
	    properties.Add( SciProperty.Internal );
	  if( mi.IsPrivate )
	    properties.Add( SciProperty.Private );
	  if( mi.IsFamilyOrAssembly )
	    properties.Add( SciProperty.ProtectedInternal );
	  if( mi.IsVirtual )
	    properties.Add( SciProperty.Virtual );
	  if( mi.IsStatic )
	    properties.Add( SciProperty.Static );
	  if( mi.IsAbstract )
	    properties.Add( SciProperty.Abstract );
	  if( mi.IsFinal )
	    properties.Add( SciProperty.Final );
	  
	  // Indexer is not among the properties that Readable lists. The indexer getter still reports
	  // it, because it reads the collection directly.
	  if( _compoundMember.IsDefault( o ) )
	    properties.Add( SciProperty.Indexer );
    }

    bool SciProperties.CanSet( SciProperty property, bool value )
    {
	  return false;
    }

    bool SciProperties.Readable( SciProperty property )
    {
	  switch( property )
	  {
		case SciProperty.Public:
		case SciProperty.Protected:
		case SciProperty.Internal:
		case SciProperty.Private:
		case SciProperty.ProtectedInternal:
		case SciProperty.Virtual:
		case SciProperty.Static:
		case SciProperty.Abstract:
		case SciProperty.Final:
		case SciProperty.Constructor:
		  return true;

		default:
		  return false;
	  }
    }

    public virtual bool Writable( SciProperty property )
    {
	  return false;
    }

//-------------------------------------
//  Private Members
//-------------------------------------
    private SciPropertyCollection properties;
    private ClsCompoundMemberLib _compoundMember;

  }
}
