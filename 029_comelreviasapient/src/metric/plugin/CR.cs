/*
 * Computes a comment-lines measure on top of the inherited line counting: it reads its own two
 * switches and reports the selected comment lines together with code plus those comments.
 */
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
    public class CR : LOC
    {
        public CR()
        {
        }

        protected internal override void readOptions(IAnalyzerDescriptor descriptor)
        {
            countDoc = descriptor.ParameterRegistry.getBooleanValue("Count documentation comments", true);
            countImpl = descriptor.ParameterRegistry.getBooleanValue("Count implementation comments", true);
        }

        /// <summary>
        /// Example: 4 doc, 6 implementation and 30 code lines with both switches on give
        /// setValue(10, 40); blank lines never enter either number.
        /// </summary>
        protected internal override void setResult(LOC.Quartet quartet, IMetricResult result)
        {
            int comments = 0;
            if (countDoc)
            {
                comments += quartet.DocComentLines;
            }
            if (countImpl)
            {
                comments += quartet.CommentLines;
            }
            int total = quartet.CodeLines + comments;
            result.setValue(comments, total);
        }
    }
}
