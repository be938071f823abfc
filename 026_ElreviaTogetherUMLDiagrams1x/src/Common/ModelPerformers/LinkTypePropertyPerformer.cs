/*
 * Maps the two design-model flags "@composition" and "@aggregation" onto one "@link" value with
 * three settings, reading and writing both flags together so they always match one of those
 * settings.
 */
using System;

using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers
{
	/**
	 * Performer for Link Type property
	 */
	public class LinkTypePropertyPerformer: PropertyPerformer
	{
		public LinkTypePropertyPerformer() : base("@link")
		{
		}

		protected override String GetValue(Element element, String propertyName)
		{
			String result;
			IDSElement dsElement = DMPerformerUtil.FindDSElement(element);
			// Both flags set gives "aggregationByValue" and aggregation alone gives "aggregation";
			// every other combination, including composition without aggregation, reads as
			// "association".
			bool isComposition = DMPerformerUtil.IsTrueValue(dsElement.getProperty("@composition"));
			bool isAggregation = DMPerformerUtil.IsTrueValue(dsElement.getProperty("@aggregation"));
			if(isComposition && isAggregation)
			{
				result = "aggregationByValue";
			}
			else if(isAggregation)
			{
				result = "aggregation";
			}
			else
			{
				result = "association";
			}
			return result;
		}

		protected override bool CanSetValue(Element element, String propertyName, String propValue, Element template)
		{
			bool result = false;
			if (base.CanSetValue(element, propertyName, propValue, template))
			{
				// Only the three names GetValue can return are accepted, and only after the base
				// check passes.
				result = propValue == "aggregationByValue"
						|| propValue == "association"
						|| propValue == "aggregation";
			}
			return result;
		}

		protected override Property SetValue(Element element, String propName, String propValue, Element template)
		{
			IDSElement dsElement = DMPerformerUtil.FindDSElement(element);
			if (propValue == "aggregationByValue")
			{
				dsElement.setProperty("@composition", true.ToString());
				dsElement.setProperty("@aggregation", true.ToString());
			}
			else if (propValue == "aggregation")
			{
				// A flag is cleared by writing null rather than "False", so "aggregation" leaves
				// only "@aggregation" set.
				dsElement.setProperty("@composition", null);
				dsElement.setProperty("@aggregation", true.ToString());
			}
			else
			{
				// Any other value, which after CanSetValue can only be "association", clears both
				// flags.
				dsElement.setProperty("@composition", null);
				dsElement.setProperty("@aggregation", null);
			}
			return new PropertyAdapter(propName, propValue, element);
		}
	}
}
