/*
 * Forwards the set-value action to an abstract hook with the element, the property name and the
 * new and old values as strings. Null is returned in every case, and other actions are ignored.
 */
using System;

using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension;
using Elrevia.Together.OpenAPI3.Model.Extension.Performers;


namespace Elrevia.Together.ModelBasics.BasicPerformers
{
	public abstract class BasicPostPropertyPerformer : IPerformer
	{
		#region IPerformer Members

		public virtual Object Perform(PerformerAction nAction, params Object[] data)
		{
			Object result = null;
			switch (nAction)
			{
				case PerformerAction.Action_SetValue:
					// Values that are not strings reach the hook as null through the as casts.
					PostSetValue(data[0] as Element, data[1] as String, data[2] as String, data[3] as String);
					break;
			}
			return result;
		}

		protected abstract void PostSetValue(Element element, String propName, String newValue, String oldValue);
		#endregion
	}
}
