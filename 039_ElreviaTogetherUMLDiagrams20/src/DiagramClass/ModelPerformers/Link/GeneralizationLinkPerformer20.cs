using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Link;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.ModelPerformers.Link
{
    /// <summary>
    /// Performer used to change generalization links 2.0 in design projects 
    /// </summary>
    internal class GeneralizationLinkPerformer20 : GeneralizationLinkPerformer
    {
        /// <summary>
        /// Creates the performer and set the implemented GeneralizationLinkHelper 
        /// </summary>
        public GeneralizationLinkPerformer20()
            : base(new GeneralizationLinkHelper())
        {
        }
    }
}
