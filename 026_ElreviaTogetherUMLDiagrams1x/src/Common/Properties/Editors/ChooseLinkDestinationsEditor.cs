/*
 * Multi-selection counterpart of the single link editor. The edited element's child links of one
 * registration class make up the starting selection, with each link's destination counted as one
 * chosen element. CanSelectElement uses that same list to learn which destinations are already
 * linked. Those destinations stay selectable, while new ones must pass the model's link-creation
 * check.
 */
using System;
using System.Collections;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.InternalAPI.UI.Trees;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors
{
	public abstract class ChooseLinkDestinationsEditor: ChoosMultiElementEditor
	{

		public ChooseLinkDestinationsEditor(string id, Element element, string title, int helpKeyword, string linkRegClass)
			: base(id, element, title, helpKeyword)
		{
			myLinkRegClass = linkRegClass;
		}

		protected override bool CanSelectElement(Element element)
		{
			bool result = base.CanSelectElement(element);
			if (result)
			{
				// The set of linked destinations is built on the first call and then reused for
				// every later check made by this editor instance.
				if (myCurrentSelected == null)
					myCurrentSelected = new Hashset(GetSelectedElementsForChooser(null));
				
				Entity destination = ModelSearchHelper.GetEntity(element);
				// Only destinations not yet linked are tested with canCreateChildEntity against a
				// template link from the edited element.
				if (!myCurrentSelected.Contains(destination))
				{
					Entity template = TemplateHelper.CreateTemplateForLink(EditedElement, destination);
					result = EditedElement.canCreateChildEntity(myLinkRegClass, template);
				}
			}
			return result;
		}

		/// <summary>
		/// val is ignored. Links whose destination is null are left out, so the collection holds
		/// one entry per link that has a destination.
		/// </summary>
		protected override IElementCollection GetSelectedElementsForChooser(string val)
		{
			ArrayList selectedElements = new ArrayList();
			EntityEnumeration children = EditedElement.childEntities();
			while (children.hasMoreElements())
			{
				Entity entity = children.next();
				if (entity.getMetaInfo().TheRegistrationClass == LinkRegClass)
				{
					Element destination = ((Link)entity).Destination;
					if (destination != null)
					{
						selectedElements.Add(destination);
					}
				}
			}
			return new ElementCollection(selectedElements);
		}


		/// <summary>
		/// Same lookup as in the single link editor: the destinations that meta info allows for the
		/// link class.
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
		/// <summary>
		/// Cache of the current destinations; it stays null until CanSelectElement first runs.
		/// </summary>
		private Hashset myCurrentSelected;
	}
}
