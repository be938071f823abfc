/*
 * After the property this performer is registered for is set, rebinds the messages of the element,
 * cast to Entity, through ActionUtil.RebindMessages. The property name and both values are
 * ignored.
 */
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DiagramInteraction.Util;

namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{	
    class PostInstantiatesPropertyPerformer : BasicPostPropertyPerformer
    {
        #region PostSetValue
        protected override void PostSetValue(Element element, string propName, string newValue, string oldValue)
        {
            ActionUtil.RebindMessages(element as Entity);
        }
        #endregion //PostSetValue
    }
}
