/*
 * After a property of an association class is set, finds the class's connector through
 * ClassUtils.GetConnectorForAssociationClass. It clears the property cache of that connector and,
 * when the connector has a destination, that destination's cache as well, so derived values are
 * recomputed on the next read. Non-entities and classes without a connector are ignored.
 */
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Properties
{
using Link = Elrevia.Together.OpenAPI3.Model.Elements.Link;
    internal class AssociationClassPostPropertyPerformer : BasicPostPropertyPerformer
	{
		public AssociationClassPostPropertyPerformer ()
		{
		}

		protected override void PostSetValue (
			Element element, 
			string propName, 
			string newValue,
			string oldValue)
		{
			Entity elm = element as Entity;
			if (elm != null)
			{
				Entity connector = ClassUtils.GetConnectorForAssociationClass (elm);
				if (connector != null)
				{
					((PropertyCache)connector).ClearPropertyCache (null, true);
					if (((Link)connector).Destination != null)
						((PropertyCache)((Link)connector).Destination).ClearPropertyCache (null, true);
				}
			}
		}
	}
}
