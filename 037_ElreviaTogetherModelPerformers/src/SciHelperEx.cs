/*
 * Extends SciHelper with access to the model node and link ids and linked descriptors stored on
 * SCI objects, and with association-class link-aspect names; SciDeltaImpl casts the shared helper
 * to it.
 */
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SCI;


namespace Elrevia.Together.ModelPerformers
{
    internal interface SciHelperEx : SciHelper
    {
        int getModelNodeId(SciObject sciObject);
        int getModelLinkId(SciObject sciObject);
        int getModelProjectId(SciProject proj);
        UniqueName getLinkedDescriptor(SciObject obj);
        void setLinkedDescriptor(SciObject obj, UniqueName descriptor);
        string getAssociationClassLinkAspectUin(SciElement sciElement);
    }
}
