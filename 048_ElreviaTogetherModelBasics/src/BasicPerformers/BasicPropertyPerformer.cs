/*
 * Sends property queries and edits on model elements to overridable hooks, reading a positional
 * array: the element at slot 0, the property name at 1, the value at 2 and the template at 3. Each
 * kind of edit has a check action and a matching action that does the work. HasProperty is derived
 * from GetValue, so a subclass that returns null for a value reports that property as absent.
 * getSourceElement lets subclasses send a property reference on to its parent reference.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Extension.Performers;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.OpenAPI3.Model.Elements;


namespace Elrevia.Together.ModelBasics.BasicPerformers
{
	/// <summary>
	/// Performer for getting/setting properties.
	/// does NOT support collection properties
	/// </summary>
	public abstract class BasicPropertyPerformer : IPerformer
	{
		#region IPerformer Members

		/// <summary>
		/// PerformerActions.HasProperty, PerformerActions.GetValue, PerformerActions.Properties,
		/// PerformerActions.PropertyNames, PerformerActions.CanSetValue, PerformerActions.SetValue,
		/// PerformerActions.CanAddProperty and PerformerActions.AddProperty.
		/// </summary>
		public virtual object Perform (PerformerAction nAction, params object [] data)
		{
			// Any action not listed below returns null. The paste performer returns false in that
			// case instead.
			object ret = null;
			switch (nAction)
			{
				// The slots are read with `as` casts, so a value of the wrong type becomes null
				// and is passed to the hook rather than throwing.
				case PerformerAction.HasProperty: ret = HasProperty(data[0] as Element, data[1] as string); break;
				case PerformerAction.GetValue: ret = GetValue(data[0] as Element, data[1] as string); break;
				case PerformerAction.Properties: ret = Properties(data[0] as Element, data[1] as string); break;
				// This action and GetInternalPropertyNames read only slot 0, so a one-item array
				// is enough for them.
				case PerformerAction.PropertyNames: ret = PropertyNames(data[0] as Element); break; 
				case PerformerAction.CanSetValue: ret = CanSetValue(data[0] as Element, data[1] as string, data[2] as string, data[3] as Element); break;
				case PerformerAction.SetValue: ret = SetValue(data[0] as Element, data[1] as string, data[2] as string, data[3] as Element); break;
				case PerformerAction.CanAddProperty: ret = CanAddProperty(data[0] as Element, data[1] as string, data[2] as string); break;
				case PerformerAction.AddProperty: ret = AddProperty(data[0] as Element, data[1] as string, data[2] as string); break;
				case PerformerAction.GetInternalPropertyNames: ret = GetInternalPropertyNames (data[0] as Element); break;
			}
			return ret;
		}
		#endregion

		protected virtual bool HasProperty(Element element, string propName)
		{
			// An empty string still counts as present; only null means absent.
			return GetValue (element, propName) != null;
		}

		protected abstract string GetValue(Element element, string propName);

		protected abstract PropertyEnumeration Properties(Element element, string propName);

		protected abstract ICollection PropertyNames(Element element);

		protected virtual ICollection GetInternalPropertyNames (Element element)
		{
			// By default there are no internal names. The same shared zero-length array is
			// returned on every call.
			return EMPTY_STRING_COLLECTION;
		}

		protected abstract bool CanSetValue(Element element, string propName, string propValue, Element template);

		protected abstract Property SetValue(Element element, string propName, string propValue, Element template);

		protected abstract bool CanAddProperty(Element element, string propName, string propValue);

		protected abstract Property AddProperty(Element element, string propName, string propValue);

		/// <summary>
		/// A zero-length string array serves as an ICollection. Being static readonly, one instance
		/// is shared by all subclasses.
		/// </summary>
		protected static readonly ICollection EMPTY_STRING_COLLECTION = new String[0];

		protected Element getSourceElement (Element element)
		{
			// Only property references are redirected. Other references and plain elements come
			// back unchanged.
			if ((element is Reference) && ((Reference)element).IsPropertyReference)
			{
				return ((Reference)element).getParentReference();
			}
			return element;
		}
	}
}
