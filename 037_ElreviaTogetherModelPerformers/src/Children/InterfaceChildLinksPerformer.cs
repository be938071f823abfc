/*
 * Adjusts class link discovery for interfaces: no implementation links are produced, association
 * links come from the base scan, and links bind through the SCI link helper.
 */
using System.Collections;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.ModelPerformers.Children
{
    public class InterfaceChildLinksPerformer : ClassChildLinksPerformer
    {
		//**************************************************************
		protected override void  FindImplementationLinks(
            Entity entity, SciClass sciClass, 
			ArrayList undSet, LinksFan links, bool onlyNew)
		{
			// nothing here!
		}

		protected override void FindAssociationLinks(
		Entity entity, SciClass sciClass, 
		ArrayList undSet, LinksFan links, bool onlyNew)
		{
		    // IsCreateAssociation returns true, so this guard never returns early and the base
		    // scan runs whatever the project's SourceCode.AutoDependency option holds.
		    if (!IsCreateAssociation() &&
		        !GetOptionValue(
		            sciClass.Project.Name, 
		            "SourceCode.AutoDependency"))
		    {
		        return;
		    }
		    base.FindAssociationLinks(
		        entity, sciClass, undSet, links, onlyNew);
		}

		protected bool IsCreateAssociation()
		{
			return true;
		}

        protected override void bindModelElement(Entity entity)
        {
			// The children here are links, so they bind with BindLinkWithModel rather than the
			// node binding used by node performers.
			SciUtils.BindLinkWithModel(entity);
        }

		protected override bool CheckConfigOptions()
		{
			return false;
		}
		//**************************************************************
    }
}
