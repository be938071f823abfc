/*
 * Describes the 2.0 association link, registered as KernelAssociation20. It declares
 * ClientSubsetsLink20 and SupplierSubsetsLink20 as outgoing to Attribute20, plus a
 * KernelAssociation20 self link.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams20.DiagramCommon.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.ModelPerformers
{
    class AssociationLink20Data : LinkMetaData
    {
        public AssociationLink20Data() :
            base("mf:AssociationLink", "mt:design:AssociationLink", "KernelAssociation20", 
                "KernelAssociation20")
        {
            addOutgoing("ClientSubsetsLink20", new []{"rc:design:Attribute20"});
            addOutgoing("SupplierSubsetsLink20", new []{"rc:design:Attribute20"});
                       
            addSelfLink("KernelAssociation20");
        }
    }
}
