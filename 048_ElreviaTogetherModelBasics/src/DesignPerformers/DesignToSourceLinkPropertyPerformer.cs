/*
 * Serves properties of a link whose destination resolves to a source element. $Supplier reads that
 * element's name. $generic_parameters_text is shown as comma-separated qualified names but stored
 * as "Letter{uin}" entries. A full listing builds adapters for the static name list and adds one
 * adapter per stored generic parameter. Setting the readable text resolves it against the
 * destination's generic type and falls back to object arguments. The encoded form is written
 * through the base setter.
 */
using System;
using System.Collections;
using System.Text;
using Elrevia.SCI;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.ModelBasics.DesignPerformers.Adapters;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension;
using Elrevia.Together.OpenAPI3.Model.Extension.Performers;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;

namespace Elrevia.Together.ModelBasics.DesignPerformers 
{
	public class DesignToSourceLinkPropertyPerformer : DMLinkPropertyPerformer
	{
		/// <summary>
		/// Static and shared by every instance; the full property listing walks this list.
		/// </summary>
		private static IList ourPropertyNames = new ArrayList();

		protected override String GetValue(Element element, String propName)
		{
			String propValue = "";
			SciElement supplier = null;
			switch (propName)
			{
				case ("$Supplier"):
					// When the destination has no source element, goto default hands the name to
					// the base class.
					supplier = SciHelperAccess.SciHelper.FindSciElement(((Link)element).Destination);
					if (supplier != null)
						propValue = supplier.Name;
					else 
						goto default;
					break;
				case "$generic_parameters_text":
					// Returns the qualified names of the resolvable parameter specs,
					// comma-separated in stored order.
					propValue = getReadableGenericParameters(element);
					break;
				default:
					propValue = base.GetValue(element, propName);
					break;
			}
			return propValue;
		}

		protected override Boolean CanSetValue(Element element, String propName, String propValue, Element template)
		{
			return base.CanSetValue (element, propName, propValue, template);
		}

		protected override	Property SetValue(Element element, String propName, String propValue, Element template)
		{

			Property prop = null;
			switch (propName)
			{
				case "$generic_parameters_text":
					prop = this.setReadableGenericParameters(element, propValue);
					break;
				default:
					prop = base.SetValue (element, propName, propValue, template);
					break;
			}
			return prop;
		}

		protected override	PropertyEnumeration Properties(Element element, String propertyName)
		{
			ArrayList properties = new ArrayList();
			// A null or empty name lists each known property whose value is not null; a specific
			// name goes to the base class.
			if (propertyName == null || 
				String.Empty.Equals(propertyName))
			{
				IEnumerator enumer = this.propertyNames();
				while (enumer.MoveNext())
				{
					String propName = (String)enumer.Current;
					String propValue = GetValue (element, propName);
					if (propValue != null)
						properties.Add(new PropertyAdapter(propName, propValue, element));
				}
			}
			else
			{
				//Delegate to a parent class
				PropertyEnumeration tmpProps = base.Properties(element,propertyName);
				while (tmpProps.hasMoreElements())
					properties.Add(tmpProps.next());
			}
			// Generic parameter adapters are added for the $generic_parameters name and for a full
			// listing.
			if (propertyName == "$generic_parameters" || 
				String.Empty == propertyName ||
				propertyName == null)
			{
				this.collectGenericParameters(element, properties);
			}
			return EnumerationConverter.CreatePropertyEnumeration(properties);
		}

		/// <returns>The list of supported properties.</returns>		
		protected IEnumerator propertyNames()
		{
			return ourPropertyNames.GetEnumerator();
		}


		private void collectGenericParameters(Element element, ArrayList buffer)
		{
			// Reads the stored encoded text from the base class, not the override above, which
			// would return the readable form. For example, "A{x},B{y}" yields two adapters, one
			// for each trimmed entry.
			String csvValue = base.GetValue(element, "$generic_parameters_text");
			if (csvValue == null) return;
			// Every adapter is tied to the design-model element found by this link's ID.
			IDSElement parent = DesignModelAccess.Model.FindById(element.getUniqueName().getID());
			foreach (String paramValue in csvValue.Split(','))
			{
				String paramName = paramValue.Trim();
				Property prop = new GenericDesignParameterPropertyAdapter(parent, paramName); 
				buffer.Add(prop);
			}
		}

		private String getUnreadableGenericParameters(Element element)
		{
			ArrayList genericParameters = new ArrayList();
			this.collectGenericParameters(element, genericParameters);
			StringBuilder buffer = new StringBuilder();
			foreach (Property parameter in genericParameters)
			{
				PropertyMap subProps = parameter.getSubproperties();
				if (buffer.Length > 0)
					buffer.Append(",");
				buffer.AppendFormat("{0}{{{1}}}", subProps.getPropertyValue("$g$name"),
					subProps.getPropertyValue("$g$spec"));
			}
			return buffer.ToString();
		}

		private String getReadableGenericParameters(Element element)
		{
			ArrayList genericParameters = new ArrayList();
			this.collectGenericParameters(element, genericParameters);
			StringBuilder buffer = new StringBuilder();
			foreach (Property parameter in genericParameters)
			{
				PropertyMap subProps = parameter.getSubproperties();
				// $g$spec holds a uin looked up in the model. Specs that are not found are
				// skipped, so the readable list can be shorter than the stored one.
				String elementUin = subProps.getPropertyValue("$g$spec");
				Element spec = ModelAccess.getInstance().findElement(elementUin);
				if (spec != null)
				{
					if (buffer.Length > 0)
						buffer.Append(",");
					buffer.Append(((PropertyMap)spec).getPropertyValue("$qualified_name"));
				}
			}
			return buffer.ToString();
		}


		private Property setReadableGenericParameters(Element element, String csv)
		{
			// Returns null and sets nothing when the destination has no source element or its
			// qualified name has no "<".
			SciElement target = SciHelperAccess.SciHelper.FindSciElement(((Link)element).Destination);
			if (target == null) return null;
			String targetFqName = target.QualifiedName;
			if (targetFqName.IndexOf('<') > -1)
			{
				// For example, destination "N.Map<K,V>" with csv "int,string" gives
				// "N.Map<int,string>".
				String typeName = String.Format("{0}<{1}>",
					targetFqName.Substring(0, targetFqName.IndexOf('<')), csv);
				SciType typeRef;
				//try to resolve the generic parameters
				try
				{
					typeRef = target.Project.GetGenericFactory().NewType(typeName);
				}
				catch (Exception)
				{
					// If the user's arguments fail to resolve, one "object" is built per template
					// parameter, such as "N.Map<object,object>". A second failure returns null.
					StringBuilder objects = new StringBuilder();
					foreach (SciTemplateNonSpecializedParameter param in ((SciTemplate)target).TemplateParameterList.Parameters)
					{
						if (objects.Length > 0)
							objects.Append(',');
						objects.Append("object");
					}
					typeName = String.Format("{0}<{1}>",
						targetFqName.Substring(0, targetFqName.IndexOf('<')), objects.ToString());
					try
					{
						typeRef = target.Project.GetGenericFactory().NewType(typeName);
					}
					catch (Exception)
					{
						return null;
					}
				}
				// Parameters are labelled A, B, C and so on in order, and incrementing the char
				// moves to the next letter.
				char paramName = 'A';
				StringBuilder buffer = new StringBuilder();
				IEnumerable paramTypes = target.Project.GetLanguageHelper().GetParametrizedReferenceParamets((SciReference)typeRef);
				if (paramTypes != null)
				{
					foreach (SciType paramType in paramTypes)
					{
						SciElement classifier = ((SciReference)paramType).ReferencedElement;
						// An argument with no referenced element is stored as System.Object.
						if (classifier == null)
							classifier = target.Project.FindKnownClass("System.Object");
						String attrValue = UniqueNameUtil.buildNodePUIN(classifier);
						if (buffer.Length > 0)
							buffer.Append(",");
						// Each entry becomes "Letter{uin}"; the doubled braces are literal braces
						// in the format string.
						buffer.AppendFormat("{0}{{{1}}}", paramName, attrValue);
						paramName ++;
					}
				}
				// Written with no template; collectGenericParameters later reads this same encoded
				// text.
				return base.SetValue(element, "$generic_parameters_text", buffer.ToString(), null);
			}
			return null;
		}
	}
}
