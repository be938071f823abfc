/*
 * Holds several distinct string values under one property name of a design element. Each value is
 * wrapped in a DSProperty keyed by its own string, so a value can appear only once. Creating a
 * value reports the parent element as changed. Setting Value, or removing the last value, goes
 * back to the parent's setProperty or removeProperty.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.DesignModel.DSModel.Impl
{
	/// <summary>
	/// Provides the Value as array semantic.
	/// </summary>
	internal class DSMultiProperty : IDSMultiProperty
	{
		private IDSElement myParent;
		private string myName;
		private Hashtable myValues;

		public DSMultiProperty(IDSElement parent, string name){
			myParent = parent;
			// An already interned copy of the name is reused; otherwise the passed string is kept
			// as is.
			myName = string.IsInterned(name);
			if (myName == null){
				myName = name;
			}
			myValues = new Hashtable();
		}

		public string Name{
			get {
				return myName;
			}
		}

		public string Value{
			get {
				// Yields a value only when exactly one is held; with none or several it returns
				// null.
				if (myValues.Count == 1){
					IEnumerator iter = myValues.Values.GetEnumerator();
					iter.MoveNext();
					return ((IDSProperty) iter.Current).Value;
				}
				else
					return null;
			}
			set {
				if (value == null)
					myParent.removeProperty(myName);
				else
					myParent.setProperty(myName, value);
			}
		}

		public IDSProperty CreateProperty(string value){			
			lock(this) 			{
				// A duplicate value is refused with null rather than replaced.
				if (findProperty(value) != null)
					return null;

				myValues[value] = new DSProperty(value, this);
			}
			((DSModelImpl)DesignModelAccess.Model).registerChanged(myParent, myParent.IsReference);	
			return (IDSProperty) myValues[value];
		}

		public IDSProperty[] Properties{
			get {
				lock(this) {
					ArrayList prop = new ArrayList();
					foreach (IDSProperty prop0 in myValues.Values) {
						prop.Add(prop0);
					}
					return (IDSProperty[])prop.ToArray(typeof(IDSProperty));
				}
			}
		}
		
		public bool HasValue(string value){	
			lock(this) 	{
				return findProperty(value) != null;	    
			}
		}

		public IDSElement DSElement{
			get {
				return myParent;
			}
		}

		public string[] ValueAsArray{
			get {
				lock(this) {
					// The values come from the table's keys, so their order is not the order in
					// which they were added.
					ICollection keys = myValues.Keys;					
					string[] keysString = new string[keys.Count];
					keys.CopyTo(keysString, 0);

					return keysString;
				}
			}
		}

		/// <summary>
		/// Removes the specific value in the Multi Property
		/// </summary>
		/// <param name="property">IDSProperty to remove</param>
		internal void Remove(IDSProperty property){
			lock(this) {
				// The entry is found by the property's current Value; once the table is empty, the
				// parent drops the whole property.
				string val = property.Value;
				myValues.Remove(val);
				if (myValues.Count == 0){
					// We removed the last value, consider
					// the property completely removed
					myParent.removeProperty(myName); // delegation!
				}
			}
		}

		private IDSProperty findProperty(string value){
			return (IDSProperty) myValues[value];
		}
	}
}
