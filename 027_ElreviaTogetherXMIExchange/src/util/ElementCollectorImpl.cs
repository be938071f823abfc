/*
 * Collects model entities in an ArrayList and writes each one through ElementWriter.writeElement
 * using the collector's diagram. When unique is set, an entity already in the list is not added
 * again, and null entities are always ignored. write does not clear the list, so calling it twice
 * writes every element twice.
 */
using System;
using System.Collections;


using Model = Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.XMIExchange.util
{
	
	public class ElementCollectorImpl:ElementCollector
	{
		protected internal ArrayList myElements;
		// whether collecting only unique items or not
		protected internal bool myUnique;
		protected internal elements.XMIDiagram myDiagram;
		
		public ElementCollectorImpl(elements.XMIDiagram diagram):this(diagram, false)
		{
		}
		public ElementCollectorImpl(elements.XMIDiagram diagram, bool unique)
		{
			myElements = new ArrayList(10);
			myDiagram = diagram;
			myUnique = unique;
		}
		/// <summary>
		/// This constructor leaves myDiagram null, so elements are written with no diagram context.
		/// </summary>
		public ElementCollectorImpl(bool unique)
		{
			myElements = new ArrayList(10);
			myUnique = unique;
		}
		
		public virtual void  addElement(Entity element)
		{
			if (element == null)
			{
				return ;
			}
			// The duplicate check uses ArrayList.Contains, a linear scan based on Equals, so
			// adding items costs more as the list grows.
			if (myUnique && myElements.Contains(element))
			{
				return ;
			}
			myElements.Add(element);
		}
		
		public virtual bool getUnique()
		{
			return myUnique;
		}
		/// <summary>
		/// Elements are written in the order they were added, and each is cast to Entity;
		/// subclasses such as XMIDiagramCollector override this method to handle other item types.
		/// </summary>
		public virtual void  write(XMLWriter writer)
		{
			for (int i = 0; i < myElements.Count; i++)
			{
				Diagnostic.print("Collector, element " + i);
				ElementWriter.writeElement(writer, (Entity) myElements[i], myDiagram);
			}
		}
		public virtual bool isEmpty()
		{
			return (myElements.Count == 0);
		}
		public virtual int getCount()
		{
			return myElements.Count;
		}
    }
}
