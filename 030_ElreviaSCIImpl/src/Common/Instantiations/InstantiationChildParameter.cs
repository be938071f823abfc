/*
 * Presents a wrapped parameter as a child of an owning element, exposing its type through the
 * instantiation and reporting that neither its type nor its initial value can be set.
 */
using System;

namespace Elrevia.SCI.Impl.Common.Instantiations
{
	internal class InstantiationChildParameter : Elrevia.SCI.Impl.Common.Instantiations.InstantiationChildElement, Elrevia.SCI.SciParameter
	{
		internal InstantiationChildParameter(Elrevia.SCI.SciElement owner, Elrevia.SCI.SciParameter elemnt) : base(owner, elemnt)
		{
		}

		/// <summary>
		/// Casts the stored element back to the parameter type passed to the constructor, so the
		/// wrapped parameter's members can be read.
		/// </summary>
		private Elrevia.SCI.SciParameter Element { get { return (Elrevia.SCI.SciParameter) element; } }
		private Elrevia.SCI.SciParameter AsSciParameter { get { return this; } }
		private Elrevia.SCI.SciVariable AsSciVariable { get { return this; } }

	    Elrevia.SCI.SciObject SCI.SciParameter.Owner
	    {
	        get { return this.owner; }
	    }

        #region SciVariable Members

        Elrevia.SCI.SciType Elrevia.SCI.SciVariable.Type
        { 
            // Each read passes this child and the wrapped parameter's type to
            // InstantiationType.Create.
            get { return Elrevia.SCI.Impl.Common.Instantiations.InstantiationType.Create(this, Element.Type); }
			set { throw new System.Exception ("The method or operation is not implemented."); }
        }

        bool Elrevia.SCI.SciVariable.CanSetType(Elrevia.SCI.SciType type)
        {
			// Returns false whatever type is passed, so callers checking first will not assign
			// Type.
			return false;
        }

        Elrevia.SCI.SciExpression Elrevia.SCI.SciVariable.InitialValue
        { 
            // Null regardless of any initial value the wrapped parameter has.
            get { return null; }
			set { throw new System.Exception ("The method or operation is not implemented."); }
        }

        bool Elrevia.SCI.SciVariable.CanSetInitialValue(Elrevia.SCI.SciExpression expression)
        {
            return false;
        }

        #endregion
    }
}
