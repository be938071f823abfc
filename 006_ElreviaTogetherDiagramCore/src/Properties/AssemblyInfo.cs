using System.Runtime.CompilerServices;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Elrevia.Together.OpenAPI3.Diagram;
using Elrevia.Together.InternalAPI.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram;

[assembly: TogetherService(typeof(Elrevia.Together.Diagram.Core.DiagramManager), true, true, typeof(IDiagramDrawingManager), typeof(IDiagramDocumentManager), typeof(IDiagramManager))]
[assembly: InternalsVisibleTo("Elrevia.Together.Diagram.Core.Tests")]
