/*
 * Sets a boolean property on a reference, then copies the new value to the destination of the
 * first linked reference whose entity's metaclass is the association-class connector aspect.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Properties
{
	using Elrevia.Together.OpenAPI3.Model.Elements;
	using Elrevia.Together.OpenAPI3.Model.Enums;
	using Elrevia.Together.ModelBasics.DesignPerformers;	

	public class AssociationClassReferencePropertyPerformer : BooleanPropertyPerformer
	{
		/// <summary>
		/// With one name given, that name is used as both the exposed and the inner property name.
		/// </summary>
		public AssociationClassReferencePropertyPerformer(string propName) : this(propName, propName)
		{}

		public AssociationClassReferencePropertyPerformer(string propName, string innerPropName) : base(propName, innerPropName)
		{}

		/// <summary>
		/// In addition to inherited behavior also change the value of the same property of a second Reference in the same connector.
		/// </summary>
		protected override Property SetValue(Element element, string propName, string propValue, Element template)
		{
			// The base call runs first, so the element's own value is set even when no matching
			// linked reference exists.
			Property prop = base.SetValue(element, propName, propValue, template);
			try {
				Reference ref_ = element as Reference;
				ReferenceEnumeration refs = ref_.references();
				while (refs.hasMoreElements())
				{
					Reference otherRef = refs.next();
					if ("AssociationClassConnectorAspect" == ((Element)otherRef.getEntity()).getUniqueName().getMetaclass())
					{
						Reference destinationRef = ((Link)otherRef).Destination as Reference;
						// The inherited PropertyName is used here, not the propName argument.
						destinationRef.setPropertyValue(PropertyName, propValue, template);
						break;
					}
				}
			}
			catch {}
			// The base result is returned whether or not the copy step succeeded, because any
			// exception from it is caught above.
			return prop;
		}
	}
}
