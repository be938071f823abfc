/*
 * Records the modifiers of one reflected method or constructor as SciProperty flags, computed once
 * from the MethodBase when the object is built. The indexer getter answers by membership in that
 * set. The explicit SciProperties members describe which properties may be queried and refuse
 * every change.
 */
using System;
using System.Reflection;

using Elrevia.SCI;

namespace Elrevia.SCI.Impl.MSIL
{
  [ Serializable ]
  internal class ClsMethodPropertiesLib : SciProperties
  {
    public ClsMethodPropertiesLib( ClsMethodLib m, MethodBase mb )
    {
      _method = m;

      FillProp( mb );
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

    /// <summary>
    /// Virtual, Abstract and Final are tested separately, so a method can carry several at once; a
    /// sealed override, for example, is both Virtual and Final.
    /// </summary>
    private void FillProp( MethodBase mb )
    {
	  if( mb.IsPublic )
	    properties.Add( SciProperty.Public );
	  if( mb.IsFamily )
	    properties.Add( SciProperty.Protected );
	  if( mb.IsAssembly )
	    properties.Add( SciProperty.Internal );
	  if( mb.IsPrivate )
	    properties.Add( SciProperty.Private );
	  if( mb.IsFamilyOrAssembly )
	    properties.Add( SciProperty.ProtectedInternal );
	  if( mb.IsVirtual )
	    properties.Add( SciProperty.Virtual );
	  if( mb.IsStatic )
	    properties.Add( SciProperty.Static );
	  if( mb.IsAbstract )
	    properties.Add( SciProperty.Abstract );
	  if( mb.IsFinal )
	    properties.Add( SciProperty.Final );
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
		// Constructor, Destructor and Member are reported as readable, but FillProp never adds
		// them, so the indexer answers false for these three.
		case SciProperty.Constructor:
		case SciProperty.Destructor:
		case SciProperty.Member:
		  return true;

		default:
		  return false;
	  }
    }

    bool SciProperties.Writable( SciProperty property )
    {
	  return false;
    }

//-------------------------------------
//  Private Members
//-------------------------------------
    private SciPropertyCollection properties;
    private ClsMethodLib _method;

  }
}
