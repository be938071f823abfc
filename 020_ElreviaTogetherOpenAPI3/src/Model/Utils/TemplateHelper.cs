using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.OpenAPI3.Model.Utils
{
	/// <summary>
	/// Implements functionality related to templates.
	/// </summary>
	public class TemplateHelper
	{
		/// <summary>
		/// Find element in template under given key.
		/// </summary>
		/// <param name="template"></param>
		/// <param name="propName"></param>
		/// <returns></returns>
		public static Element GetElement(PropertyMap template, string propName)
		{
			Element el = null;

			// Any value below zero, including the -1 for a missing or unparsable id, means no
			// lookup and a null result.
			int iId = GetElementId(template, propName);

			if (iId >= 0)
			{
				el = ModelAccess.getInstance().findElement(iId);
			}

			return el;
		}

		/// <summary>
		/// Find element in template under given key.
		/// </summary>
		/// <param name="template"></param>
		/// <param name="propName"></param>
		/// <returns></returns>
		public static int GetElementId(PropertyMap template, string propName)
		{
			int id = -1;

			if (template != null)
			{
				string strElementId = template.getPropertyValue(propName);
				// Null and empty values skip parsing; for example "42" gives 42 and "abc" gives
				// -1.
				if (strElementId != null && strElementId.Length > 0)
				{
					try
					{
						id = System.Int32.Parse(strElementId);
					}
					catch
					{
						id = -1;
						// ignore parse error
					}
				}
			}

			return id;
		}

		/// <summary>
		/// Sets a parent of the given element.
		/// </summary>
		/// <param name="template"></param>
		/// <param name="parent"></param>
		public static void FillTemplateWithParent(Element template, Element parent)
		{
			// Throws if parent is null; Source and Destination are skipped when null, but Parent
			// is not.
			template.setPropertyValue("Parent", parent.getUniqueName().getID().ToString());
		}

		/// <summary>
		/// Creates an empty Entity template for the given source and destination.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="destination"></param>
		/// <returns></returns>
		public static Entity CreateTemplateForLink(Entity source, Entity destination)
		{
			Entity template = ModelAccess.getInstance().createEntityTemplate();
			FillTemplateForLink(template, source, destination);
			return template;
		}

		/// <summary>
		/// Fills a given template for the given source and destination.
		/// If the template is <c>null</c>, a new template is created.
		/// </summary>
		/// <param name="template"></param>
		/// <param name="source"></param>
		/// <param name="destination"></param>
		public static void CreateTemplateForLink(ref Entity template, Entity source, Entity destination)
		{
			if (template == null)
			{
				template = ModelAccess.getInstance().createEntityTemplate();
			}

			FillTemplateForLink(template, source, destination);
		}

		/// <summary>
		/// Creates an empty Reference template for the given source and destination.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="destination"></param>
		/// <returns></returns>
		public static Reference CreateTemplateForLinkReference(Reference source, Reference destination)
		{
			Reference template = ModelAccess.getInstance().createReferenceTemplate();
			FillTemplateForLink(template, source, destination);
			return template;
		}

		/// <summary>
		/// Creates an empty Reference template for the given parent reference, source and destination.
		/// </summary>
		/// <param name="parentRef"></param>
		/// <param name="source"></param>
		/// <param name="destination"></param>
		/// <returns></returns>
		public static Reference CreateTemplateForLinkReference(Reference parentRef, Reference source, Reference destination)
		{
			// parentRef is set as the Parent property, in addition to the two-argument overload.
			Reference template = ModelAccess.getInstance().createReferenceTemplate();
			FillTemplateForLink(template, parentRef, source, destination);
			return template;
		}

		/// <summary>
		/// Fills a given template for the given source and destination.
		/// </summary>
		/// <param name="template"></param>
		/// <param name="source"></param>
		/// <param name="destination"></param>
		public static void FillTemplateForLink(Element template, Element source, Element destination)
		{
			// A null endpoint leaves that property unset on the template.
			if (source != null)
			{
				template.setPropertyValue("Source", source.getUniqueName().getID().ToString());
			}

			if (destination != null)
			{
				template.setPropertyValue("Destination", destination.getUniqueName().getID().ToString());
			}
		}

		/// <summary>
		/// Fills a given template for the given parent, source and destination.
		/// </summary>
		/// <param name="template"></param>
		/// <param name="parent"></param>
		/// <param name="source"></param>
		/// <param name="destination"></param>
		public static void FillTemplateForLink(Element template, Element parent, Element source, Element destination)
		{
			FillTemplateWithParent(template, parent);
			FillTemplateForLink(template, source, destination);
		}

		/// <summary>
		/// Creates an empty Reference template for the given parent.
		/// </summary>
		/// <param name="parentRef"></param>
		/// <returns></returns>
		public static Reference CreateTemplateForReference(Reference parentRef)
		{
			Reference template = ModelAccess.getInstance().createReferenceTemplate();
			FillTemplateWithParent(template, parentRef);
			return template;
		}

		/// <summary>
		/// Creates an empty Reference template.
		/// </summary>
		/// <returns></returns>
		public static Reference CreateTemplateForReference()
		{
			return ModelAccess.getInstance().createReferenceTemplate();
		}
	}
}
