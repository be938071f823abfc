/*
 * Reports the deepest nesting level reached in a method. The visitor raises currLevel around the
 * children of statements whose Kind is in a fixed list, and around Kind 6 only when the Case as
 * branch parameter is set, recording the peak in maxLevel. Both counters live on the metric, so
 * the visitor updates them through enclosingInstance. The class value comes from measureNestedSum
 * over the method results.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	public class MNOL : com.elrevia.sapient.core.metric.MethodMetric
	{
		override public void  measure(AptClass subject, IMetricResult result)
		{
			measureNestedSum(subject, result);
		}
		
		override public void  measure(AptMethod mth, IMetricResult  result)
		{
			// maxLevel is reset for each method. currLevel needs no reset, because every increment
			// below is matched by a decrement after the children are visited.
			maxLevel = 0;
            mth.visit(new AnonymousClassAptRecursiveVisitor(this));
            result.setValue(maxLevel);
        }
		
		override public void setDescriptor(IAnalyzerDescriptor descriptor)
		{
		    base.setDescriptor(descriptor);
            countCases = descriptor.ParameterRegistry.getBooleanValue("Case as branch", false);
		}
		
		private int currLevel = 0;
		private int maxLevel = 0;
		private bool countCases;

	    private class AnonymousClassAptRecursiveVisitor:com.elrevia.sapient.apt.AptRecursiveVisitor
	    {
	        public AnonymousClassAptRecursiveVisitor( MNOL enclosingInstance)
	        {
	            this.enclosingInstance = enclosingInstance;
	        }

		    private MNOL enclosingInstance;
		    override public void  visitStatement(AptStatement stmt)
            {
                if (stmt == null)
                {
                    return;
                }
                switch (stmt.Kind)
                {
                    // Example: a Kind 3 statement holding a Kind 9 statement reaches level 2, so
                    // maxLevel becomes 2, and currLevel returns to 0 once both finish.
                    case 3: 
                    case 9: 
                    case 10: 
                    case 11:
                    case 24:
                    case 28:
                    {
                        ++enclosingInstance.currLevel;
                        if (enclosingInstance.currLevel > enclosingInstance.maxLevel)
                        {
                            enclosingInstance.maxLevel = enclosingInstance.currLevel;
                        }
                        stmt.visitChildren(this);
                        --enclosingInstance.currLevel;
                        break;
                    }

                    case 6:
                    {
                        if (enclosingInstance.countCases)
                        {
                            ++enclosingInstance.currLevel;
                            if (enclosingInstance.currLevel > enclosingInstance.maxLevel)
                            {
                                enclosingInstance.maxLevel = enclosingInstance.currLevel;
                            }
                            stmt.visitChildren(this);
                            --enclosingInstance.currLevel;
                        }
                        else
                        {
                            // Without Case as branch the children are still walked at the current
                            // level, so the statements nested inside are counted.
                            stmt.visitChildren(this);
                        }
                        break;
                    }

                    default:
                    {
                        // Other kinds add no level but are still descended into, so nested listed
                        // statements are found.
                        stmt.visitChildren(this);
                        break;
                    }
                }
            }

        }
        
        public MNOL() 
        {}
    } 
}
