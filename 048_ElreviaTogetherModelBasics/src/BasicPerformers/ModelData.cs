/*
 * Node metadata that passes the fixed string "Model" to its base constructor.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.ModelBasics.BasicPerformers 
{
    public class ModelData : NodeMetaData
    {
        public ModelData() : base("Model")
        {
        }
    }
}
