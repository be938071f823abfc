/*
 * Makes an imported partition assign its children through assignChildren; the element must be an
 * XMIPartition.
 */
using XMIElement=Elrevia.Together.XMIExchange.elements.XMIElement;
using XMIPartition=Elrevia.Together.XMIExchange.elements.XMIPartition;
namespace Elrevia.Together.XMIExchange.updaters
{
	public class PartitionChildrenAssign:XMIElementUpdaterBase
	{
		public override void  update(XMIElement element, XMIElement parent)
		{
			((XMIPartition) element).assignChildren();
		}
	}
}
