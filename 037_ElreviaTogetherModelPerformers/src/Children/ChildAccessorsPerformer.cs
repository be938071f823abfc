/*
 * Lists the accessors of a compound member as child nodes and turns each into a unique-name
 * descriptor; these nodes bind through the SCI helper.
 */
using System;
using System.Collections;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.SCI;
using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.ModelPerformers.Children
{
    /// <summary>
    /// Handle accessor child nodes of compound members.
    /// </summary>
    public class ChildAccessorsPerformer : SciChildEntitiesPerformer
    {
		//**************************************************************
        protected override ICollection GetChildNodes(
            Entity parent, bool onlyNew)
        {
            ArrayList undSet = new ArrayList();
            // Any exception is logged, and whatever descriptors were collected before it are
            // returned.
            try
            {
                SciCompoundMember sciMember =
                    SciUtils.FindCodeElement(parent) as SciCompoundMember;
                if (sciMember == null)
                {
                    // Null, not an empty list, signals a parent that does not resolve to a
                    // compound member.
                    return null;
                }
                foreach (object item in sciMember.Accessors)
                {
                    SciAccessor sciAccssr = item as SciAccessor;
					// Given onlyNew, isSkipRequiredForNode decides which accessors to leave out.
					if (isSkipRequiredForNode(sciAccssr, onlyNew))
					{
						continue;
					}
                    UniqueNameDescriptor un =
                        SciUtils.CreateUNDescriptor(sciAccssr);
                    undSet.Add(un);
                }
            }
            catch (Exception ex)
            {
                GlobalLog.Instance.TraceException(
                    "ModelPerformers", this, ex);
            }
            return undSet;
        }

        protected override void bindModelElement(Entity entity)
        {
			SciUtils.BindNodeWithModel(entity);
        }
		//**************************************************************
    }
}
