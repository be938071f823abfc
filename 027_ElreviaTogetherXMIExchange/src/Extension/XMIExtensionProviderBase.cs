/*
 * Keeps registry item descriptors in an ArrayList, in the order addItem receives them, and
 * silently drops null descriptors. Items() copies the list into a new array on every call, so
 * changing the returned array does not change what later calls return.
 */
using System;
using System.Collections;
using ExtensionProvider = Elrevia.Together.OpenAPI3.ModuleManager.Basics.ExtensionProvider;
using IRegistryItemDescriptor = Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider.IRegistryItemDescriptor;
namespace Elrevia.Together.XMIExchange.Extension
{
	
	public class XMIExtensionProviderBase:ExtensionProvider, IXMIExtensionProvider
	{
		private ArrayList myItems = new ArrayList();
		
		public XMIExtensionProviderBase(System.String type, System.String group):base(type, group)
		{
		}
		
		public virtual IRegistryItemDescriptor[] Items()
		{
			IRegistryItemDescriptor[] descrs = new IRegistryItemDescriptor[myItems.Count];
			myItems.CopyTo(descrs, 0);
			return descrs;
		}
		
		public virtual void  addItem(IRegistryItemDescriptor descr)
		{
			if (descr != null)
				myItems.Add(descr);
		}
	}
}
