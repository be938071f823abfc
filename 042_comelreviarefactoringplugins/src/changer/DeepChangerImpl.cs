/*
 * Abstract changer that edits model objects directly: references are retargeted or rewritten,
 * elements are renamed through their own setters, and the new name for a reference is the
 * element's current Name. changeReference tries three strategies in order and reports the
 * reference's text span, or SciTextPositions.NULL when none of them was allowed.
 */
using com.elrevia.refactoring.plugins.util;
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.diagnostic;
using com.elrevia.refactoring.plugins.diagnostic;
using Elrevia.SCI;
using System;
using com.elrevia.refactoring.service;
using com.elrevia.refactoring.gate;

namespace com.elrevia.refactoring.plugins.changer
{
    abstract class DeepChangerImpl : ChangerBase
    {
        private const bool TRACE_REPLACING = true;


        /// <summary>
        /// First choice is rebinding the reference to el2change; when that is refused, the
        /// reference text is replaced with the name from getRefNameToChange.
        /// </summary>
        public override SciTextPositions changeReference(SciReference reference, SciElement el2change)
        {
            if (reference.CanSetReferencedElement(el2change))
            {
                reference.ReferencedElement = el2change;
                return getTextPositions(reference);
            }
            String refName = getRefNameToChange(reference, el2change);
            if (reference.CanSetReferenceText(refName))
            {
                reference.ReferenceText = refName;
                return getTextPositions(reference);
            }
            // The last strategy applies only to reference expressions: a new expression is built
            // from el2change.Name and swapped in, and a factory failure is swallowed so the method
            // falls through to NULL.
            if (reference is SciReferenceExpression)
            {
                SciReferenceExpression sre = (SciReferenceExpression)reference;
                try
                {
                    SciExpression newExpression = el2change.Project.GetGenericFactory().NewExpression(el2change.Name);
                    if (sre.CanReplace(newExpression))
                    {
                        sre.Replace(newExpression);
                        return getTextPositions(reference);
                    }
                }
                catch (SciGenericFactoryException)
                {
                }
            }
            return SciTextPositions.NULL;
        }

        /// <summary>
        /// Negative offsets are clamped to 0, so positions (-1, 15) are reported as (0, 15) and
        /// callers never get a negative offset from this class.
        /// </summary>
        private SciTextPositions getTextPositions(SciObject sciObj)
        {
            SciTextPositions positions = SciTools.getSafePositions(sciObj);
            int startOffset = positions.StartOffset < 0 ? 0 : positions.StartOffset;
            int endOffset = positions.EndOffset < 0 ? 0 : positions.EndOffset;

            return new SciTextPositions(startOffset, endOffset);
        }

        #region Template method implementations

        /// <summary>
        /// Returns false, with the name unchanged, when CanSetName refuses.
        /// </summary>
        public override bool renameElement(SciElement element, String newName)
        {
            if (element.CanSetName(newName))
            {
                element.Name = newName;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Edits in this class are made directly on the model objects, so commit has no pending
        /// work here.
        /// </summary>
        public override void commit()
        {
        }

        /// <summary>
        /// Returns the element's present name, so any rename must happen before references are
        /// changed for them to pick it up.
        /// </summary>
        protected internal override String getNewElementName(SciElement element)
        {
            return element.Name;
        }
        #endregion
    }
}
