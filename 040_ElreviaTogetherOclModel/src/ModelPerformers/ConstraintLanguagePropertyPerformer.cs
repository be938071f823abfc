/*
 * Handles the "@language" property of constraint elements. Reads always report "text" and
 * CanSetValue reports false. SetValue first clears cached properties on the constraint and on the
 * destinations of its "ConstraintLink" children, then writes the language to the constraint's
 * first "ValueSpecification" child. When the new language is "text", it also copies the
 * constraint's "$body" into that child's "@body".
 */
using System;

using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together.Ocl.Model.ModelPerformers
{
	internal class ConstraintLanguagePropertyPerformer : AdvancedPropertyPerformer
	{
		public ConstraintLanguagePropertyPerformer()
			: base("@language", "language")
		{
		}

		/// <summary>
		/// Reports false for every element, name and value; the arguments are not inspected.
		/// </summary>
		override protected bool CanSetValue(Element element, String propName, 
											String propValue, Element template)
		{
			return false;
		}

		override protected Property SetValue(Element element, String propName, 
											String propValue, Element template)
		{
			Property newProp = null;
			Entity constraint = ModelSearchHelper.GetEntity(element);
			if (constraint != null)
			{
				EntityEnumeration constrLinks = constraint.childEntities();
				while (constrLinks.hasMoreElements())
				{
					Entity constrLink = constrLinks.next();
					// Only children whose metaclass is "ConstraintLink" and that have a
					// destination are touched. The destination is cast to PropertyCache, so it
					// must implement that type or the cast throws.
					if (constrLink.getUniqueName().getMetaclass() == "ConstraintLink" && ((Link)constrLink).Destination != null) {
						PropertyCache cache = (PropertyCache)((Link)constrLink).Destination;
						cache.ClearPropertyCache(null, true);
					}
				}
				// The constraint's own cache is cleared after its links' caches and before the new
				// value is written.
				PropertyCache constraintCache = (PropertyCache)constraint;
				constraintCache.ClearPropertyCache(null, true);

				Entity valueSpecification = ModelSearchHelper.FindFirstChildEntityByMetaclass(constraint, "ValueSpecification");
				if (valueSpecification != null)
				{
					// Set the language on the value specification.
					Property prop = valueSpecification.setPropertyValue(propName, propValue, template);
					// A null result here leaves newProp null, but the body copy below still runs.
					if (prop != null) 
					{
						newProp = new PropertyAdapter(propName, propValue, element);
					}
					// Also update the content of the Value Specification.
					if (propValue == "text")
					{
						valueSpecification.setPropertyValue(
							"@body", 
							constraint.getPropertyValue("$body"));
					}
				}
			}
			// Null when no entity is found, when there is no value specification, or when the
			// write returns null.
			return newProp;
		}

		override protected String GetValue(Element element, String propName)
		{
			return "text";
		}
	}
}
