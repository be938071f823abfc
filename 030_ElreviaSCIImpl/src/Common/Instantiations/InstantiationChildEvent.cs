/*
 * Presents a compound member as a field. Reads and writes of its type go straight through to that
 * member. It reports no initial value and refuses to accept one.
 */
using System;

namespace Elrevia.SCI.Impl.Common.Instantiations
{
    class InstantiationChildEvent : InstantiationChildProperty, SciField
    {
        internal InstantiationChildEvent(SciElement owner, SciCompoundMember element) : base(owner, element) { }

        #region SciVariable members

        SciType SciVariable.Type
        {
            get { return AsSciCompoundMember.Type; }
            set { AsSciCompoundMember.Type = value; }
        }

        bool SciVariable.CanSetType(SciType type) { return AsSciCompoundMember.CanSetType(type); }

        SciExpression SciVariable.InitialValue
        {
            get { return null; }
            set { throw new Exception("The method or operation is not implemented."); }
        }

        /// <summary>
        /// Always false, which matches the null initial value, so callers that check first never
        /// assign one.
        /// </summary>
        bool SciVariable.CanSetInitialValue(SciExpression expression) { return false; }

        SciVariable AsSciVariable { get { return this; } }
        #endregion SciVariable members
    }
}
