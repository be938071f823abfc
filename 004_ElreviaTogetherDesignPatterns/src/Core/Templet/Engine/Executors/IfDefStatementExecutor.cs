/*
 * Decides whether the block under an ifdef statement is skipped by setting m_bEnd, which Next
 * turns into End or Next. The "In" property is tested for a string or for a model element. An
 * "equal" or "notequal" property, if present, replaces that test whenever both values are
 * non-null.
 */
namespace Elrevia.Together.DesignPatterns.Core.Templet.Engine.Executors
{
    internal class IfDefStatementExecutor : AbstractStatementExecutor
    {
        /// <summary>
        /// True when the guarded block must be skipped; it is reset at the start of each DoExecute.
        /// </summary>
        private bool m_bEnd;

        public IfDefStatementExecutor(TempletStatement objStatement) : base(objStatement)
        {
        }

        public override TempletNextStatement Next
        {
            get
            {
                if (m_bEnd)
                {
                    return TempletNextStatement.End;
                }

                return TempletNextStatement.Next;
            }
        }

        protected internal override bool DoExecute()
        {
            Elrevia.Together.DesignPatterns.InternalAPI.Templet.ITempletStatementProperty property = Statement.getInProperty("In");
            m_bEnd = false;

            // Values of any other type leave m_bEnd false, so the block runs.
            if (Elrevia.Together.DesignPatterns.InternalAPI.Templet.TempletVariableType.TVT_String.Equals(property.Operation.Value.ValueType))
            {
                string sVar = property.Operation.Value.Value as string;

                // A null, empty or whitespace-only string counts as undefined.
                if (sVar == null || sVar.Trim().Length == 0)
                {
                    m_bEnd = true;
                }

                // "notequal" is read only when there is no "equal" property.
                Elrevia.Together.DesignPatterns.InternalAPI.Templet.ITempletStatementProperty objPropertyNot = Statement.getInProperty("equal");
                if (objPropertyNot != null)
                {
                    string sProp = objPropertyNot.Operation.Value.Value as string;

                    if (sVar != null && sProp != null)
                    {
                        // This overrides the emptiness test. With In "x" and equal "x" the block
                        // runs; with equal "y" it is skipped.
                        m_bEnd = !sVar.Equals(sProp);
                    }
                }
                else
                {
                    objPropertyNot = Statement.getInProperty("notequal");
                    if (objPropertyNot != null)
                    {
                        string sProp = objPropertyNot.Operation.Value.Value as string;

                        if (sVar != null && sProp != null)
                        {
                            // With In "x" and notequal "x" the block is skipped; with notequal "y"
                            // it runs.
                            m_bEnd = sVar.Equals(sProp);
                        }
                    }
                }
            }
            else if (Elrevia.Together.DesignPatterns.InternalAPI.Templet.TempletVariableType.TVT_ModelElement.Equals(property.Operation.Value.ValueType))
            {
                object sVar = property.Operation.Value.Value;

                // A null element counts as undefined. The comparisons below never run for it, so
                // it stays skipped.
                if (sVar == null)
                {
                    m_bEnd = true;
                }

                Elrevia.Together.DesignPatterns.InternalAPI.Templet.ITempletStatementProperty objPropertyNot = Statement.getInProperty("equal");
                if (objPropertyNot != null)
                {
                    object sProp = objPropertyNot.Operation.Value.Value;

                    if (sVar != null && sProp != null)
                    {
                        // Elements are compared with Equals, so the result depends on how the
                        // element type defines equality.
                        m_bEnd = !sVar.Equals(sProp);
                    }
                }
                else
                {
                    objPropertyNot = Statement.getInProperty("notequal");
                    if (objPropertyNot != null)
                    {
                        object sProp = objPropertyNot.Operation.Value.Value;

                        if (sVar != null && sProp != null)
                        {
                            m_bEnd = sVar.Equals(sProp);
                        }
                    }
                }
            }

            return true;
        }
    }
}
