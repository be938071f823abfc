/*
 * Wraps an argument array whose last element is the registered item and whose earlier elements are
 * descriptors for that item.
 */
namespace Elrevia.Together.OpenAPI3.ModuleManager.Basics
{
	using Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider;

	/// <summary>
	/// Describes an item to be registered.
	/// </summary>
	/// <include file="UserDocs.xml" path="//Member[@name='T:Elrevia.Together.OpenAPI3.ModuleManager.Basics.RegistryItemDescriptor']/doc/*"/>
	public class RegistryItemDescriptor : IRegistryItemDescriptor
	{
		private System.Object[] myData;

		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.RegistryItemDescriptor.#ctor(System.Object[])']/doc/*"/>
		public RegistryItemDescriptor( params System.Object[] data )
		{
			myData = data;
		}

		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.RegistryItemDescriptor.RegistryItem']/doc/*"/>
		public object RegistryItem
		{
			get
			{
				System.Object _regItem = null;
				if(myData != null && myData.Length > 0)
				{
					// For example, data {"a", "b", item} gives item. An empty or null array gives
					// null.
					_regItem = myData[myData.Length-1];
				}
				return _regItem;
			}
		}

		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.RegistryItemDescriptor.getDescriptor(System.Int32)']/doc/*"/>
		public object getDescriptor(int index)
		{
			// Only indexes before the last element qualify. With three elements, index 1 returns
			// "b", but index 2 returns null because that slot holds the item.
			return (myData != null && myData.Length-1 > index ? this.myData.GetValue( index ) : null);
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.RegistryItemDescriptor.getDescriptors(System.Int32)']/doc/*"/>
		public object[] getDescriptors(int startIndex)
		{
			// Counts the descriptors from startIndex up to, but not including, the item. With
			// three elements, startIndex 0 copies two values, and startIndex 2 or more gives an
			// empty array.
			int _length = this.myData.Length-1-startIndex;
			if( _length < 0)
				_length = 0;

			object[] _regDescs = new object[_length];
			if (_length > 0)
			{
				System.Array.Copy( this.myData, startIndex, _regDescs, 0, _length );
			}
			return _regDescs;
		}
	}
}
