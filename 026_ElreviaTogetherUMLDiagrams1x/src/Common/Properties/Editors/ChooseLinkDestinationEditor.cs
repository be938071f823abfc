/*
 * Edits a property that stands for one outgoing link of a given registration class from the edited
 * element. GetSelectedEntity reports where the existing link of that class points.
 * CanSelectElement adds to the base filter a check that the model would allow such a link to the
 * candidate.
 */
using System;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors
{
	public abstract class ChooseLinkDestinationEditor: ChooseSingleElementEditor
	{
		public ChooseLinkDestinationEditor(string id, Element element, string title, int helpKeyword, string linkRegClass)
			: base(id, element, title, helpKeyword)
		{
			myLinkRegClass = linkRegClass;
		}

		/// <summary>
		/// The current destination passes with no further check. Any other candidate must allow a
		/// child link of myLinkRegClass, built from a template between the edited element and that
		/// candidate.
		/// </summary>
		protected override bool CanSelectElement(Element element)
		{
			bool result = base.CanSelectElement(element);
			if (result)
			{
				Entity destination = ModelSearchHelper.GetEntity(element);
				if (!destination.Equals(GetSelectedEntity(null)))
				{
					Entity template = TemplateHelper.CreateTemplateForLink(EditedElement, destination);
					result = EditedElement.canCreateChildEntity(myLinkRegClass, template);
				}
			}
			return result;
		}


		/// <summary>
		/// sValue is not read. The first child of the link class whose destination is an Entity
		/// wins, and null means no such link exists.
		/// </summary>
		protected override Entity GetSelectedEntity(string sValue)
		{
			EntityEnumeration children = EditedElement.childEntities();
			while (children.hasMoreElements())
			{
				Entity entity = children.next();
				if (entity.getMetaInfo().TheRegistrationClass == myLinkRegClass)
				{
					Element destination = ((Link)entity).Destination;
					if (destination is Entity)
					{
						return (Entity)destination;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Asks the meta info of the source class, in the given language, which destinations a link
		/// of linkRegClass may have.
		/// </summary>
		protected static string[]  getLinkDestinations(string sourceRegClass, string linkRegClass, string language)
		{
			MetaInfo mi = ModelAccess.getInstance().getMetaInfo(sourceRegClass, language);
			string[] destinations = mi.getLinkDestinations(linkRegClass);
			return destinations;
		}


		protected string LinkRegClass
		{
			get { return myLinkRegClass; }
		}

		private string myLinkRegClass;
	}
}
