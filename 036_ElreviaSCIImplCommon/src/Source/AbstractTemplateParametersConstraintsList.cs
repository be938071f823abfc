/*
 * Shows a set of template parameter constraints as one SCI list and container, whose items come
 * from the abstract Constraints sequence. Reading Text joins the constraint texts with single
 * spaces. Writing Text goes to the SetText hook, which does nothing by default, while CanSetText
 * accepts any value. As a container, it never accepts pasted objects.
 */
using System.Collections;
using System.Text;

using Elrevia.SCI;

namespace Elrevia.SCI.Impl.Common.Source
{
    abstract class AbstractTemplateParametersConstraintsList : SciTemplateParameterConstraintsList, SciContainer
    {
        #region SciTemplateParameterConstraintsList

        string SciTemplateParameterConstraintsList.Text
        {
            set
            {
                SetText(value);
            }

            get
            {
                // For two constraints with the texts A and B, the result is "A B". An empty list
                // gives an empty string, because a separator is only added once something is
                // already in the buffer.
                var result = new StringBuilder();
                foreach (SciTemplateParameterConstraint cons in Constraints)
                {
                    if (result.Length != 0)
                        result.Append(" ");
                    result.Append(cons.GetText());
                }
                return result.ToString();
            }
        }

        protected virtual void SetText(string value)
        {
        }

        protected virtual bool CanSetText(string value)
        {
            return true;
        }

        #region Delegate functions
        bool SciTemplateParameterConstraintsList.CanSetText(string value)
        {
            return CanSetText(value);
        }

        IEnumerable SciTemplateParameterConstraintsList.Constraints
        {
            get { return Constraints; }
        }
        #endregion
        #endregion

        #region SciContainer
        IEnumerable SciContainer.Objects { get { return Constraints; } }

        SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before)
        {
            return null;
        }

        bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before)
        {
            return false;
        }
        #endregion

        protected abstract IEnumerable Constraints
        {
            get;
        }

        SciTemplateParameterConstraintsList AsSciTemplateParameterConstraintsList
        {
            get { return this; }
        }
    }
}
