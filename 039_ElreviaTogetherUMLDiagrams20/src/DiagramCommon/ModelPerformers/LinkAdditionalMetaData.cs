/*
 * Metadata for any registered class, passing null and "Unknown" to the base. It declares one link
 * type as outgoing to the given destinations and as a self link.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams20.DiagramCommon.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.ModelPerformers
{
    class LinkAdditionalMetaData : MetaData
    {
        public LinkAdditionalMetaData(string regClass, string linkClass, string[] destinations)
            : base(null, "Unknown", regClass)
        {
            addOutgoing(linkClass, destinations);
            addSelfLink(linkClass);
        }
    }
}
