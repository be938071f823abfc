/*
 * Flags methods whose results are explicitly cast by callers to a type incompatible with what the
 * method returns. The two visit callbacks store evidence on a MethodResult attached to the called
 * method as audit data. Each return statement adds its expression's runtime type, and each
 * explicit cast around a call adds the cast's target type. analyzeMethod then pairs every used
 * type with every returned type, reporting only what the visits stored before it ran.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.misc.audit;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.audit.plugin
{
    /// <summary>
	/// Looks for incompatible cast and return of an object
	/// </summary>
    public class MIC : AuditRuleImpl
    {
        public MIC() : base(STATEMENT_GRP | EXPRESSION_GRP | DECLARATION_GRP | DATAFLOW_REQ)
        {
        }

        public override void visitReturnStatement(AptReturnStatement stmt)
        {
            AptMethod m = stmt.DeclaringMethod;
            if (m != null)
            {
                AptExpression e = stmt.ReturnExpression;
                if (e != null)
                {
                    MethodResult mr = getMethodResult(m);
                    mr.returns.add(new Result(e.RuntimeType, stmt.Position));
                }
            }
        }

        public override void visitCastExpression(AptCastExpression cast)
        {
            // Implicit casts are ignored, and only a cast written directly around a call, as in
            // (T)m(), records a use.
            if (!cast.ImplicitCast)
            {
                AptExpression e = cast.Operand;
                if (e is AptMethodCallExpression)
                {
                    AptMethodCallExpression call = (AptMethodCallExpression)e;
                    AptMethod m = call.Method;
                    if (m != null)
                    {
                        MethodResult mr = getMethodResult(m);
                        mr.used.add(new Result(cast.Type, cast.Position));
                    }
                }
            }
        }

        public override void analyzeMethod(AptMethod method)
        {
            MethodResult mr = (MethodResult)method.getAuditData(typeof(MethodResult));
            if (mr != null)
            {
                IAuditMessage msg = null;
                for (int i = 0; i < mr.used.size(); i++)
                {
                    for (int j = 0; j < mr.returns.size(); j++)
                    {
                        Result r1 = (Result)mr.used.getItem(i);
                        Result r2 = (Result)mr.returns.getItem(j);

                        // Example: the method returns a value of runtime type A and a caller casts
                        // the result to an unrelated type B. Neither direction is assignable, so
                        // the pair is reported; casting to a subtype or supertype of A passes.
                        if (!r1.type.isAssignableTo(r2.type) && !r2.type.isAssignableTo(r1.type))
                        {
                            // The method-level message is created on the first bad pair, and every
                            // bad pair adds both positions under it.
                            if (msg == null)
                            {
                                msg = message(method, "AuditMIC.1");
                            }
                            message(msg, r1.pos, "AuditMIC.2", r1.type);
                            message(msg, r2.pos, "AuditMIC.3", r2.type);
                        }
                    }
                }
            }
        }

        internal class MethodResult : AptAuditData
        {
            internal SafeArrayList returns = new SafeArrayList();
            internal SafeArrayList used = new SafeArrayList();
        }

        internal class Result
        {
            internal AptType type;
            internal AptPosition pos;

            internal Result(AptType type, AptPosition pos)
            {
                this.type = type;
                this.pos = pos;
            }
        }

        /// <summary>
        /// Creates and attaches the collector on first use, so all returns and casts of one method
        /// share it.
        /// </summary>
        private static MethodResult getMethodResult(AptMethod method)
        {
            MethodResult mr = (MethodResult)method.getAuditData(typeof(MethodResult));
            if (mr == null)
            {
                mr = new MethodResult();
                method.setAuditData(mr);
            }
            return mr;
        }
    }
}
