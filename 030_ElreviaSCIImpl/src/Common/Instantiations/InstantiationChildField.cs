/*
 * Shows a wrapped field from its owning element's side: the type is passed through
 * InstantiationType.Create with that owner, and the initial value always reads null.
 */
using System;

namespace Elrevia.SCI.Impl.Common.Instantiations
{
    class InstantiationChildField : InstantiationChildMember, SciField
    {
        internal InstantiationChildField(SciElement owner, SciField element) : base(owner, element) { }
        /// <summary>
        /// The constructor only takes a SciField, so this cast matches what it stored.
        /// </summary>
        SciField Element { get { return (SciField)element; } }

        #region SciVariable members

        SciType SciVariable.Type
        {
            // Computed on each read, not stored, so it follows the element's current type.
            get { return InstantiationType.Create(owner, Element.Type); }
            set { throw new Exception("The method or operation is not implemented."); }
        }

        bool SciVariable.CanSetType(SciType type) { throw new Exception("The method or operation is not implemented."); }

        SciExpression SciVariable.InitialValue
        {
            get { return null; }
            set { throw new Exception("The method or operation is not implemented."); }
        }

        bool SciVariable.CanSetInitialValue(SciExpression expression) { throw new Exception("The method or operation is not implemented."); }

        SciVariable AsSciVariable { get { return this; } }
        #endregion SciVariable members
    }
}
