using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Create;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.ModelPerformers.Create
{
    /// <summary>
    /// Performer used to create generalization links 2.0 in design projects 
    /// </summary>
    internal class GeneralizationLinkCreatePerformer20 : GeneralizationLinkCreatePerformer
    {
        /// <summary>
        /// Creates the performer and set the implemented GeneralizationLinkHelper 
        /// </summary>
        public GeneralizationLinkCreatePerformer20()
            : base(new GeneralizationLinkHelper())
        {
        }
        
    }
}
