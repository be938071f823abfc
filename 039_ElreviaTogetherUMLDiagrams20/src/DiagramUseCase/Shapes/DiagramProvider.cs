using Elrevia.Together.Diagram.Basics.Diagram.Util;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Elrevia.Together.UMLDiagrams1x.DiagramUseCase.Shapes;

namespace Elrevia.Together.UMLDiagrams20.DiagramUseCase.Shapes
{
    /// <summary>The viewmaps of the use case diagram 2.0: the UML 1.x actor, use case, boundary and link shapes.</summary>
    internal class DiagramProvider : DiagramExtensionProvider
    {
        public DiagramProvider(string group) : base(group)
        {
            addViewmap("UseCaseDiagram20", new DiagramViewmap());
            addViewmap("Actor20", new ActorViewmap());
            addViewmap("UseCase20", new UseCaseViewmap());
            addViewmap("UseCaseClassifier20", new SystemBoundaryViewmap());
            addViewmap("Include20", new IncludesLinkViewmap());
            ViewmapRegistrationUtil.addSatelliteViewmaps(this, "Include20", IncludesLinkViewmap.getSatelliteViewmaps());
            addViewmap("Extend20", new ExtendsLinkViewmap());
            ViewmapRegistrationUtil.addSatelliteViewmaps(this, "Extend20", ExtendsLinkViewmap.getSatelliteViewmaps());
        }
    }
}
