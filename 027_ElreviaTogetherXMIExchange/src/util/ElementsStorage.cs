/*
 * Keeps one process-wide registry for an XMI import, linking each xmi id to its parsed XMIElement
 * and to the model Entity created for it. The id-to-entity link is held in two Hashtables,
 * rwiElements and rwiElementsReverse, which add, replace and getRwi keep as mirror images.
 * Elements are also listed in insertion order, each with its parent, for enumeration. myNotCreate
 * records elements that should not become entities. Nothing is ever removed one at a time; clear
 * resets every collection at once.
 */
using System;

namespace Elrevia.Together.XMIExchange.util
{
	
	using Entity = Elrevia.Together.OpenAPI3.Model.Elements.Entity;
	using XMIElement = Elrevia.Together.XMIExchange.elements.XMIElement;
	
	public class ElementsStorage
	{
		/// <summary>
		/// Each item yielded is an object[] of {element, parent}, in the order add stored them.
		/// </summary>
		public virtual System.Collections.IEnumerator Enumerator
		{
			get
			{
				return elements.GetEnumerator();
			}
			
		}
		public virtual int ElementsCount
		{
			get
			{
				if (elements == null)
					return 0;
				return elements.Count;
			}
			
		}
		private static ElementsStorage myInstance = null;
		
		/// <summary>
		/// The instance is created on the first call and then reused, so state lasts until clear is
		/// called.
		/// </summary>
		public static ElementsStorage instance()
		{
			if (myInstance != null)
				return myInstance;
			return myInstance = new ElementsStorage();
		}
		
		// Hash of XMI Entities
		private System.Collections.Hashtable rwiElementsReverse = new System.Collections.Hashtable();
		
		// Hash of XMI Entities
		private System.Collections.Hashtable rwiElements = new System.Collections.Hashtable();
		
		// ArrayList of XMIElements
		private System.Collections.ArrayList elements = new System.Collections.ArrayList();
		
		// Hash of XMIElements
		private System.Collections.Hashtable xmiids = new System.Collections.Hashtable();

		// ArrayList of XMIElements
		private System.Collections.ArrayList myNotCreate = new System.Collections.ArrayList();

		private ElementsStorage()
		{
		}
		
		public virtual void  addRwi(System.String xmiid, Entity entity)
		{
			// Ignores a pair when either side is null or already mapped, so both maps stay
			// one-to-one and the first pair stored wins.
			if (xmiid == null || entity == null || rwiElements.ContainsKey(xmiid) || rwiElementsReverse.ContainsKey(entity))
				return ;
			rwiElements.Add(xmiid, entity);
			rwiElementsReverse.Add(entity, xmiid);
		}
		
		public virtual void  add(System.String xmiid, XMIElement element, XMIElement parent)
		{
			// A null or empty id, a null element or a repeated id is ignored, so the first element
			// stored under an id is kept.
			if (xmiid == null || xmiid.Length == 0 || element == null || xmiids.ContainsKey(xmiid))
				return ;
			xmiids.Add(xmiid, element);
			elements.Add(new System.Object[]{element, parent});
		}
		
		public virtual void  replace(Entity oldElement, Entity newElement)
		{
			try
			{
				// Only entities already in the reverse map can be replaced. The id is moved to
				// newElement in both maps and pushed into the XMIElement. If newElement is already
				// a key, Add throws, the catch prints it, and oldElement's reverse entry is
				// already gone by then.
				System.String xmiid = (System.String) rwiElementsReverse[oldElement];
				if (xmiid == null)
					return ;
				rwiElementsReverse.Remove(oldElement);
				rwiElementsReverse.Add(newElement, xmiid);
				rwiElements[xmiid] = newElement;
				
				XMIElement element = get(xmiid, false);
				if (element != null)
				{
					element.setRwiElement(newElement);
				}
			}
			catch (System.Exception e)
			{
				Diagnostic.printError(new XMIException("xmi.import.error.replace.entity", e.Message));
			}
		}

		public virtual Entity getRwi(System.String xmiid, bool throwError)
		{
			// On a cache miss it falls back to the element's own entity and caches it; a missing
			// element throws only when throwError is true.
			Entity result = (Entity) rwiElements[xmiid];
			if (result == null)
			{
				XMIElement element = get(xmiid, false);
				if (element == null)
				{
					if (throwError)
					{
						throw new XMIException("xmi.import.error.cannot.find.element", xmiid);
					}
					return null;
				}

				result = element.getRwiElement();
				if (result != null && !rwiElements.ContainsKey(xmiid) && !rwiElementsReverse.ContainsKey(result))
				{
					rwiElements.Add(xmiid, result);
					rwiElementsReverse.Add(result, xmiid);
				}
			}
			return result;
		}

		public virtual XMIElement get(System.String xmiid, bool throwError)
		{
			if (xmiid == null)
			{
				return null;
			}

			if (!xmiids.ContainsKey(xmiid))
			{
				if (throwError)
				{
					throw new XMIException("xmi.import.error.cannot.find.element", xmiid);
				}
				return null;
			}
			return (XMIElement) xmiids[xmiid];
		}
		
		public virtual void  clear()
		{
			elements.Clear();
			rwiElements.Clear();
			rwiElementsReverse.Clear();
			xmiids.Clear();
			myNotCreate.Clear();
		}

		public virtual void preventCreation(XMIElement element)
		{
			myNotCreate.Add(element);
		}
		
		public virtual bool isExcludedFromCreation(XMIElement element)
		{
			// True when the element was marked by preventCreation or already has an Entity.
			return myNotCreate.Contains(element) || element.getRwiElement() != null;
		}
	}
}
