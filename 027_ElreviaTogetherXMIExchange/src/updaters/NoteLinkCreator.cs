/*
 * Creates a "Note Link" child under an imported comment's entity for each element the comment
 * annotates. The annotated element is the supplier and the note is the client, both given as their
 * unique-name IDs in string form. IDs that do not resolve to an entity are logged as "null" and
 * skipped.
 */
using System;
using System.Collections;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using XMIImportUtils=Elrevia.Together.XMIExchange.util.XMIImportUtils;
using XMIPropertySet=Elrevia.Together.XMIExchange.util.XMIPropertySet;
using Entity=Elrevia.Together.OpenAPI3.Model.Elements.Entity;
namespace Elrevia.Together.XMIExchange.updaters
{
	public class NoteLinkCreator:XMIElementUpdaterBase
	{
		public NoteLinkCreator():base()
		{
		}
		public override void  update(XMIElement element, XMIElement parent)
		{
			XMIComment note = (XMIComment) element;
			ArrayList annotatedElements = note.getAnnotatedElement();
			Elrevia.Together.OpenAPI3.Model.Elements.Entity mine = note.getRwiElement();
			// Nothing happens unless the note has an entity and lists at least one annotated
			// element.
			if (mine != null && annotatedElements != null && annotatedElements.Count != 0)
			{
				for (System.Collections.IEnumerator iter = annotatedElements.GetEnumerator(); iter.MoveNext(); )
				{
					// The list holds XMI IDs as strings, and each one is resolved to a model
					// entity in turn.
					System.String annotElemID = (System.String) iter.Current;
					Elrevia.Together.OpenAPI3.Model.Elements.Entity annotatedElement = XMIImportUtils.getRwiElement(annotElemID);
					Diagnostic.print("Creating Note Entity to " + annotElemID + "(" + (annotatedElement == null ? "null" : annotatedElement.getPropertyValue(XMIPropertySet.NAME)) + ")");
					if (annotatedElement != null)
					{
						// Each link starts as a new template from the note's own model and is
						// filled in before createChildLog attaches it.
						Elrevia.Together.OpenAPI3.Model.Elements.Entity relation = mine.getModel().createEntityTemplate();
						System.String idAnnotatedElement = annotatedElement.getUniqueName().getID().ToString();
						System.String idNote = mine.getUniqueName().getID().ToString();
						XMIImportUtils.setPropertyThrow(relation, XMIPropertySet.SUPPLIER, idAnnotatedElement);
						XMIImportUtils.setPropertyThrow(relation, XMIPropertySet.CLIENT, idNote);
						Diagnostic.print("Creating");
						XMIImportUtils.createChildLog("Note Link", relation, mine);
					}
				}
			}
		}
	}
}
