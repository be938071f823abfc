/*
 * Chooses a diagram's registration class from its "@ViewType". "Collaboration" gives
 * "rc:Collaboration Diagram"; any other value, or none, gives "rc:Sequence Diagram".
 */
using System;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{
    class RegPropertyPerformer : RegistrationClassPropertyPerformer
    {
		public RegPropertyPerformer()
			: base()
		{
		}
        
        protected override string GetRegistrationClassForElement(Element element)
		{
			string metaClass = "rc:Sequence Diagram";
			Entity entity = ModelSearchHelper.GetEntity(element);
			// For an existing element the view type is read from its design-model element; without
			// one, the sequence class stays.
			IDSElement dsElement = DMPerformerUtil.FindDSElement(element);
			if (dsElement != null)
			{
				string viewType=dsElement.getProperty("@ViewType");
				if ("Collaboration".Equals(viewType))
				{
					metaClass="rc:Collaboration Diagram";
				}
			}
			return metaClass;
		}
        
		protected override string GetRegistrationClassForMetaclass( string metaClass, Element template, Entity parent )
		{
			string result = "rc:Sequence Diagram";
			// For an element being created, the view type comes from the creation template.
			string viewType = GetTemplateProperty(template,"@ViewType");
			if ("Collaboration".Equals(viewType))
			{
				result="rc:Collaboration Diagram";
			}
			return result;
		}
    }
}
