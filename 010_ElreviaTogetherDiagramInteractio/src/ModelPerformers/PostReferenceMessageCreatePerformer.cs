/*
 * When a message reference is created, applies a chain number held on its entity under
 * "Ref_Chain_Number" as the reference's "@ChainNumber". This happens only on the diagram whose id
 * was stored under "Actual_Diagram_Id".
 */
using System;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{
    public class PostReferenceMessageCreatePerformer : BasicPostReferenceCreatePerformer
    {
        protected override void PostCreate(Reference parent, Reference child, ReferenceCollection refCollection)
        {
            Entity mesEntity = child.getEntity();
            string chainNumber = mesEntity.getObjectPropertyValue("Ref_Chain_Number") as string;
            if (chainNumber != null)
            {
                // Convert.ToInt32 turns a missing id into 0.
                int expectedDiagramId = Convert.ToInt32(mesEntity.getObjectPropertyValue("Actual_Diagram_Id"));
                
                int diagramId = ModelSearchHelper.FindParentDiagram(child).getUniqueName().getID();
                // On any other diagram both markers stay, so a later reference on the expected
                // diagram can still take them.
                if (diagramId == expectedDiagramId)
                {
                    try
                    {
                        child.setPropertyValue("@ChainNumber", chainNumber);
                    }
                    catch (Elrevia.Together.OpenAPI3.Model.Elements.VetoException)
                    {
                    }
                    // Cleared even when the set was vetoed, so the chain number is applied at most
                    // once.
                    mesEntity.setObjectPropertyValue("Ref_Chain_Number", null);
                    mesEntity.setObjectPropertyValue("Actual_Diagram_Id", null);
                }
            }
        }
    }
}
