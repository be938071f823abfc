/*
 * After a property is set on the element, clears its entire property cache and then saves the
 * design-model storage under the element's id. The cast requires the element to implement
 * PropertyCache.
 */
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.DiagramInteraction.Util;

namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{	
    public class PostViewtypePropertyPerformer : BasicPostPropertyPerformer
    {
        #region PostSetValue
        protected override void PostSetValue(Element element, string propName, string newValue, string oldValue)
        {
        	((PropertyCache)element).ClearPropertyCache(null, true);
			DesignModelAccess.Model.SaveStorage( element.getUniqueName().getID());
        }
        #endregion //PostSetValue
	}
}
