using System;
using XMIElement=Elrevia.Together.XMIExchange.elements.XMIElement;
using XMIClass=Elrevia.Together.XMIExchange.elements.XMIClass;
using XMIMessage=Elrevia.Together.XMIExchange.elements.XMIMessage;
using XMIStereotype=Elrevia.Together.XMIExchange.elements.XMIStereotype;
using XMIImportUtils=Elrevia.Together.XMIExchange.util.XMIImportUtils;
using XMIAssociation=Elrevia.Together.XMIExchange.elements.XMIAssociation;
namespace Elrevia.Together.XMIExchange.updaters
{
	// Determines the extended stereotypes for elements in XMI files in the object model.
	public class SetExtendedStereotypes:XMIElementUpdaterBase
	{
		
		public override void  update(XMIElement element, XMIElement parent)
		{
			XMIStereotype stereotype = (XMIStereotype) element;
			// The trailing ";" ensures the last name ends; names may be split by ";" or ",", so
			// "a,b" is handled as "a" and "b".
			System.String names = stereotype.getName() + ";";
			SupportClass.Tokenizer namelist = new SupportClass.Tokenizer(names, ";,");
			while (namelist.HasMoreTokens())
			{
				System.String name = namelist.NextToken();
				// A name with a class stereotype mapping applies only to referenced classes; other
				// names are tested against the fixed lists below.
				System.String typemap = XMIStereotype.getModelStereotypeExt(name);
				// if it is a valid name for a class.
				if (typemap != null)
				{
					SupportClass.Tokenizer references = new SupportClass.Tokenizer(stereotype.getReference(), " ", false);
					while (references.HasMoreTokens())
					{
						System.String refe = references.NextToken();
						// Empty reference tokens are skipped; each other token must resolve, or
						// reading its class throws.
						if (refe != null && !refe.Equals(""))
						{
							XMIElement xmiElement = XMIImportUtils.getXMIElement(refe);
							if ("xmi:class".Equals(xmiElement.getRegClass()))
							{
								((XMIClass) xmiElement).setExtendedStereotype(typemap);
							}
						}
					}
				}
				// if stereotype "extend" or "include" was set on an association
				// in case of "include" a dependency link was set, so no extended streotype should be
				// set at the client of this dependency link
				else
					if ("extend".Equals(name) || "include".Equals(name))
					{
						SupportClass.Tokenizer references = new SupportClass.Tokenizer(stereotype.getReference(), " ", false);
						while (references.HasMoreTokens())
						{
							System.String refe = references.NextToken();
							if (refe != null && !refe.Equals(""))
							{
								XMIElement xmiElement = XMIImportUtils.getXMIElement(refe);
								if ("xmi:association".Equals(xmiElement.getRegClass()))
								{
									((XMIAssociation) xmiElement).setExtendedStereotype(name);
								}
							}
						}
					}
					// if stereotype "synchronous, "asynchronous", "timeout" or "balking" was set on a message
					else
						if ("synchronous".Equals(name) || "asynchronous".Equals(name) || "timeout".Equals(name) || "balking".Equals(name))
						{
							// Message stereotypes apply only when the stereotype's base class is
							// "Message", and then only to referenced messages.
							if ("Message".Equals(stereotype.getBaseClass()))
							{
								SupportClass.Tokenizer references = new SupportClass.Tokenizer(stereotype.getReference(), " ", false);
								while (references.HasMoreTokens())
								{
									System.String refe = references.NextToken();
									if (refe != null && !refe.Equals(""))
									{
										XMIElement xmiElement = XMIImportUtils.getXMIElement(refe);
										if ("xmi:message".Equals(xmiElement.getRegClass()))
										{
											((XMIMessage) xmiElement).setExtendedStereotype(name, stereotype.getBaseClass());
										}
									}
								}
							}
						}
			}
		}
	}
}
