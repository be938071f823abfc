using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.metric;
using com.elrevia.sapient.core.misc;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary>
	/// <para>AC - <i>Attribute counting</i> - computes the total "weight" of all attributes in a class. The higher the value the more complex the class.
	/// </para>
	/// <para>AC = the sum of all attributes weights</para>
	/// <para>The weights of the attribute types are read from the "type-list-" parameter of the language of the class.</para>
	/// </summary>
	public class AC : ClassMetric
	{
		private String[] typeNames;
		private int[] typeWeights;
		private int arrayWeight;
		private int enumWeight;
		private int othersWeight;
		private bool isInited = false;
		
		/// <summary>
		/// Runs once per instance, using the language of the first class measured; later classes in
		/// another language reuse the same weights.
		/// </summary>
		private void  initialize(String language)
		{
			SafeArrayList nameTemp = new SafeArrayList();
			SafeArrayList weightTemp = new SafeArrayList();
			
			IAnalyzerDescriptor desc = getDescriptor();
			// A missing list leaves both arrays empty, so every non-array, non-enum field gets
			// othersWeight, which stays 0 unless "*" is set.
			IListParameter list = (IListParameter) desc.ParameterRegistry.getParameter("type-list-" + language, 5);
			
			if (list != null)
			{
				IParameter[] parList = list.getParameters(false);
				for (int i = 0; i < parList.Length; i++)
				{
					try
					{
						IParameter par = parList[i];
						// An entry whose value is not an integer is logged and skipped, keeping
						// the defaults and the rest of the list.
						int weight = System.Int32.Parse(par.getStringValue());
						if (par.Id.Equals("*"))
						{
							othersWeight = weight;
						}
						else if (par.Id.Equals("Array weight"))
						{
							arrayWeight = weight;
						}
						else if (par.Id.Equals("Enum weight"))
						{
							enumWeight = weight;
						}
						else
						{
							nameTemp.add(par.Id);
							weightTemp.add(weight);
						}
					}
					catch (FormatException nfe)
					{
						SupportClass.WriteStackTrace(nfe, Console.Error);
					}
				}
			}
			// Names and weights are added in step, so index i of typeNames matches index i of
			// typeWeights.
			typeNames = (String[]) nameTemp.toArray(new String[nameTemp.size()]);
			typeWeights = new int[weightTemp.size()];
			for (int i = 0; i < typeWeights.Length; i++)
				typeWeights[i] = (int) weightTemp.getItem(i);
			isInited = true;
		}
		
		public override void  measure(AptClass subject, IMetricResult result)
		{
			if (!isInited)
				initialize(LanguageConverter.getLanguage(subject.Language));
			int acoupl = 0;
			
			foreach (AptVariable field in subject.Fields)
				acoupl += measureField(field);
			
			result.setValue(acoupl);
		}
		
		private int measureField(AptVariable field)
		{
			AptType type = field.getType();
			// Arrays and enums are checked before the name list, so a listed element type never
			// applies to an array of it.
			if (type.NumberOfArrayDimensions > 0)
				return arrayWeight;
			if (type.Kind == AptObject_Fields.ENUM_TYPE)
				return enumWeight;
			
			String typeName = type.getTypeName(field.Language);
			int i;
			// First match in list order wins, so a broad "pkg.*" entry placed before an exact name
			// shadows it.
			for (i = 0; i < typeNames.Length; ++i)
			{
				// if wildcard then use partial match
				if (typeNames[i].EndsWith(".*"))
				{
					// Strips the trailing ".*"; "java.util.*" gives "java.util", which then also
					// prefixes "java.utilities.X".
					String packageName = typeNames[i].Substring(0, (typeNames[i].Length - 2) - (0));
					if (typeName.IndexOf(packageName) == 0)
						return typeWeights[i];
				}
				else
				{
					// if the language is case insensitive then do insensitive match
					if (field.Language == AptObject_Fields.DELPHI_LANGUAGE)
					{
						if (typeName.ToUpper().Equals(typeNames[i].ToUpper()))
							return typeWeights[i];
					}
					else
					{
						if (typeName.Equals(typeNames[i]))
							return typeWeights[i];
					}
				}
			}
				
			return othersWeight;
		}
	}
}
