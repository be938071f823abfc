/*
 * Deletes an inheritance link by finding its SciInheritance and calling Delete. It returns true
 * only when that call completes, while a missing element or any exception gives false and the
 * exception is discarded. One shared instance is created lazily on first access of Instance, and
 * the private constructor keeps other code from creating more.
 */
using Elrevia.SCI;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SCI;

namespace Elrevia.Together.ModelPerformers.Delete
{
    public class InheritanceLinkDeletePerformer : SciDeletePerformer
    {
        private static InheritanceLinkDeletePerformer ourInstance = null;
        
        public static InheritanceLinkDeletePerformer Instance {
            get {
                if (ourInstance == null) {
                    ourInstance = new InheritanceLinkDeletePerformer();
                }
                return ourInstance;
            }
        }
        
        private InheritanceLinkDeletePerformer()
        {
        }

        protected override bool Delete(Entity entity)
        {
            bool isDeleted = false;
            
            SciInheritance element = SciHelperAccess.SciHelper.FindSciElement(entity) as SciInheritance;
            if (element != null) {
                try {
                    element.Delete();
                    isDeleted = true;
                }catch {
                }
            }
            return isDeleted;
        }
    }
}
