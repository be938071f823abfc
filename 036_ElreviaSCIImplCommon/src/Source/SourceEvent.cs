/*
 * Models an event member that presents itself as a field. Its signature is its bare name. As a
 * variable it exposes the type held by the base class, has no initial value, and refuses type or
 * initial-value changes, with both setters ignoring input. On paste, a name collision is resolved
 * by trying automatic names until one is safe in the container.
 */
using System;

using Elrevia.SCI;
using Elrevia.SCI.Ext;

namespace Elrevia.SCI.Impl.Common.Source
{
    [Serializable()]
    public abstract class SourceEvent : SourceCompoundMember, SciField
    {

        public SourceEvent(SourceFile file, SourceObject owner) : base(SciElementKind.Event, file, owner) { }

        public override void AdjustNode(INode n)
        {
            base.AdjustNode(n);
        }

        /// <summary>
        /// An event named "Changed" has the signature "Changed", so signature comparison treats any
        /// two events with the same name as equal.
        /// </summary>
        protected override string GetSignature()
        {
            return GetName();
        }

        public override void CloneTo(SourceObject obj)
        {
            base.CloneTo(obj);
        }

        public override void resolveColision(SciScope container)
        {
            SetName(GuessNameAfterPaste(container), false);
        }

        public override string GuessNameAfterPaste(SciContainer container)
        {
            string nm = GetName();
            // Starts from the current name and advances through automatic names until the
            // project's name comparator finds no clash. It dereferences file.project.
            for (; !SourceUtil.IsSafeName(nm, container, file.project.NameComparator); nm = SourceUtil.NextAutomaticName(nm)) ;
            return nm;
        }

        #region overriden SciVariable members
        bool SciVariable.CanSetInitialValue(SciExpression expression)
        {
            return false;
        }

        bool SciVariable.CanSetType(SciType type)
        {
            return false;
        }

        SciExpression SciVariable.InitialValue
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Returns the type field inherited from the base class; assignments through this view are
        /// ignored.
        /// </summary>
        SciType SciVariable.Type
        {
            get
            {
                return type;
            }
            set
            {
            }
        }

        private SciVariable AsSciVariable
        {
            get
            {
                return this;
            }
        }
        #endregion
    }
}
