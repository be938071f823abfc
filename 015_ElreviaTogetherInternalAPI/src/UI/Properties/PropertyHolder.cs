/*
 * Collects IProperty objects for an inspector, keeping them in insertion order in a list that
 * GetProperties returns. Each one is also grouped by its Category in a multivalue table that
 * RemoveProperties clears by key. Name and Type always return null.
 */
using System;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.InternalAPI.Util;
using System.Collections;

namespace Elrevia.Together.InternalAPI.UI.Properties
{
	public class PropertyHolder : IInspectableObject
	{
		private MultivalueHashtable myCats2Props = new MultivalueHashtable();
		public PropertyHolder()
		{
		}

		#region IInspectableObject Members

		public string Name
		{
			get { return null; }
		}

		public string Type
		{
			get { return null; }
		}

		public IProperty[] GetProperties()
		{
			return (IProperty[])this.myProperties.ToArray(typeof(IProperty));
		}

		#endregion

		private ArrayList myProperties = new ArrayList();

		public virtual void AddProperty(IProperty property)
		{
			this.myProperties.Add(property);
			this.myCats2Props.addValue(property.Category, property);
		}

		public virtual void RemoveProperties(string category)
		{
			this.myCats2Props.removeKey(category);
		}

		/// <summary>
		/// The copy is built by re-adding each property in list order. The new holder therefore
		/// shares the same IProperty objects and rebuilds its own category table.
		/// </summary>
		public virtual object Copy()
		{
			PropertyHolder copy = new PropertyHolder();
			IProperty[] props = GetProperties();
			for (int i = 0; i < props.Length; i++)
			{
				copy.AddProperty(props[i]);
			}
			return copy;
		}
	}
}
