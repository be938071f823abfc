/*
 * Resolves the association end's source from the class that owns the link. A change of destination
 * is allowed only when the new end is a different element and is a class, interface, delegate or
 * enum.
 */
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.OpenAPI3.Model.Utils;
using ModelLink = Elrevia.Together.OpenAPI3.Model.Elements.Link;

namespace Elrevia.Together.ModelPerformers.Link
{
	/// <summary>
	/// The Performer for AssociationEndLink.
	/// </summary>
	public class AssociationEndLinkPerformer : AssociationLinkPerformer
	{
		/// <see cref="BasicLinkPerformer.GetSource">
		protected override System.String GetSource(Element link)
		{
			System.String source = null;
			// Looks up code for the link's parent, not the link itself. If that element is not a
			// SciClass, the as-cast yields null and null is returned.
			SciClass code = SciUtils.FindCodeElement(link.getParent()) as SciClass;
			if(code != null)
			{
				source = ((SciHelperEx)SciHelperAccess.SciHelper).getAssociationClassLinkAspectUin(code);
			}
			return source;
		}

		/// <see cref="BasicLinkPerformer.CanSetParticipants">
		protected override bool CanSetParticipants(Entity link, Entity newSource, Entity newDest)
		{
			bool canSet = false;
			SciElement oldDestElement = SciHelperAccess.SciHelper.FindSciElement(((ModelLink)link).Destination);
			SciElement newDestElement = SciHelperAccess.SciHelper.FindSciElement(newDest);
			// The same element as before means no change, so canSet stays false. newSource is
			// never consulted.
			if(newDestElement != oldDestElement)
			{
				System.String newMoniker = MetaInfoUtils.GetMetaType(newDest);
				// Unlike the association performer, struct, typedef and union targets are refused.
				// For example, mt:Struct yields false.
				canSet = "mt:Class" == newMoniker || "mt:Interface" == newMoniker || "mt:Delegate" == newMoniker || "mt:Enum" == newMoniker;
			}
			return canSet;
		}
	}
}
