using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Delete;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.ModelPerformers.Delete
{
    /// <summary>
    /// Pre delete Performer used to delete generalization links 2.0 in design projects 
    /// </summary>
    internal class GeneralizationPreDeletePerformer20 : GeneralizationPreDeletePerformer
    {
        /// <summary>
        /// Creates the performer and set the implemented GeneralizationLinkHelper 
        /// </summary>
        public GeneralizationPreDeletePerformer20()
            : base(new GeneralizationLinkHelper())
        {
        }
    }
}
