/*
 * Writes a hyperlink as an XMI tagged value during export, and turns such tagged values back into
 * hyperlinks during import. On export, writeXMI11Element picks the tag name and value from the
 * link type and the active export format, then hands writing to the base tagged value. Links to
 * model elements are written only for the TCC-specific format, as the linked element's XMI id. On
 * import, the static setTaggedValue maps each known tag back to a hyperlink through the import's
 * hyperlink manager.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.HyperLinks;
using Elrevia.Together.XMIExchange.util;



namespace Elrevia.Together.XMIExchange.elements
{
	/*
	 * XMI TaggedValue(special case) exports a hyperlink to an rwi element.
	 */
	public class XMIHyperlink : XMITaggedValue
	{

		internal Element urlElement;

		/** Holds value of property myLink. */
		internal IUrlItem hLink=null;

		public override string getRegClass()
		{
			return "xmi:hyperlink";
		}

		/**
		* Constructor
		*/
		public XMIHyperlink(XMLWriter writer,
			string idref, IUrlItem item)
			: base(writer, idref,
					 "hyperlinkToID",
					 "")
		{
			// The base gets the default tag "hyperlinkToID" and an empty value; the real value,
			// and for URL links the tag, are set only when writing.
			hLink=item;
		}

		/**
		* Writes the tag to the XML.
		*/
		public override void writeXMI11Element()
		{
			UrlType type = hLink.Type;
			// An element link is written only if the linked element is found, is an Entity, was
			// itself exported and has an id; that id becomes the value.
			if (UrlType.URLToElement.Equals(type))
			{
				String mes = null;
				if (XMI11Export.isTCCSpecificExport())
				{
					Element linkedElement = XMI11Export.getHyperlinkManager().GetElement(hLink.Url);
					if (linkedElement == null)
					{
						mes = "Element is not found.";
					}
					else if (!(linkedElement is Entity))
					{
						mes = "Element is not entity";
					}
					else if (!XMI11Export.isExported((Entity)linkedElement))
					{
						mes = "Element is not exported.";
					}
					else
					{
						String id = XMI11Export.findElementID((Entity)linkedElement);
						if (id != null)
						{
							setValue(id);
							base.writeXMI11Element();
							return;
						}
						mes = "XMI_ID not found.";
					}
				}
				else
				{
					//For Rose link on element cannot be exported, only URL.
					mes = "Hyperlink to element not supported for this export format.";
				}
				// Every failed element-link case ends here, so nothing is written and only the
				// reason is logged.
				Diagnostic.print("hyperlink for the element " + getReference()
												 + " value= " + hLink.Url + "skipped. " + mes);
				return;
			}
			else
			{

				String url = hLink.Url;
				if (XMI11Export.isTCCSpecificExport())
				{
					// Keeps the same tag for external and file URLs, unlike the Rose branch.
					setTag("url");
				}
				else
					if (XMI11Export.isRoseSpecificExport())
					{
						if (UrlType.URLExternal.Equals(type))
						{
							setTag("RationalRose:externalURL");
						}
						else
							if (UrlType.URLToFile.Equals(type))
							{
								setTag("RationalRose:externalFile");
								///remove file:/// if present
								if (url.StartsWith("file:///"))
								{
									url = url.Substring(8);
								}
							}
							else
							{
								// Rose only has tags for external URLs and files, so any other
								// type is logged and skipped.
								Diagnostic.print("Unexpected type of hyperlink : "
																	 + type + "for element " + myElement.getPropertyValue(XMIPropertySet.NAME));
								return;
							}
					}
					else
					{
						Diagnostic.print("Hyperlinks are not supported in selected format specification. not exported.");
						return;
					}



				setValue(url);
				base.writeXMI11Element();
			}
		}

		/// <summary>
		/// The import-side inverse: a null element returns silently, and a tag matching none of the
		/// four names adds no link.
		/// </summary>
		public static void setTaggedValue(Element rwiElement, String myTag, String myValue)
		{
			if(rwiElement==null){
				return;
			}

			IHyperlinkManager linkManager = XMI11Import.getHyperlinkManager();

			if (linkManager == null)
			{
				Diagnostic.print("Can't find hyperlink manager, hyperlinks for element "
				             + rwiElement.getPropertyValue(XMIPropertySet.NAME) + "are not exported.");
				return;
			}

			if (("url".Equals(myTag)) ||
					("RationalRose:externalURL".Equals(myTag)) )
			{
				//Create a hyperlink to an URL.
				linkManager.AddHyperlink(rwiElement, myValue);
			}
			else
				if ("hyperlinkToID".Equals(myTag))
				{
					// For "hyperlinkToID" the value is an XMI id, which must resolve to an already
					// imported entity before the manager can build a link URL for it.
					Entity elm = XMIImportUtils.getRwiElement(myValue);
					if (elm != null)
					{
						IUrlItem link = linkManager.CreateUrlItem(elm);
						if (link != null)
						{
							linkManager.AddHyperlink(rwiElement, link.Url);
						}
						else
						{
							Diagnostic.print("can't create hyperlink to element " + myValue + "is not created.");
						}
					}
					else
					{
						Diagnostic.print("can't find linked element. hyperlink to element " + myValue + "is not created.");
					}
				}
				else
					if ("RationalRose:externalFile".Equals(myTag))
					{
						IUrlItem link = linkManager.CreateUrlItem(myValue, UrlType.URLToFile);
						if (link != null)
						{
							linkManager.AddHyperlink(rwiElement, link.Url);
						}
						else
						{
							Diagnostic.print("can't create hyperlink " + myValue);
						}
					}
		}

	}
}
