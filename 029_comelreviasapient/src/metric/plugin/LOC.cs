/*
 * Counts the source lines of a class or method and reports a total chosen by option switches.
 * measure gathers per-element counts from a language-specific line counter into a Quartet, summing
 * parts and, for Delphi and C++, out-of-line definitions. setResult turns the Quartet into the
 * reported value and is overridden by subclasses that report other combinations. Options are read
 * in setDescriptor, which must come before measuring for the switches to take effect.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.metric;
using com.elrevia.sapient.metric.util;

namespace com.elrevia.sapient.metric.plugin
{
    public class LOC : MethodMetric
    {
        /// <summary>
        /// All three start false until readOptions runs, and readOptions passes true as the default
        /// value for each.
        /// </summary>
        protected internal bool countDoc;
        protected internal bool countImpl;
        protected internal bool countBlank;

        public LOC()
        {
        }

        public override void setDescriptor(IAnalyzerDescriptor descriptor)
        {
            base.setDescriptor(descriptor);
            readOptions(descriptor);
        }

        protected internal virtual void readOptions(IAnalyzerDescriptor descriptor)
        {
            countDoc = descriptor.ParameterRegistry.getBooleanValue("countDoc", true);
            countImpl = descriptor.ParameterRegistry.getBooleanValue("countImpl", true);
            countBlank = descriptor.ParameterRegistry.getBooleanValue("countBlank", true);
        }

        /// <summary>
        /// Code lines always count; the others count only when their switch is on. Example: 10
        /// code, 3 comment, 2 doc and 4 blank lines with countBlank off give 15.
        /// </summary>
        protected internal virtual void setResult(Quartet quartet, IMetricResult result)
        {
            int total = 0;
            if (countDoc)
            {
                total += quartet.DocComentLines;
            }
            if (countImpl)
            {
                total += quartet.CommentLines;
            }
            total += quartet.CodeLines;
            if (countBlank)
            {
                total += quartet.BlankLines;
            }
            result.setValue(total);
        }

        public override void measure(AptClass cls, IMetricResult result)
        {
            Quartet quartet = new Quartet(this);
            // A Delphi module declaration gets no part counting, but it still collects definitions
            // in the next step.
            if (cls.Language != AptObject_Fields.DELPHI_LANGUAGE || cls.Kind != AptObject_Fields.MODULE_DECLARATION)
            {
                AptClassPart[] parts = cls.getClassParts();
                // Classes without parts are counted as one element; otherwise each part is counted
                // and the counts are summed.
                if (parts == null)
                {
                    quartet.add(countElement(cls));
                }
                else
                {
                    for (int i = 0; i < parts.Length; i++)
                    {
                        quartet.add(countElement(parts[i]));
                    }
                }
            }
            if (cls.Language == AptObject_Fields.DELPHI_LANGUAGE || cls.Language == AptObject_Fields.CPP_LANGUAGE)
            {
                // Constructors and the destructor are not among Methods; their bodies are out of
                // line too.
                System.Collections.Generic.List<AptMethod> methods = new System.Collections.Generic.List<AptMethod>(cls.Methods);
                methods.AddRange(cls.Constructors);
                if (cls.Destructor != null)
                {
                    methods.Add(cls.Destructor);
                }
                for (int i = 0; i < methods.Count; i++)
                {
                    // Only definitions that exist are counted; methods whose getDefinition returns
                    // null add nothing.
                    AptMethod definition = methods[i].getDefinition();
                    if (definition != null)
                    {
                        quartet.add(countElement(definition));
                    }
                }
            }
            setResult(quartet, result);
            result.setNotAggregate();
        }

        public override void measure(AptMethod method, IMetricResult result)
        {
            // For Delphi and C++ the method's definition, if any, is counted on top of the element
            // itself.
            Quartet quartet = countElement(method);
            if (method.Language == AptObject_Fields.DELPHI_LANGUAGE || method.Language == AptObject_Fields.CPP_LANGUAGE)
            {
                AptMethod definition = method.getDefinition();
                if (definition != null)
                {
                    quartet.add(countElement(definition));
                }
            }
            setResult(quartet, result);
        }

        /// <summary>
        /// Null when the element has no compilation unit, which sends countElement to its fallback.
        /// </summary>
        private static string getText(AptObject obj)
        {
            AptCompilationUnit unit = obj.CompilationUnit;
            if (unit != null)
            {
                return unit.Text;
            }
            return null;
        }

        private Quartet countElement(AptObject obj)
        {
            string text = getText(obj);
            if (text == null)
            {
                return new Quartet(this, 0, 0, 0, obj.Position.EndLine - obj.Position.StartLine + 1);
            }

            LineCounterBase counter;
            // C# and Delphi share one counter and Java and C++ another; any other language takes
            // the same line-span fallback.
            if (obj.Language == AptObject_Fields.CSHARP_LANGUAGE || obj.Language == AptObject_Fields.DELPHI_LANGUAGE)
            {
                counter = new SharpLineCounter();
            }
            else if (obj.Language == AptObject_Fields.VBNET_LANGUAGE)
            {
                counter = new VBLineCounter();
            }
            else if (obj.Language == AptObject_Fields.JAVA_LANGUAGE || obj.Language == AptObject_Fields.CPP_LANGUAGE)
            {
                counter = new LineCounter();
            }
            else
            {
                return new Quartet(this, 0, 0, 0, obj.Position.EndLine - obj.Position.StartLine + 1);
            }

            int start = obj.Position.StartOffset;
            int end = obj.Position.EndOffset;
            int length = text.Length;
            // Offsets must satisfy 0 <= start < length, end <= length and start <= end; otherwise
            // the fallback is used too.
            if (start < 0 || start >= length || end < 0 || end > length || end < start)
            {
                return new Quartet(this, 0, 0, 0, obj.Position.EndLine - obj.Position.StartLine + 1);
            }

            // The counter first adjusts the range with getTrueBounds and then counts within the
            // first two returned bounds.
            int[] bounds = counter.getTrueBounds(text, start, end);
            counter.processBuffer(text, bounds[0], bounds[1]);
            return new Quartet(this, counter.CodeLines, counter.CommentLines, counter.DocCommentLines, counter.BlankLines);
        }

        /// <summary>
        /// Running totals of the four line kinds. The constructor takes them in the order code,
        /// comment, doc comment, blank, which is not the field order.
        /// </summary>
        public class Quartet
        {
            private LOC enclosingInstance;
            private int commentLines;
            private int docCommentLines;
            private int codeLines;
            private int blankLines;

            internal Quartet(LOC enclosingInstance)
                : this(enclosingInstance, 0, 0, 0, 0)
            {
            }

            internal Quartet(LOC enclosingInstance, int code, int comment, int docComment, int blank)
            {
                this.enclosingInstance = enclosingInstance;
                commentLines = comment;
                docCommentLines = docComment;
                codeLines = code;
                blankLines = blank;
            }

            internal int CommentLines
            {
                get { return commentLines; }
            }

            internal int CodeLines
            {
                get { return codeLines; }
            }

            internal int BlankLines
            {
                get { return blankLines; }
            }

            internal int DocComentLines
            {
                get { return docCommentLines; }
            }

            /// <summary>
            /// Adds each of the four totals; a null argument is ignored.
            /// </summary>
            internal void add(Quartet quartet)
            {
                if (quartet != null)
                {
                    commentLines += quartet.commentLines;
                    docCommentLines += quartet.docCommentLines;
                    codeLines += quartet.codeLines;
                    blankLines += quartet.blankLines;
                }
            }
        }
    }
}
