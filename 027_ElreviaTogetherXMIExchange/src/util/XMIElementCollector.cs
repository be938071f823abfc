/*
 * Collects XMIElement objects in the inherited myElements list and writes each one as XMI 1.1
 * through its own writeXMI11Element. The parameterless constructor makes the collector unique.
 */
using System;

namespace Elrevia.Together.XMIExchange.util
{
	using XMIElement = Elrevia.Together.XMIExchange.elements.XMIElement;
	
	public class XMIElementCollector : ElementCollectorImpl
	{
		public XMIElementCollector():base(null, true)
		{
		}
		public XMIElementCollector(bool unique) : base(null, unique)
		{
		}
		
		virtual public void  addXMIElement(XMIElement xmiElement)
		{
			if (xmiElement == null)
				return ;
			// A null element is ignored. A repeat is skipped only when myUnique is set; otherwise
			// it is added again.
			if (myElements.Contains(xmiElement))
			{
				if (myUnique && myElements.Contains(xmiElement))
					return ;
			}
			myElements.Add(xmiElement);
			return ;
		}
		
		public override void  write(XMLWriter writer)
		{
			Diagnostic.print("XMIElementCollector,WRITE");
			for (int i = 0; i < myElements.Count; i++)
			{
				System.Object element = myElements[i];
				if (element is XMIElement)
				{
					Diagnostic.print("XMIElementCollector, element " + i + " : " + element);
					((XMIElement) element).writeXMI11Element();
				}
			}
		}
	}
}
