/*
 * Reuses class link discovery for structs but produces no generalization links. Every other link
 * kind comes from ClassChildLinksPerformer unchanged.
 */
using System.Collections;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.ModelPerformers.Children
{
    public class StructChildLinksPerformer : ClassChildLinksPerformer
    {
		//**************************************************************
		protected override void FindGeneralizationLinks(
            Entity entity, SciClass sciClass, 
            ArrayList undSet, LinksFan links, bool onlyNew)
		{
		    //nothing here
	        //Structs does not support inheritance
		}
        //**************************************************************
    }
}
