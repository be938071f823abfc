/*
 * Reports numeric literals other than 0, 1 and -1, unless the literal sits directly in an array
 * initializer, is a macro, or lies inside the initializer of a constant variable.
 */
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.apt;
using static com.elrevia.sapient.apt.AptRuleKinds;
using com.elrevia.sapient.core;


namespace com.elrevia.sapient.audit.plugin {

	public class NLC : AuditRuleImpl {

		public NLC() : base(EXPRESSION_GRP) {
		}

		public override void visitLiteralExpression(AptLiteralExpression s) {
			if (s.getParent() is AptArrayInitializerExpression) {
			    return;
			}
			if (s.isMacro()) {
                // macros are like variables, constants should not appear there
                return;
			}
            if (isConstantInitializer(s)) {
                return;
            }
            if (isSuspicious(s)) {
				message(s, "AuditNLC.1");
			}
		}
		
		static bool isConstantInitializer(AptLiteralExpression s) {
		    // Climbs through enclosing expressions until the first non-expression ancestor, which
		    // decides. In const int X = 2 * 3 both literals are skipped, because that ancestor is
		    // the constant X.
		    for(AptObject a = s.getParent(); a != null; a = a.getParent()) {
		        if (!(a is AptExpression)) {
		            return (a is AptVariable) && ((AptVariable)a).Const;
		        }
		    }
		    return false;
		}
		
		static bool isSuspicious(AptLiteralExpression expr) {
		    switch (expr.Kind) {
                case EB_INT_LITERAL:
                case EB_LONG_LITERAL:
                    long ival = expr.LongValue;
                    return ival != 0 && ival != 1 && ival != -1;
                case EB_FLOAT_LITERAL:
                case EB_DOUBLE_LITERAL:
                    // Compared as doubles, so 1.0 equals 1 and is not reported, while 0.5 is.
                    double dval = expr.DoubleValue;
                    return dval != 0 && dval != 1 && dval != -1;
                default:
                    return false;
            }
        }
	}
}
