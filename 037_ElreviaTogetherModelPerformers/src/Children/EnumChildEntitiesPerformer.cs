/*
 * Lists the constants of an enum as rc:EnumValue child nodes, one for each field member of the
 * backing SCI class. Child links are only the dependencies drawn in design.
 */
using System;
using System.Collections;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.ModelPerformers.Children
{
	public class EnumChildEntitiesPerformer : SciChildEntitiesPerformer
	{
		protected override  ICollection GetChildNodes(
            Elrevia.Together.OpenAPI3.Model.Elements.Entity parent, bool onlyNew)
		{
			ArrayList undSet= new ArrayList();
			try
			{
				SciClass sciClass = SciUtils.FindCodeElement(parent) as SciClass;
				if (sciClass == null)
				{
					return null;
				}
				// Only SciField members become values and other members are ignored; onlyNew plays
				// no part here, so every field is listed on each call.
				foreach (object sciMember in sciClass.Members)
				{
					SciField sciField = sciMember as SciField;
					if (sciField != null)
					{
						string metaclass = "rc:EnumValue";
						UniqueNameDescriptor un =
							SciUinDescriptorAdapter.CreateNodeUNDescriptor(
							metaclass, sciField.Name, sciField);
						undSet.Add(un);
					}
				}
			}
			catch (Exception ex)
			{
				// The exception is logged and the descriptors gathered so far are returned; null
				// is returned only when the parent has no SciClass.
				GlobalLog.Instance.TraceException(
                    "ModelPerformers", this, ex);
			}
			return undSet;
		}

        protected override ICollection GetChildLinks(Entity parent, bool onlyNew)
        {
            ArrayList undSet = new ArrayList();
            LinksFan links = new LinksFan();
            // Enums get no code-derived links; only dependencies drawn in design are collected.
            DetectDesignDependencies(parent, undSet, links, onlyNew);
            return undSet;
        }
		protected override void bindModelElement(Entity entity)
		{
	        SciUtils.BindNodeWithModel(entity);
        }
	}
}
