/*
 * Declares lookups in both directions between model elements and SCI elements, projects and
 * unique-id strings. It also declares binding an SCI object to a model id, either as a node or as
 * a link.
 */
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
using System;

namespace Elrevia.Together.OpenAPI3.SCI
{
	public interface SciHelper {

		Element FindModelNode( SciObject sciObject );

		Element FindModelLink( SciObject sciObject );

		SciElement FindSciElement( Element element );

		SciProject FindSciProject( Element element );

		/// <summary>
		/// Overload keyed by project name with the findLib flag; the other FindSciProject overload
		/// takes an element.
		/// </summary>
		SciProject FindSciProject( string name, bool findLib );

		SciProject GetSciProject( Element element, bool findLib );

        SciElement GetParent(Entity element);

   

		void BindSciObjectAsNode( SciObject sciObject, int modelId );

		void BindSciObjectAsLink( SciObject sciObject, int modelId );

        string getUin(SciElement element);

        string getLinkUin(SciElement element);

        string getAssociationLinkUin(SciElement element);

        string getUin(SciProject project);

		string GetElementFQN( Element element );

		/// <summary>
		/// String here is System.String, brought in by the using System directive, and is the same
		/// type as string.
		/// </summary>
		Entity FindClassByFQName(String sFQName, Element anchor);

		void setSciPolicy(Entity projectElement);


	}
}
