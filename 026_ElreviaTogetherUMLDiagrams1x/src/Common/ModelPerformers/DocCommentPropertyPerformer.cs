/*
 * Routes each property operation to one of two inner performers, chosen per element by its project
 * profile. Both inner performers expose the name "$description", so callers see the same property
 * either way. One stores it under "$description" and the other under "$doc". Every override
 * forwards to whichever performer GetPerformer selects.
 */
using System;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.Performers;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers
{
	/// <summary>
	/// This class is used to detect, whether in a given model the element has either comment for 
	/// description or an real uml documentation (requires openapi profile uml2_0) 
	/// </summary>
	internal class DocCommentPropertyPerformer : BasicPropertyPerformer
	{
		/// <summary>
		/// Built once in the constructor and reused for all elements; only the stored property name
		/// differs between them.
		/// </summary>
		private IPerformer myDescriptionPerformer;
		private IPerformer myDocPerformer;

		public DocCommentPropertyPerformer()
		{
			myDescriptionPerformer = new AdvancedPropertyPerformer("$description", "$description");
			myDocPerformer = new AdvancedPropertyPerformer("$description", "$doc");
		}

		protected override String GetValue(Element element, String propName)
		{
			// Each override packs its parameters, in the same order, into the argument array for
			// the matching PerformerAction and casts the returned object back to its own return
			// type.
			return (String) GetPerformer(element).Perform(PerformerAction.GETVALUE, new Object[] {element, propName});
		}

		protected override PropertyEnumeration Properties(Element element, String propName)
		{
			return (PropertyEnumeration) GetPerformer(element).Perform(PerformerAction.PROPERTIES, new Object[] {element, propName});
		}
		protected override System.Collections.ICollection PropertyNames(Element element)
		{
			return (System.Collections.ICollection) GetPerformer(element).Perform(PerformerAction.PROPERTYNAMES, new Object[] {element});
		}
		protected override bool CanSetValue(Element element, String propName, String propValue, Element template)
		{
			return (bool) GetPerformer(element).Perform(PerformerAction.CANSETVALUE, new Object[] {element, propName, propValue, template});
		}
		protected override Property SetValue(Element element, String propName, String propValue, Element template)
		{
			return (Property) GetPerformer(element).Perform(PerformerAction.SETVALUE, new Object[] {element, propName, propValue, template});
		}
		protected override bool CanAddProperty(Element element, String propName, String propValue)
		{
			return (bool) GetPerformer(element).Perform(PerformerAction.CANADDPROPERTY, new Object[] {element, propName, propValue});
		}
		
		protected override Property AddProperty(Element element, String propName, String propValue)
		{
			return (Property) GetPerformer(element).Perform(PerformerAction.ADDPROPERTY, new Object[] {element, propName, propValue});
		}

		/// <summary>
		/// The choice is made again on every call, so an element whose profile changes is routed
		/// differently on its next operation.
		/// </summary>
		private IPerformer GetPerformer(Element element)
		{
			// Only the exact profile string "uml20" selects the "$doc" mapping; any other value,
			// including null, selects "$description".
			if (ProjectUtils.GetProfile(element) == "uml20")
			{
				return myDocPerformer;
			}
			else
			{
				return myDescriptionPerformer;
			}
		}
		
	}
}
