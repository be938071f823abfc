/*
 * Assigns the first input property's value to the first output property. If their value types
 * differ, it records an error and returns false. With UseExistent set, the new value is appended
 * to what the output already holds instead of replacing it.
 */
namespace Elrevia.Together.DesignPatterns.Core.Templet.Engine.Executors
{
    internal class LetStatementExecutor : AbstractStatementExecutor
    {
        public LetStatementExecutor(TempletStatement objStatement) : base(objStatement)
        {
        }

        protected internal override bool DoExecute()
        {
            bool result = false;
            Elrevia.Together.DesignPatterns.InternalAPI.Templet.ITempletStatementProperty objInProperty = Statement.getInProperty(0);
            Elrevia.Together.DesignPatterns.InternalAPI.Templet.ITempletStatementProperty objOutProperty = Statement.getOutProperty(0);
            if (objInProperty.Operation.Value.ValueType != objOutProperty.Operation.Value.ValueType)
            {
                Statement.Context.AddError(Elrevia.Together.DesignPatterns.InternalAPI.Templet.TempletErrorType.Executor, DPResources.GetString("$error_bad_assign_type"), "", Statement.Number);
            }
            else
            {
                if (Statement.UseExistent)
                {
                    // Model elements accumulate as an array: the existing Values followed by the
                    // input as the last entry. Entries that are not Element become null.
                    if (Elrevia.Together.DesignPatterns.InternalAPI.Templet.TempletVariableType.TVT_ModelElement.Equals(objOutProperty.Operation.Value.ValueType))
                    {
                        object[] objProps = objOutProperty.Operation.Value.Values;
                        // One extra slot is reserved for the appended input element.
                        Elrevia.Together.OpenAPI3.Model.Elements.Element[] elems = new Elrevia.Together.OpenAPI3.Model.Elements.Element[objProps.Length + 1];
                        for (int i = 0; i < objProps.Length; i++)
                        {
                            elems[i] = objProps[i] as Elrevia.Together.OpenAPI3.Model.Elements.Element;
                        }
                        elems[elems.Length - 1] = objInProperty.Operation.Value.Value as Elrevia.Together.OpenAPI3.Model.Elements.Element;
                        objOutProperty.Operation.Value.Value = elems;
                    }
                    else
                    {
                        // Strings accumulate as a comma-separated list: existing "a" plus input
                        // "b" gives "a,b", and a null or empty output gives just "b".
                        string sText = objOutProperty.Operation.Value.Value as string;
                        if (sText == null) sText = "";
                        if (sText.Length > 0) sText += ",";

                        sText += objInProperty.Operation.Value.Value;
                        objOutProperty.Operation.Value.Value = sText;
                    }
                }
                else
                {
                    objOutProperty.Operation.Value.Value = objInProperty.Operation.Value.Value;
                }

                result = true;
            }
            return result;
        }
    }
}
