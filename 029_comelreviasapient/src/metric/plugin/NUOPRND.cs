/*
 * Counts the distinct operands in a method or class by walking its tree: referenced declarations
 * and literal texts go into a set, whose size is the result, while numOperands counts every
 * occurrence. With granularityOperation on, Kind is 3, methods get values and class values are
 * marked not aggregate; with it off, Kind is 2 and methods get no value. The set and counter are
 * instance state reset by each measureNUOPRND, so one instance cannot measure two declarations at
 * once.
 */
using System;
using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	
	/// <summary>
	/// Number of Unique Operands.
	/// </summary>
	public class NUOPRND:MethodMetric
	{
		protected internal int numOperands = 0;
		
		private bool granularityOperation;
		/// <summary>
		/// Distinctness follows the stored objects' equality, so the same literal text used twice
		/// adds one entry.
		/// </summary>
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
		
		public override void  measure(AptClass type, IMetricResult result)
		{
			result.setValue(measureNUOPRND(type));
			if (Kind == 3)
				result.setNotAggregate();
		}
		
		public override void  measure(AptMethod method, IMetricResult result)
		{
			if (Kind == 3)
				result.setValue(measureNUOPRND(method));
		}
		
		public int measureNUOPRND(AptDeclaration type)
		{
			// Both are reset before the walk so that results from earlier declarations do not leak
			// in.
			numOperands = 0;
			set.Clear();
			countOperands(type);
			return set.Count;
		}
		
		private void  countOperands(AptDeclaration type)
		{
			type.visit(new AptRecursiveVisitor(new RecursiveVisitor(this)));
		}
		
		private void  addOperand(System.Object operand)
		{
			if (operand != null)
			{
				set.Add(operand);
				numOperands = numOperands + 1;
			}
		}

	    private class RecursiveVisitor : AptVisitor
	    {
	        public RecursiveVisitor(NUOPRND outerInstance)
	        {
	            this.outerInstance = outerInstance;
	        }

            public override void visitAccessExpression(AptAccessExpression expr)
	        {
	            // Accesses under a case label, and a variable's own name on the left of its
	            // initializer, are not operands.
	            if (expr.getParent().Kind == AptObject_Fields.CASE_LABEL || isVariableInit(expr))
	                return;
	            AptDeclaration decl = expr.ReferencedDeclaration;
	            if (decl != null)
	            {
	                // A constructor reference is recorded as its class, so creating a Foo and
	                // referring to Foo give one operand.
	                if (decl.Kind == AptObject_Fields.CONSTRUCTOR_DECLARATION)
	                {
	                    decl = decl.DeclaringClass;
	                }
	                outerInstance.addOperand(decl);
	            }
	        }
	        
            /// <summary>
            /// The call expression itself adds no operand.
            /// </summary>
            public override void visitMethodCallExpression(AptMethodCallExpression expr)
	        {
	            // do nothing
	        }
	        	        
            public override void visitObjectCreationExpression(AptObjectCreationExpression expr)
	        {
	            visitAccessExpression(expr);
	        }
	        
            public override void visitLiteralExpression(AptLiteralExpression expr)
	        {
	            // For example, two occurrences of the literal 1 outside case labels give one
	            // distinct operand and two occurrences.
	            if (expr.getParent().Kind == AptObject_Fields.CASE_LABEL)
	            {
	                return;
                }
	            outerInstance.addOperand(expr.Text);
	        }

	        private bool isVariableInit(AptAccessExpression expr)
	        {
	            // True when the expression is the left operand of an assignment whose own parent
	            // is a variable, that is, the variable's name in its declaration.
	            return expr.getParent().getParent() is AptVariable && expr == ((AptAssignmentExpression) expr.getParent()).LeftOperand;
	        }

	        private NUOPRND outerInstance;
	    }
	}
}
