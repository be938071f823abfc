/*
 * Adapts BaseChanges to a field's initial value. The old text is the file text under the
 * initializer's positions and the base offset is its start. New text is parsed into a fresh
 * expression that replaces the initial value.
 */
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.api;
using com.elrevia.refactoring.diagnostic;
using com.elrevia.refactoring.plugins.diagnostic;
using Elrevia.SCI;
using System;
using System.Text;

namespace com.elrevia.refactoring.plugins.changer
{
    /// <summary> This is the changes for field initializer.
    /// 
    /// </summary>
    public class InitializerChanges : BaseChanges
    {
        /// <summary>
        /// Reads the initial value's positions on each access; if either offset is negative, a
        /// severe message is logged and SciTextPositions.NULL is returned instead.
        /// </summary>
        private SciTextPositions BasePositions
        {
            get
            {
                SciTextPositions textPos = field.InitialValue.Positions;
                if (textPos.StartOffset < 0 || textPos.EndOffset < 0)
                {
                    Logger.getLogger().severe("Invalid positions returned for initial value!");
                    return SciTextPositions.NULL;
                }
                return textPos;
            }

        }
        override protected internal StringBuilder NewText
        {
            set
            {
                // The text is parsed by the project's generic factory; on a factory error the
                // error is logged and the initial value stays as it was.
                try
                {
                    SciExpression sciExpr = field.Project.GetGenericFactory().NewExpression(value.ToString());
                    field.InitialValue = sciExpr;
                }
                catch (SciGenericFactoryException genericFactoryEx)
                {
                    Logger.getLogger().severe(genericFactoryEx);
                }
            }

        }
        override protected internal SciObject Base
        {
            get
            {
                return field;
            }

        }
        private SciField field;

        /// <summary> Constructor of this changes.
        /// </summary>
        /// <param name="field">field containing initializer to change
        /// </param>

        public InitializerChanges(SciField field)
        {
            // The field is stored before init() because every override reads it.
            this.field = field;
            init();
        }

        /// <summary>
        /// Worked case: positions 100 to 107 give Substring(100, 7), the seven characters of the
        /// initializer.
        /// </summary>
        override protected internal String createOldText()
        {
            SciTextPositions textPos = BasePositions;
            // Substring takes a length as its second argument, so the length is computed here
            // from the two offsets.
            return field.ContainingFile.GetText().Substring(textPos.StartOffset, textPos.EndOffset - textPos.StartOffset);
        }

        /// <summary>
        /// Goes through BasePositions, so invalid positions are logged here too.
        /// </summary>
        override protected internal int calculateBaseOffset()
        {
            return BasePositions.StartOffset;
        }

        override protected internal void dumpBaseElement()
        {
            Diagnostic.trace("Field = " + SciDiagnostic.toString(Base));
        }
    }
}
