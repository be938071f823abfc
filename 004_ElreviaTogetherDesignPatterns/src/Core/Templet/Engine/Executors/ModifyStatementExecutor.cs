/*
 * Sets properties on an existing model element named by the "parent" input, instead of creating a
 * new one. It then publishes that element as the statement's Result output and as the context's
 * CreatedElement. Each eligible input property is mapped to an element property name and written
 * through PropertyFactory. A property that cannot be mapped or set is only traced, and the
 * remaining properties are still applied.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DesignPatterns.Core.Templet.Engine.Executors
{
    internal class ModifyStatementExecutor : AbstractStatementExecutor
    {
        private Entity m_objParent;
        private string m_sShapeType;

        public ModifyStatementExecutor(TempletStatement objStatement) : base(objStatement)
        {
        }

        protected internal override bool DoExecute()
        {
            bool result = false;

            Elrevia.Together.DesignPatterns.InternalAPI.Templet.ITempletStatementProperty objParentProperty = Statement.getInProperty("parent");
            // A missing parent property and a parent that is not an Entity both add the same
            // error, naming "parent", and return false.
            if (objParentProperty == null)
            {
                Statement.Context.AddError(Elrevia.Together.DesignPatterns.InternalAPI.Templet.TempletErrorType.Executor, DPResources.GetString("$error_bad_value"), "parent", Statement.Number);
            }
            else
            {
                m_objParent = objParentProperty.Operation.Value.Value as Entity;
                if (m_objParent == null)
                {
                    Statement.Context.AddError(Elrevia.Together.DesignPatterns.InternalAPI.Templet.TempletErrorType.Executor, DPResources.GetString("$error_bad_value"), "parent", Statement.Number);
                }
                else
                {
                    m_sShapeType = m_objParent.getPropertyValue("$registrationClass");
                    for (int i = 0; i < Statement.InPropertyCount && result == false; i++)
                    {
                        Elrevia.Together.DesignPatterns.InternalAPI.Templet.ITempletStatementProperty tsp = Statement.getInProperty(i);
                        // Only properties of kind TSPK_NoSource are written to the element.
                        if (tsp.Kind != Elrevia.Together.DesignPatterns.InternalAPI.Templet.TempletStatementPropertyKind.TSPK_NoSource)
                        {
                            continue;
                        }
                        // These names locate or relate the element rather than describing it, so
                        // they are never written as element properties.
                        if (tsp.Name.Equals("shapetype") || tsp.Name.Equals("parent") || tsp.Name.Equals("client")
                            || tsp.Name.Equals("supplier"))
                        {
                            continue;
                        }

                        string sValue = tsp.Operation.Value.Value as string;
                        // Boolean template properties become "True" only for the text "1"; any
                        // other value, null included, becomes "False".
                        if (Elrevia.Together.DesignPatterns.Core.Templet.Compiler.CompilerTables.IsBooleanTemplateProperty(tsp.Name))
                        {
                            if (sValue == "1")
                            {
                                sValue = bool.TrueString;
                            }
                            else
                            {
                                sValue = bool.FalseString;
                            }
                        }
                        string elementPropertyName = Elrevia.Together.DesignPatterns.Core.Templet.Compiler.CompilerTables.GetElementPropertyName(tsp.Name);
                        try
                        {
                            if (elementPropertyName == null)
                            {
                                // Exceptions here are used only to reach the shared trace handler
                                // below; they never leave this method.
                                throw new System.Exception("Unsupported property " + tsp.Name);
                            }
                            // A negative return from SetPropertyValue is treated as failure to set
                            // the property.
                            if (Elrevia.Together.DesignPatterns.Core.Code.PropertyFactory.SetPropertyValue(m_objParent, elementPropertyName, sValue) < 0)
                            {
                                throw new System.Exception("Cannot set property " + tsp.Name + "(" + elementPropertyName + ")" + "="
                                    + sValue + System.Environment.StackTrace.ToString());
                            }
                        }
                        catch (System.Exception exc)
                        {
                            // Failures are traced only when debugging is on and the error level is
                            // enabled; otherwise they are dropped silently.
                            if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
                            {
                                Tracer.Trace(Tracer.ERROR, exc);
                            }
                        }
                    }

                    SetOutput();

                    Statement.Context.CreatedElement = m_objParent;
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// The "Result" output is optional; without it the modified element is only reachable
        /// through the context.
        /// </summary>
        private void SetOutput()
        {
            Elrevia.Together.DesignPatterns.InternalAPI.Templet.ITempletStatementProperty objResultProperty = Statement.getOutProperty("Result");
            if (objResultProperty != null)
            {
                objResultProperty.Operation.Value.Value = m_objParent;
            }
        }

    }
}
