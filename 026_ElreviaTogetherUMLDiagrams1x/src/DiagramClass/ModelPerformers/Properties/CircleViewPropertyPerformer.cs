/*
 * Reads and writes the boolean $circleView of a class's diagram element. A read uses the inner
 * property and falls back to showCircle. It yields False when neither is set or no diagram element
 * is found. After a write that returns a property, the caches of links ending at the element are
 * cleared, and so is the cache of the element's own entity, so dependent displays recompute.
 */
using System;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;
using Elrevia.Together.UMLDiagrams1x.Common.Utils;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Properties
{
using Link = Elrevia.Together.OpenAPI3.Model.Elements.Link;
	/// <summary>
	/// PropertyPerformer, that sets the circle view of class element.
	/// </summary>
	public class CircleViewPropertyPerformer : BooleanPropertyPerformer
	{
		public CircleViewPropertyPerformer ()
			: base("$circleView")
		{}

		/// <summary>
		/// Clears the property caches of the links ending at the element and of its entity after the value is set.
		/// </summary>
		protected override Elrevia.Together.OpenAPI3.Model.Elements.Property SetValue (
			Element element, 
			string propName,
			string propValue, 
			Element template)
		{
			Elrevia.Together.OpenAPI3.Model.Elements.Property result = base.SetValue (
				element, propName, propValue, template );
			
			if (result != null)
			{
				// The element is used as a Reference. Its collection lists the ids of links in
				// which the element takes part at either end.
				ReferenceCollection refCol = (element as Reference).getReferenceCollection();
				IIdEnumerator ide = refCol.getLinkReferencesByParticipant ( element.getUniqueName().getID() );
				while( ide.MoveNext() )
				{
					Link link = element.getModel().findElement( ide.CurrentId ) as Link;
                    // Links where the element is only the source keep their caches.
                    if (link.Destination.Equals(element))
					{
						Elrevia.Together.OpenAPI3.Model.Extension.Cache.PropertyCache cache = 
							link as Elrevia.Together.OpenAPI3.Model.Extension.Cache.PropertyCache;
						cache.ClearPropertyCache( null, true );
					}
				}

				( (element as Reference).getEntity() as Elrevia.Together.OpenAPI3.Model.Extension.Cache.PropertyCache)
					.ClearPropertyCache( null, true );
			}

			return result;
		}

        protected override string GetValue(Element element, string propName)
        {
            // Only the name this performer was built with is accepted; any other name throws.
            if (propName != this.PropertyName)
                throw new ArgumentException("Wrong property name "+ propName);
            bool isShow = false;
            IDSElement DSElement = DMPerformerUtil.FindDSElement( element );
            if (DSElement != null)
            {
                string show = DSElement.getProperty(this.InnerPropertyName);
                // When the inner value is missing, showCircle decides. For example, showCircle
                // alone set to true gives "True".
                if (show == null)
                    show = DSElement.getProperty("showCircle");
                isShow = DMPerformerUtil.IsTrueValue(show);
            }

            return isShow.ToString();
        }
	}
}
