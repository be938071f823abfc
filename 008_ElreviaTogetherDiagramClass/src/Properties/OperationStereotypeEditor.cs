/*
 * Combo box editor listing four operation stereotypes (constructor, external, query and update),
 * each with a resource key resolved through the core resource provider.
 */
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.DiagramClass.Properties
{
    public class OperationStereotypeEditor : ComboBoxEditor
    {
        public OperationStereotypeEditor() : base("$editor.operation.stereotype", false)
        {
        }

        override protected string[,] GetData()
        {
            string[,] result;
            string[,] data = new string[4,2];
            // The stored value constructor is the string OperationRegPropertyPerformer looks for
            // when it chooses a constructor registration class.
            data[0,0] = "constructor";
            data[0,1] = "Stereotype.constructor";
            data[1,0] = "external";
            data[1,1] = "Stereotype.external";
            data[2,0] = "query";
            data[2,1] = "Stereotype.query";
            data[3,0] = "update";
            data[3,1] = "Stereotype.update";
            result = data;
            return result;
        }

        override protected IResProvider GetResourceProvider()
        {
            return ResourcesAccess.ResManager.CoreResourceProvider();
        }
    }
}
