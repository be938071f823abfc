/*
 * Stores change details given as alternating key and value arguments and returns them by key.
 */
using System.Collections;

namespace Elrevia.Together.DesignModel.DSModel.Impl
{
	/// <summary>
	/// FileChangeInfo implementation
	/// </summary>
	internal class FileChangeInfoImpl : FileChangeInfo
	{
		private readonly Hashtable myProperties;

		public FileChangeInfoImpl(params object[] data)
		{
			myProperties = new Hashtable(data.Length / 2);

			// Each key must be a string followed by its value, e.g. ("a", 1, "b", 2) gives two
			// entries; a later duplicate key overwrites the earlier one.
			for(int i= 0; i < data.Length; i+=2)
			{
				string key = (string)data[i];
				object val = data[i + 1];
				myProperties[key] = val;
			}
		}

		public override object getData(string key)
		{
			return myProperties[key];
		}

		public static readonly FileChangeInfo EMPTY_INFO = new FileChangeInfoImpl(new object[]{});
	}
}
