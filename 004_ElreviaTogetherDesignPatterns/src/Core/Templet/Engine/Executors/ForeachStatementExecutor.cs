/*
 * Drives a foreach loop in a template: the first DoExecute builds a list of items from the
 * statement's first input property, and each DoExecute call assigns the next item to the first
 * output property. The list and the position are kept in fields across calls, so one executor
 * instance carries the loop's state from pass to pass. Next reports End once the position has run
 * past the list and resets both fields, so the following pass through the loop reads the
 * collection again.
 */
namespace Elrevia.Together.DesignPatterns.Core.Templet.Engine.Executors
{
    internal class ForeachStatementExecutor : AbstractStatementExecutor
    {
        /// <summary>
        /// Items of the current loop; null means the collection has not been read yet in this pass.
        /// </summary>
        private System.Collections.ArrayList m_arrList;
        /// <summary>
        /// Position of the current item; DoExecute increments it before use, so the first call
        /// reads index 0.
        /// </summary>
        private int m_iCurrent = -1;

        public ForeachStatementExecutor(TempletStatement objStatement) : base(objStatement)
        {
        }

        /// <summary>
        /// Reads the collection only once per pass; later calls return straight away because the
        /// list is already built.
        /// </summary>
        private bool initEnumeration()
        {
            if (m_arrList != null) return true;

            m_arrList = new System.Collections.ArrayList();
            Elrevia.Together.DesignPatterns.InternalAPI.Templet.ITempletStatementProperty objCollectionProperty = Statement.getInProperty(0);
            if (Elrevia.Together.DesignPatterns.InternalAPI.Templet.TempletVariableType.TVT_String.Equals(objCollectionProperty.Operation.Value.ValueType))
            {
                object[] valArr = objCollectionProperty.Operation.Value.Values;
                // A multi-valued string is copied item by item; with one value or none, the single
                // Value is parsed as text instead.
                if ((valArr != null) && (valArr.Length > 1))
                {
                    for (int i = 0; i < valArr.Length; ++i)
                    {
                        m_arrList.Add(valArr[i]);
                    }
                }
                else
                {
                    string sText = objCollectionProperty.Operation.Value.Value as string;
                    if (sText != null && sText.Trim().Length > 0)
                    {
                        string[] strArr = null;
                        // A '(' after the first character means the text holds call-like items, so
                        // only ';' separates them: "f(a,b);g" gives "f(a,b)" and "g", while "a,
                        // b;c" gives "a", "b" and "c".
                        if (sText.IndexOf('(') > 0)
                        {
                            strArr = sText.Split(';');
                        }
                        else
                        {
                            strArr = sText.Split(',', ';');
                        }
                        for (int i = 0; i < strArr.Length; i++)
                        {
                            string s = strArr[i];
                            s = s.Trim();
                            m_arrList.Add(s);
                        }
                    }
                }
            }
            else if (Elrevia.Together.DesignPatterns.InternalAPI.Templet.TempletVariableType.TVT_ModelElement.Equals(objCollectionProperty.Operation.Value.ValueType))
            {
                object[] valArr = objCollectionProperty.Operation.Value.Values;
                for (int i = 0; i < valArr.Length; ++i)
                {
                    m_arrList.Add(valArr[i]);
                }
            }

            return true;
        }

        public override TempletNextStatement Next
        {
            get
            {
                // Also true when the list is empty, since the first DoExecute moves the position
                // to 0 and Count is 0.
                if (m_arrList == null || m_iCurrent >= m_arrList.Count)
                {
                    m_arrList = null;
                    m_iCurrent = -1;
                    return TempletNextStatement.End;
                }

                return TempletNextStatement.Next;
            }
        }

        protected internal override bool DoExecute()
        {
            m_iCurrent++;
            if (!initEnumeration())
            {
                Statement.Context.AddError(Elrevia.Together.DesignPatterns.InternalAPI.Templet.TempletErrorType.Executor, DPResources.GetString("$error_bad_enumeration"), "", Statement.Number);
                return false;
            }
            // Past the end, nothing is assigned and the call still succeeds; Next then reports
            // End.
            if (m_arrList == null || m_iCurrent >= m_arrList.Count)
            {
                return true;
            }

            Elrevia.Together.DesignPatterns.InternalAPI.Templet.ITempletStatementProperty objCollectionProperty = Statement.getInProperty(0);
            Elrevia.Together.DesignPatterns.InternalAPI.Templet.ITempletStatementProperty objAssignProperty = Statement.getOutProperty(0);
            if (objCollectionProperty.Operation.Value.ValueType != objAssignProperty.Operation.Value.ValueType)
            {
                Statement.Context.AddError(Elrevia.Together.DesignPatterns.InternalAPI.Templet.TempletErrorType.Executor, DPResources.GetString("$error_bad_assign_type"), "", Statement.Number);
                // Moving the position to Count makes Next end the loop and reset it, so no further
                // items are assigned.
                m_iCurrent = m_arrList.Count;
                return false;
            }

            objAssignProperty.Operation.Value.Value = m_arrList[m_iCurrent];

            return true;
        }
    }

}
