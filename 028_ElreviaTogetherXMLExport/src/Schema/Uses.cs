/*
 * Container node named Uses whose children are Use nodes, addressed by position among the Use
 * elements; getMaximumUseCount returns int.MaxValue, so no cap is set here.
 */
using Elrevia.Together.XMLExport.Schema.BaseTypes;
using Elrevia.Together.XMLExport.Schema.Dom;

namespace Elrevia.Together.XMLExport.Schema
{
	public class Uses : XMLNode
	{
		public Uses() : base("Uses") {}

		public Use getFieldAt(int index)
			{return (Use)getElementAt(typeof(Use), null, "Use", index);}
		public int getUseCount() {return getElementsCount(null, "Use");}
		public void addUse(Use element) {addElement(element);}
		public void removeUseAt(int index) {removeElementAt(null, "Use", index);}

		public int getMaximumUseCount() {return int.MaxValue;}
	}
}
