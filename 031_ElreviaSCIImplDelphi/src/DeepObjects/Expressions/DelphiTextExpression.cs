/*
 * Wraps a piece of Delphi source text as an expression object that carries only that string. The
 * constructor stores the text, GetText returns it, and Language reports "delphi". Every other
 * member answers with a fixed value: no owner, parent, type, scope, file, project or user data,
 * kind None, zero positions, read-only, and every edit query refuses.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Elrevia.SCI;
using Elrevia.SCI.Impl;
using Elrevia.SCI.Impl.Delphi;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Expressions
{
    class DelphiTextExpression : SciExpression, SciObject
    {
        /// <summary>
        /// Kept exactly as passed, including null; GetText returns this same reference.
        /// </summary>
        internal string text;
        internal DelphiTextExpression(string text)
        {
            this.text = text;
        }

		#region SciObject Support

        public SciObject Owner
        {
            get
            {
                return null;
            }
        }

		#endregion

		#region SciExpression Members

        /// <summary>
        /// The visitor is never called; null comes back whatever visitor is passed.
        /// </summary>
        public object Accept(SciExpressionVisitor visitor)
        {
            return null;
        }

        public SciExpressionKind Kind
        {
            get
            {
                return SciExpressionKind.None;
            }
        }

        public IEnumerable Operands
        {
            get
            {
                return StubEmptyEnumerable.Instance;
            }
        }

        public SciType Type
        {
            get
            {
                return null;
            }
        }

        public SciExpression Parent
        {
            get
            {
                return null;
            }
        }

        public void VisitReferences(SciReferenceVisitor visitor, SciElement referencedElement)
        {
        }

        /// <summary>
        /// Both this explicit overload and the public one with a referenced element do nothing, so
        /// no references are reported.
        /// </summary>
        void SciExpression.VisitReferences(SciReferenceVisitor visitor)
        {
        }

        #endregion

		#region SciObject Members

        public bool ReadOnly
        {
            get
            {
                return true;
            }
        }

        public SciTextPositions Positions
        {
            get
            {
                // A fresh 0,0 pair is built on each call, so the expression points at no span of
                // text.
                return new SciTextPositions(0, 0);
            }
        }

        public SciObject Copy()
        {
            return null;
        }

        public SciScope ContainingScope
        {
            get
            {
                return null;
            }
        }

        public SciFile ContainingFile
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// CanReplace, CanDelete and CanCut all return false, in line with ReadOnly; Replace, Cut
        /// and Copy return null, and Delete does nothing.
        /// </summary>
        public bool CanReplace(SciObject newObj)
        {
            return false;
        }

        public bool CanDelete()
        {
            return false;
        }

        public SciObject Replace(SciObject newObj)
        {
            return null;
        }

        public SciObject Cut()
        {
            return null;
        }

        public void Delete()
        {
        }

        public bool CanCut()
        {
            return false;
        }

        public SciUserData UserData
        {
            get
            {
                return null;
            }
        }

        public SciProject Project
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the constructor's string unchanged, the only per-instance data this class holds.
        /// </summary>
        public string GetText()
        {
            return this.text;
        }

        public string Language
        {
            get
            {
                return "delphi";
            }
        }

        #endregion

    }
}
