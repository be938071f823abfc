using Elrevia.Together.Diagram.Basics.Diagram.Util;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram
{
  /// <summary>
  /// Registers the viewmaps of the elements every 1.x diagram shares: notes, images, objects
  /// and the inheritance links, by their metaclass names.
  /// </summary>
  internal class CommonDiagramExtensionProvider : DiagramExtensionProvider
  {
    public CommonDiagramExtensionProvider(string group) : base(group)
    {
      addViewmap(new object[] { "Note", new NoteViewmap() });
      addViewmap(new object[] { "Note Link", new NoteLinkViewmap() });
      addViewmap(new object[] { "Image Node", new ImageNodeViewmap() });
      addViewmap(new object[] { "Image Point", new ImagePointViewmap() });
      addViewmap(new object[] { "Image Link", new ImageLinkViewmap() });
      addViewmap(new object[] { "Object", new ObjectViewmap() });
      addViewmap(new object[] { "Generalization Link", new GeneralizationLinkViewmap() });
      addViewmap(new object[] { "Implementation Link", new ImplementationLinkViewmap() });
      ViewmapRegistrationUtil.addSatelliteViewmaps(this, "Implementation Link", ImplementationLinkViewmap.getSatelliteViewmaps());
    }
  }
}
