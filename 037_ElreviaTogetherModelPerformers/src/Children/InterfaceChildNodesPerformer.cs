/*
 * Lists interface child nodes exactly as ClassChildNodesPerformer does and adds no behavior of its
 * own.
 */
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.ModelPerformers.Children
{
    public class InterfaceChildNodesPerformer : ClassChildNodesPerformer
    {
        //**************************************************************
		//**************************************************************
    }
}
