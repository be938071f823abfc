/*
 * Deletes an association link. When the element's doc comment has a non-blank @Associates
 * property, the link is removed by setting that property to null on the model node rather than by
 * deleting code. Otherwise the code element is deleted if it allows it. Exceptions are logged, and
 * the method returns true in every case, including when no element is found.
 */
using System;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.ModelPerformers.Delete
{
    public class AssociationLinkDeletePerformer : SciDeletePerformer
    {
        protected override bool Delete(Entity entity)
        {
            SciElement element = SciHelperAccess.SciHelper.FindSciElement(entity);
            if (element != null) {
                try {
                    string associateProp = Basics.SciUtils.GetDocCommentProperty(element, "@Associates");
                    if (associateProp != null && associateProp.Trim().Length > 0 ) {
                        Element mElement = SciHelperAccess.SciHelper.FindModelNode(element);
                        if (mElement != null) {
                            ((PropertyMap) mElement).setPropertyValue ("@Associates", null);
                        }
                    } else if(element.CanDelete()) {
                        element.Delete();
                    }
                } catch(Exception e) {
                    GlobalLog.Instance.TraceException("ModelPerformers", this, e);
                }
            }
            return true;
        }
    }
}
