/*
 * Represents one generic type parameter of a reflected class or method as a SCI template
 * parameter, keeping the reflected Type and the owning template. The name comes from the reflected
 * Type, there is no qualified name, and the constraint is found by searching the owner's
 * constraint list.
 */
using System;
using Elrevia.SCI;

namespace Elrevia.SCI.Impl.MSIL
{
  internal class TemplataParameter : ClsElementLib, SciTemplateNonSpecializedParameter
  {
    internal TemplataParameter( ClsObjectLibSite site, Type p, SciTemplate owner_ )
      : base( site )
    {
      param = p;
      owner = owner_;
    }
      
    public override string Name
    {
      get
      {
	    // Reflection names a type parameter by its declared name, such as T.
	    return param.Name;
      }
      set
      {
      }
    }

    public override string GetQualifiedName()
    {
      return null;
    }

    public override SciElementKind Kind
    {
      get
      {
        return SciElementKind.GenericTypeParameter;
      }
    }


    SciTemplate SciTemplateNonSpecializedParameter.Owner
    {
      get
      {
        return owner;
      }
    }

    SciTemplateParameterConstraint SciTemplateNonSpecializedParameter.Constraint
    {
      get
      {
        // Matches by reference identity, so a constraint must hold this very object. The first
        // match wins, and null is returned when no constraint refers to this parameter.
        foreach( SciTemplateParameterConstraint c in owner.Constraints.Constraints )
        {
          if( c.TemplateParameter == this )
            return c;
        }

        return null;
      }
    }

    private SciTemplateNonSpecializedParameter AsSciTemplateNonSpecializedParameter
    {
      get
      {
        return this;
      }
    }

//-------------------------------------
// Private members
//-------------------------------------
    private Type param;
    private SciTemplate owner;
  }
}
