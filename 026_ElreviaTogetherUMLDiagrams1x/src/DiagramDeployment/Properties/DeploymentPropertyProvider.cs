/*
 * Supplies the property lists shown for Node elements and for the Deployment Diagram; the
 * constructor fills both tables under the group key it is given.
 */
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;

namespace Elrevia.Together.UMLDiagrams1x.DiagramDeployment.Properties
{
  public class DeploymentPropertyProvider : PropertyExtensionProvider
  {
    public DeploymentPropertyProvider(string group)
      : base(group)
    {
      AddNodeProperties();
      AddDeploymentDiagramProperties();
    }
    #region properties info tables
    /// <summary>
    /// Node lists name, colours and gradient settings, stereotype, the component type property,
    /// explanation, custom properties and description; the explanation property feeds the node
    /// shape's expandable explanation area.
    /// </summary>
    private void AddNodeProperties()
    {
      string[] sPropList = new string[]{
                  "$property.common.name",
                  "$property.common.foregroundcolor",
                  "$property.common.backgroundcolor",
                  "$property.common.gradient_on",
                  "$property.common.gradient_colorone",
                  "$property.common.gradient_colortwo",
                  "$property.common.gradient_mode",
                  "$property.common.gradient_area",
                  "$property.common.stereotype",
                  "$property.component.type",
                  "$property.common.explanation",
                  "$property.common.custom_property",
                  "$property.common.description"
              };

      // Registers the list for elements of kind Node.
      AddPropertyInfo(sPropList, "Node");
    }
    /// <summary>
    /// The diagram gets a shorter list: alias, name, diagram stereotype, custom properties and
    /// description.
    /// </summary>
    private void AddDeploymentDiagramProperties()
    {
      string[] sPropList = new string[]{
                  "$property.common.alias",
                  "$property.common.name",
                  "$property.common.diagram_stereotype",
                  "$property.common.custom_property",
                  "$property.common.description"
              };

      AddPropertyInfo(sPropList, "Deployment Diagram");
    }
    #endregion
  }
}
