/*
 * Counts the distinct classes whose methods a class calls. measure clears the per-call state, runs
 * processMethod on each executable fragment and reports the size of acquaintanceClasses. Each
 * method body is walked by an ExprVisitor. The called classes are then filtered against the
 * class's ancestry and Object, the method's parameter types, the types of all fields and,
 * optionally, the classes the same method instantiates.
 */
using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.metric;
using Hashset = Elrevia.Together.InternalAPI.Util.Hashset;

namespace com.elrevia.sapient.metric.plugin
{
    public class VOD : ClassMetric
    {
        /// <summary>
        /// For one method body, gathers the declaring classes of resolved object creations and of
        /// method calls. Because these are sets, each class appears once however often it is used.
        /// </summary>
        private class ExprVisitor : AptVisitor
        {
            internal Hashset CreatedClasses => this.createdClasses;

            internal Hashset CalledClasses => this.calledClasses;

            public override void visitObjectCreationExpression(
                AptObjectCreationExpression expr)
            {
                AptDeclaration decl = expr.ReferencedDeclaration;
                // Only creations whose referenced declaration is an AptMethod are recorded. Any
                // other declaration, or none, is ignored.
                if (decl is AptMethod)
                    addContainer(this.createdClasses, (AptMethod)decl);
            }

            public override void visitMethodCallExpression(
                AptMethodCallExpression expr)
            {
                AptDeclaration decl = expr.ReferencedDeclaration;
                if (decl is AptMethod)
                    addContainer(this.calledClasses, (AptMethod)decl);
            }

            /// <summary>
            /// Declarations without a declaring class add nothing.
            /// </summary>
            private static void addContainer(Hashset set, AptMethod decl)
            {
                AptClass typ = decl.DeclaringClass;
                if (typ != null)
                    set.Add(typ);
            }

            private Hashset createdClasses = new Hashset();

            private Hashset calledClasses = new Hashset();
        }

        /// <summary>
        /// Compute the number of acquaintance classes whose methods the class calls.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="result"></param>
        public override void measure(AptClass type, IMetricResult result)
        {
            // attrTypes is nulled so that field types are recomputed for this type and not reused
            // from the class measured before.
            acquaintanceClasses = new Hashset();
            this.attrTypes = null;

            AptMethod[] methods = type.ExecutableFragments;
            var methods_length = methods.Length;
            for (int i = 0; i < methods_length; i++)
            {
                processMethod(type, methods[i]);
            }
            result.setValue(acquaintanceClasses.Count);
            // Cleared after reporting. processMethod relies on measure having created the set
            // first.
            acquaintanceClasses = null;
        }

        private void processMethod(AptClass type, AptMethod method)
        {
            var body = method.getBody();
            if (body == null)
                return;

            // Field types are collected lazily, once per measure call, on the first method that
            // has a body. A class without bodies never builds the set.
            if (this.attrTypes == null)
            {
                this.attrTypes = new Hashset();
                AptVariable[] flds = type.AllFields;
                var flds_length = flds.Length;
                for (int i = 0; i < flds_length; i++)
                {
                    var typ = flds[i].getType().ReferencedClass;
                    if (typ != null)
                        this.attrTypes.Add(typ);
                }
            }

            // Parameter types are gathered per method. A class passed to one method is excused
            // only inside that method.
            Hashset parms = new Hashset();
            var parameters = method.getParameters();
            var parameters_length = parameters.Length;
            for (int i = 0; i < parameters_length; i++)
            {
                AptClass cl = parameters[i].getType().ReferencedClass;
                if (cl != null)
                    parms.Add(cl);
            }

            var visitor = new ExprVisitor();
            body.visit(new AptRecursiveVisitor(visitor));
            Hashset bcl = visitor.CreatedClasses;
            Hashset omc = visitor.CalledClasses;
            
            // Filters run in order. For example, if a method both does new Foo() and calls a
            // method of Foo, Foo is skipped while ignorePreferred is true and counted when it is
            // false, unless another filter excludes it.
            foreach (AptClass c in omc)
            {
                if (type.isDerivedFrom(c) || c.Object)
                    continue;

                if (parms.Contains(c))
                    continue;

                if (this.attrTypes.Contains(c))
                    continue;

                if (this.ignorePreferred && bcl.Contains(c))
                    continue;

                acquaintanceClasses.Add(c);
            }
        }

        public override void setDescriptor(IAnalyzerDescriptor descriptor)
        {
            base.setDescriptor(descriptor);
            // Must be called before measure; until then ignorePreferred keeps its default of
            // false.
            ignorePreferred = descriptor.ParameterRegistry.getBooleanValue("Ignore preferred-acquaintance", true);
        }

        private bool ignorePreferred;
        private Hashset acquaintanceClasses;
        private Hashset attrTypes;
    }
}
