using System;


using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.UMLDiagrams1x.Common.Utils;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers
{
	/// <summary>
	/// InplacePropertyPerformer for the assoociation links.
	/// This performer computes the complex label strings that are used to
	/// display information about an association end.
	/// </summary>
	public class AssociationLinkInplace3PropertyPerformer : BasicInplacePropertyPerformer
	{  
		/// <summary>
		/// True selects the client end of the association, false the supplier end.
		/// </summary>
		private bool myClient;

		/// <summary>
		/// Creates a new instance of this performer for client (term 
		/// from the UML meta model) or supplier (term from the UML meta model)
		/// ends of the association.
		/// </summary>
		/// <param name="client">true for the client end, false for 
		/// the supplier end.</param>
		public AssociationLinkInplace3PropertyPerformer(bool client)
		{
			myClient = client;
		}
		
		/// <summary>
		/// The label is computed from the owning entity each time and is never stored.
		/// </summary>
		protected override String GetValue(Element element, String propName)
		{
		    return ComplexLabelTextUtil.createAssociationLinkRoleLabel(ModelSearchHelper.GetEntity(element), myClient);
		}
		
		/// <summary>
		/// The role label is derived from several properties, so it cannot be edited or added
		/// through this performer.
		/// </summary>
		protected override bool CanSetValue(Element element, String propName, String propValue, Element template)
		{
			return false;
		}
		
		protected override Property SetValue(Element element, String propName, String propValue, Element template)
		{
			return null;
		}

		protected override bool CanAddProperty(Element element, String propName, String propValue)
		{
			return false;
		}
		protected override Property AddProperty(Element element, String propName, String propValue)
		{
			return null;
		}		
	}
}
