/*
 * Collects the modifiers of one reflected field into a set of SciProperty flags once, at
 * construction, and answers membership queries from that set. The constructor reads the FieldInfo
 * flags and the volatile marker into the collection. The indexer getter then only checks
 * membership, and the explicit SciProperties members report each listed property as readable but
 * none as settable or writable.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

using Elrevia.SCI;

namespace Elrevia.SCI.Impl.MSIL
{
  [ Serializable ]
  internal class ClsFieldPropertiesLib : SciProperties
  {
    public ClsFieldPropertiesLib( ClsFieldLib field, FieldInfo fi )
    {
	  _field = field;

	  FillPropertiesCollection( fi );
	}

    public bool this[ SciProperty property ]
    {
	  get
	  {
	    // Answers only from the set filled by the constructor, so any property that was never
	    // added reads as false.
	    return properties.Contains( property );
	  }
	  set
	  {
	  }
    }

    private void FillPropertiesCollection( FieldInfo fi )
    {
	  if( fi.IsPublic )
	    properties.Add( SciProperty.Public );
	  if( fi.IsFamily )
	    properties.Add( SciProperty.Protected );
	  if( fi.IsAssembly )
	    properties.Add( SciProperty.Internal );
	  if( fi.IsPrivate )
	    properties.Add( SciProperty.Private );
	  if( fi.IsFamilyOrAssembly )
	    properties.Add( SciProperty.ProtectedInternal );
	  if( fi.IsStatic )
	    properties.Add( SciProperty.Static );
	  if( fi.IsInitOnly )
	    properties.Add( SciProperty.ReadOnly );
	  if( fi.IsLiteral )
	    properties.Add( SciProperty.Const );
	  
	  // Volatile is added when GetCustomAttributes returns at least one IsVolatile entry for the
	  // field; inherited attributes are not searched.
	  Object[] attribs = fi.GetCustomAttributes( typeof( IsVolatile ), false );
	  if( attribs.Length > 0 )
	    properties.Add( SciProperty.Volatile );
    }

    bool SciProperties.CanSet( SciProperty property, bool value )
    {
	  return false;
    }

    /// <summary>
    /// Lists exactly the nine properties that FillPropertiesCollection can add.
    /// </summary>
    bool SciProperties.Readable( SciProperty property )
    {
	  switch( property )
	  {
		case SciProperty.Public:
		case SciProperty.Protected:
		case SciProperty.Internal:
		case SciProperty.Private:
		case SciProperty.ProtectedInternal:
		case SciProperty.Static:
		case SciProperty.Const:
		case SciProperty.ReadOnly:
		case SciProperty.Volatile:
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
    private ClsFieldLib _field;

  }
}
