/*
 * Adapts the BaseChanges editing scheme to a constructor's initializer list. The constructor is
 * the base object; the old text runs from the first initializer to just past the last one. New
 * text is trimmed and written into the list's Text. Construction throws ArgumentException unless
 * the method is a constructor with an initializer list.
 */
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.diagnostic;
using com.elrevia.refactoring.plugins.diagnostic;
using Elrevia.SCI;
using System;
using System.Collections;

namespace com.elrevia.refactoring.plugins.changer
{
	/// <summary> This is the changes for work with cpp base and derived class constructor initializer lists.</summary>
    public class ClassInitializerChanges : BaseChanges
    {
        /// <summary>
        /// Worked case: ":Base(x), m(y)," loses the leading ':' to give "Base(x), m(y),", and then,
        /// since its last character is ',' rather than ')', loses that too, giving "Base(x), m(y)".
        /// </summary>
        override protected internal System.Text.StringBuilder NewText
        {
            set
            {
                String text = value.ToString();
                if (text.Length > 0)
                {
                    // Get rid of the leading ':' and of a trailing character other than ')' for correct paste.
                    if (text[0] == ':')
                        text = text.Substring(1);
                    if (text[text.Length - 1] != ')')
                        text = text.Substring(0, text.Length - 1);
                }
                initializers.Text = text;
            }

        }
        override protected internal SciObject Base
        {
            get
            {
                return constructor;
            }

        }
        /// <summary>
        /// Obtained from the project's language helper in the constructor; null there makes the
        /// constructor throw.
        /// </summary>
        private SciExpressionList initializers;
        private SciMethod constructor;

        /// <summary> The constructor of the class.
        /// </summary>
        /// <param name="constructor">constructor
        /// </param>

        public ClassInitializerChanges(SciMethod constructor)
        {
            if (constructor.Kind != SciElementKind.CONSTRUCTOR)
            {
                throw new System.ArgumentException("Illegal argument, should be a constructor" + SciDiagnostic.toString(constructor));
            }
            this.constructor = constructor;
            initializers = constructor.Project.GetLanguageHelper().GetConstructorInitializerList(constructor);
            if (initializers == null)
            {
                throw new System.ArgumentException("Illegal argument, constructor should have initializers list" + SciDiagnostic.toString(constructor));
            }
            // init() is called last, after constructor and initializers are set, because the
            // overrides below read both fields.
            init();
        }


        /// <summary>
        /// The first expression's start is the base offset; an empty list throws instead of
        /// yielding an offset.
        /// </summary>
        override protected internal int calculateBaseOffset()
        {
            IEnumerator initEnumerator = initializers.Expressions.GetEnumerator();
            if (initEnumerator.MoveNext())
            {
                SciExpression firstInit = (SciExpression)initEnumerator.Current;
                return firstInit.Positions.StartOffset;
            }
            else
            {
                throw new System.ArgumentException("Illegal argument, constructor initializers list shouldn't be empty" + SciDiagnostic.toString(constructor));
            }
        }

        override protected internal String createOldText()
        {
            // Starting from BaseOffset, the loop leaves the EndOffset of the last expression.
            int lastExpressionOffset = BaseOffset;
            foreach (SciExpression expression in initializers.Expressions)
            {
                lastExpressionOffset = expression.Positions.EndOffset;
            }
            // The +1 makes the character at the last EndOffset part of the text: with base 30 and
            // last end 52 the call is Substring(30, 23), covering offsets 30 to 52.
            String text = constructor.ContainingFile.GetText().Substring(BaseOffset, (lastExpressionOffset + (1)) - (BaseOffset));
            return text;
        }

        override protected internal void dumpBaseElement()
        {
            Diagnostic.trace("Routine=" + SciDiagnostic.toString(Base));
        }
    }
}
