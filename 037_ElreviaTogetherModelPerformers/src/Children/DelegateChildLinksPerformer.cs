using System.Collections;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.SCI;

namespace Elrevia.Together.ModelPerformers.Children
{
    /// <summary>
    /// Summary description for DelegateChildLinksPerformer.
    /// </summary>
    public class DelegateChildLinksPerformer : SciChildEntitiesPerformer
    {
        //**************************************************************
        protected override ICollection GetChildLinks(
            Entity parent, bool onlyNew)
        {
            ArrayList undSet = new ArrayList();
            LinksFan links = new LinksFan();
            DetectDesignDependencies(parent, undSet, links, onlyNew);
            //autodependency
			Entity project =
    			ModelSearchHelper.FindParentByMetaclass(parent, new string[] {"Project"});
			// Auto dependencies are added only when the project option is on. Design dependencies
			// are gathered first, and their fan is used to skip duplicates. FindParentByMetaclass
			// is assumed to find a project; a null result would throw here.
			if (GetOptionValue(project.getPropertyValue(
				"$name"), 
				"SourceCode.AutoDependency"))
			{
				SciDelegate deputat = SciHelperAccess.SciHelper.FindSciElement(parent) as SciDelegate;
				if (deputat != null)
				{
					DetectDependenciesInDelegate(deputat, links, undSet);
				}
			}
            return undSet;
        }

        protected override void bindModelElement(Entity entity)
        {
			SciUtils.BindNodeWithModel(entity);
        }

        //detect autodepencecy in delegates
        protected void DetectDependenciesInDelegate(SciDelegate deputat, LinksFan links, ArrayList undSet)
        {
            //check autodepencecy in return type
            SciType resultType = deputat.ReturnType;
            if (resultType != null)
            {
                // The return-type link is cached with the delegate itself as its owner, while
                // parameter links use the parameter. The link is recorded in the fan, so a type
                // used both as return and parameter type gets one autodependency entry.
                DetectDependency(deputat, deputat, resultType, links, undSet);
            }
            foreach (object item in deputat.ParameterList.Parameters)
            {
                SciParameter param = item as SciParameter;
                SciType paramType = param.Type;
                if (paramType != null)
                {
                    DetectDependency(deputat, param, paramType, links, undSet);
                }
            }
        }

	    //**************************************************************
    }
}
