/*
 * Counts the distinct operator kinds in a method or class. The visitor reports statements of
 * listed kinds and expressions, and the set stores each object's Kind number, so the result is the
 * number of distinct kinds while numOperators counts every occurrence. granularityOperation
 * controls Kind and per-method values as in NUOPRND. The set is cleared both before and after each
 * walk.
 */
using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary>
	/// Number of Unique Operators.
	/// </summary>
	public class NUOPRTR:MethodMetric
	{
		protected internal int numOperators = 0;
		
		private bool granularityOperation;
		private Hashset set = new Hashset();
		
		public override int Kind
		{
			get
			{
				return granularityOperation ? 3 : 2;
			}
		}

	    public override void setDescriptor(IAnalyzerDescriptor descriptor)
		{
			base.setDescriptor(descriptor);
			granularityOperation = descriptor.ParameterRegistry.getBooleanValue("granularityOperation", false);
		}
		
        public override void measure(AptClass type, IMetricResult result)
		{
			result.setValue(measureNUOPRTR(type));
			if (Kind == 3)
				result.setNotAggregate();
		}
		
        public override void measure(AptMethod method, IMetricResult result)
		{
			if (Kind == 3)
				result.setValue(measureNUOPRTR(method));
		}
		
		public int measureNUOPRTR(AptDeclaration type)
		{
			numOperators = 0;
			set.Clear();
			countOperators(type);
			int res = set.Count;
			set.Clear();
			return res;
		}
		
		private void  countOperators(AptDeclaration type)
		{
			type.visit(new AptRecursiveVisitor(new RecursiveVisitor(this)));
		}
		
		private void  addOperator(AptObject aptObject)
		{
			// Only the kind number is kept; for example, three object creations and one explicit
			// cast give 2 distinct operators and 4 occurrences.
			set.Add(aptObject.Kind);
			numOperators = numOperators + 1;
		}

	    private class RecursiveVisitor : AptVisitor
	    {
	        public RecursiveVisitor(NUOPRTR outerInstance)
	        {
	            this.outerInstance = outerInstance;
	        }

            public override void visitStatement(AptStatement stmt)
	        {
	            // Only the listed statement kinds count. Kinds 4 and 5 are explicitly ignored, and
	            // any kind that is not listed falls through with no effect.
	            switch (stmt.Kind)
	            {
	                case 3:
	                case 10:
	                case 11:
	                case 24:
	                case 28:
	                case 6:
	                case 7:
	                case 8:
	                case 9:
	                    outerInstance.addOperator(stmt);
	                    break;
	                case 4:
	                case 5:
	                    break;
	            }
	        }
	        
	        
            public override void visitObjectCreationExpression(AptObjectCreationExpression expr)
	        {
	            outerInstance.addOperator(expr);
	        }
	        
            public override void visitConstructorInvocationExpression(AptConstructorInvocationExpression expr)
	        {
	            outerInstance.addOperator(expr);
	        }
	        
            public override void visitVariableAccessExpression(AptVariableAccessExpression expr)
	        {
	            // A variable access counts only when it goes through a reference and is not a self
	            // variable.
	            if (expr.Reference != null && !expr.SelfVariable)
	            {
	                outerInstance.addOperator(expr);
	            }
	        }
	        
            /// <summary>
            /// Literals are not operators, so this override keeps them from being counted.
            /// </summary>
            public override void visitLiteralExpression(AptLiteralExpression expr)
	        {
	            // do nothing
	        }
	        
            /// <summary>
            /// Array initializers are likewise not counted.
            /// </summary>
            public override void visitArrayInitializerExpression(AptArrayInitializerExpression expr)
	        {
	            // do nothing
	        }
	        
            public override void visitCastExpression(AptCastExpression expr)
	        {
	            // Implicit casts are ignored; explicit casts are recorded through visitExpression.
	            if (!expr.ImplicitCast)
	            {
	                visitExpression(expr);
	            }
	        }
	        
            /// <summary>
            /// Records the expression's own kind as an operator.
            /// </summary>
            public override void visitExpression(AptExpression expr)
	        {
	            outerInstance.addOperator(expr);
	        }

	        private NUOPRTR outerInstance;
	    }
	}
}
