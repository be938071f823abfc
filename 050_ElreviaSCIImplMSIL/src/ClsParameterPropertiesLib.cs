/*
 * Derives the Ref, Out and Params flags of one reflected parameter when it is constructed, and
 * answers indexer queries by membership in that set. Only those three properties are readable, and
 * none is settable.
 */
using System;
using System.Reflection;

using Elrevia.SCI;

namespace Elrevia.SCI.Impl.MSIL
{
  [ Serializable ]
  internal class ClsParameterPropertiesLib : SciProperties
  {
    public ClsParameterPropertiesLib( ClsParameterLib p, ParameterInfo rpi )
    {
	  parameter = p;

	  FillProp( rpi );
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

    private void FillProp( ParameterInfo rpi )
    {
      // Any exception thrown by reflection is swallowed, and the flags added before it are kept.
      try
      {
  	    // Out parameters are by-ref as well, so the IsOut test keeps a parameter from getting both
  	    // Ref and Out.
  	    if( rpi.ParameterType.IsByRef && !rpi.IsOut )
	      properties.Add( SciProperty.Ref );
	    if( rpi.IsOut )
	      properties.Add( SciProperty.Out );
		// Params is set when the parameter carries ParamArrayAttribute, which marks the last
		// parameter of a params method.
		if( Attribute.IsDefined( rpi, typeof( ParamArrayAttribute ) ) )
		  properties.Add( SciProperty.Params );
	  }
	  catch( Exception ) {}
    }

    bool SciProperties.CanSet( SciProperty property, bool value )
    {
	  return false;
    }

    bool SciProperties.Readable( SciProperty property )
    {
	  switch( property )
	  {
		case SciProperty.Out:
		case SciProperty.Ref:
		case SciProperty.Params:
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
    private ClsParameterLib parameter;

  }
}
