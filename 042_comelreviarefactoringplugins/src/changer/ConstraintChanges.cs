/*
 * Adapts BaseChanges to a template's constraint list. The template is the base object, old and new
 * text are the list's Text, and the base offset is the smallest start offset among its
 * constraints. When the template has no constraints list, the old text is empty, new text is
 * dropped and the base offset is -1.
 */
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.diagnostic;
using com.elrevia.refactoring.api;
using com.elrevia.refactoring.plugins.diagnostic;
using Elrevia.SCI;
using System;

namespace com.elrevia.refactoring.plugins.changer
{
    /// <summary> This is the changes for template constraints.
    /// 
    /// </summary>
    public class ConstraintChanges : BaseChanges
    {
        override protected internal System.Text.StringBuilder NewText
        {
            set
            {
                // Constraints is read fresh on each set; with no list nothing is written and the
                // value is discarded.
                SciTemplateParameterConstraintsList constraints = myTemplate.Constraints;
                if (constraints != null)
                {
                    constraints.Text = value.ToString();
                }
            }

        }
        override protected internal SciObject Base
        {
            get
            {
                return myTemplate;
            }

        }
        private SciTemplate myTemplate;

        /// <summary> Constructor of the constraints.
        /// </summary>
        /// <param name="sciTempl">template of the constraint.
        /// </param>

        public ConstraintChanges(SciTemplate sciTempl)
        {
            // The template is stored before init() so that the overrides, which all read
            // myTemplate, can find it.
            this.myTemplate = sciTempl;
            init();
        }

        override protected internal String createOldText()
        {
            SciTemplateParameterConstraintsList constraints = myTemplate.Constraints;
            return constraints != null ? constraints.Text : String.Empty;
        }

        override protected internal int calculateBaseOffset()
        {
            SciTemplateParameterConstraintsList constraints = myTemplate.Constraints;
            if (constraints != null)
            {
                // -1 is a sentinel for no constraint seen; first lets the first start offset set
                // the minimum regardless of its value.
                int minStartOffset = -1;
                bool first = true;
                foreach (SciTemplateParameterConstraint ptc in constraints.Constraints)
                {
                    int startOffset = ptc.Positions.StartOffset;
                    if (first)
                    {
                        first = false;
                        minStartOffset = startOffset;
                    }
                    else
                    {
                        // Keeps the smallest start: offsets 40, 25 and 33 give 25, whatever order
                        // the list returns them in.
                        if (minStartOffset > startOffset)
                        {
                            minStartOffset = startOffset;
                        }
                    }
                }
                // Reached when the list has no constraints or the minimum is negative; the problem
                // is logged and 0 is returned instead.
                if (minStartOffset < 0)
                {
                    Logger.getLogger().severe("TemplateConstraint has wrong (negative) start offset: " + myTemplate.QualifiedName);
                    return 0;
                }
                return minStartOffset;
            }
            // -1 only when the template has no constraints list at all, unlike the 0 returned for
            // an empty or negative one.
            return -1;
        }

        override protected internal void dumpBaseElement()
        {
            Diagnostic.trace("Template = " + SciDiagnostic.toString(Base));
        }

    }
}
