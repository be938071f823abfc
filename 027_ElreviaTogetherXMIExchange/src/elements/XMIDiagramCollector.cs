/*
 * A collector that writes out the entities referenced by diagrams. It is built as a unique
 * collector with no diagram, so its write pass only handles items that are ReferenceCollection
 * instances and skips every other item. For each reference whose entity is non-null and not yet
 * exported, it writes that entity with no diagram context, then empties itself.
 */
using ReferenceCollection = Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection;
using Reference = Elrevia.Together.OpenAPI3.Model.Elements.Reference;
using Entity = Elrevia.Together.OpenAPI3.Model.Elements.Entity;
using Enumeration = Elrevia.Together.OpenAPI3.Model.Enums.Enumeration;
using ReferenceEnumeration = Elrevia.Together.OpenAPI3.Model.Enums.ReferenceEnumeration;
namespace Elrevia.Together.XMIExchange.elements
{
	public class XMIDiagramCollector:util.ElementCollectorImpl
	{
		/// <summary>
		/// The null diagram becomes myDiagram in the base class, and unique = true means an item
		/// that is already collected is not added again.
		/// </summary>
		public XMIDiagramCollector():base(null, true)
		{
		}
		
		public override void  write(util.XMLWriter writer)
		{
			util.Diagnostic.print("XMIElementCollector,WRITE");
			for (int i = 0; i < myElements.Count; i++)
			{
				object obj = myElements[i];
				if (obj is ReferenceCollection)
				{
					util.Diagnostic.print("XMIDiagramCollector, diagram " + i + " : " + obj);
					ReferenceEnumeration refEnum = ((ReferenceCollection) obj).references();
					while (refEnum.hasMoreElements())
					{
						Reference reference = refEnum.next();
						Entity ent = reference.getEntity();
						// Entities that XMI11Export already counts as exported are skipped, which
						// keeps an entity shared by several diagrams from being written twice.
						if (ent != null && !util.XMI11Export.isExported(ent))
						{
							util.ElementWriter.writeElement(writer, ent, null);
						}
					}
				}
			}
			// Clearing the list after writing means a second write call outputs nothing until new
			// items are added.
			myElements.Clear();
		}
	}
}
