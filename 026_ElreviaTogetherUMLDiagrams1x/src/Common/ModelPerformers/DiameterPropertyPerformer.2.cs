/*
 * Binds the "@diameter" property to "%alias" through the advanced property mechanism; the model
 * provider registers it for the "diameter" property of the Image Point kind.
 */
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.UMLDiagrams1x.Common.Utils;
using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers
{
	/**
	 * Performer for diameter of image point property
	 */
	public class DiameterPropertyPerformer : AdvancedPropertyPerformer
	{
		public DiameterPropertyPerformer() :
			base("@diameter", "%alias")
		{ } 
	}
}
