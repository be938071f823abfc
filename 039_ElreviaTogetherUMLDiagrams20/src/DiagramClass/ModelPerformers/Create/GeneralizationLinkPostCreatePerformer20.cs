using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Create;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.ModelPerformers.Create
{
    /// <summary>
    /// Post create Performer used to create generalization links 2.0 in design projects 
    /// </summary>
    internal class GeneralizationLinkPostCreatePerformer20 : GeneralizationLinkPostCreatePerformer
    {
        /// <summary>
        /// Creates the performer and set the implemented GeneralizationLinkHelper 
        /// </summary>
        public GeneralizationLinkPostCreatePerformer20()
            : base(new GeneralizationLinkHelper())
        {
        }
     }
}
