/*
 * Reads and writes a delegate's parameter list as one text property named "$UmlTextParams". Each
 * method first resolves the element to its entity and looks up the delegate code element behind
 * it. If there is none, reads return null and writes are refused. CanSetValue tries the new text
 * on a copy of the delegate, while SetValue applies it to the delegate itself and then clears the
 * entity's cached properties.
 */
using Elrevia.SCI;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.OpenAPI3.Model.Utils;
using System;
using System.Collections;

namespace Elrevia.Together.ModelPerformers.Properties.Inplace
{
	public class DelegateUmlParamsPropertyPerformer : SciPropertyPerformer
	{
		/// <summary>
		/// The only property name this performer reports; PropertyNames returns this array for
		/// every element.
		/// </summary>
		private static System.Array ourProperties = new System.String[] { "$UmlTextParams" };

		public DelegateUmlParamsPropertyPerformer()
		{
		}
		protected override System.String GetValue(Elrevia.Together.OpenAPI3.Model.Elements.Element element, System.String propName)
		{
			System.String res = null;
			Entity entity = ModelSearchHelper.GetEntity(element);

			SciDelegate m = SciUtils.FindCodeElement((Element)entity) as SciDelegate;
			if (m == null)
			{
				return res;
			}
			return SciInplaceUtils.GetUmlText(m.ParameterList, m);
		}
		protected override System.Boolean CanSetValue(Elrevia.Together.OpenAPI3.Model.Elements.Element element, System.String propName, System.String propValue, Elrevia.Together.OpenAPI3.Model.Elements.Element template)
		{
			Entity entity = ModelSearchHelper.GetEntity(element);
			SciDelegate foundDelegate = SciUtils.FindCodeElement((Element)entity) as SciDelegate;
			if (foundDelegate == null)
			{
				return false;
			}
			// A delegate with no containing class is copied directly, and a nested one is copied
			// through its entity, so the trial parameters are applied to a copy and not to the
			// delegate that SetValue later edits.
			SciDelegate delegateCopy = (foundDelegate.ContainingClass == null) ? foundDelegate.Copy() as SciDelegate : SciInplaceUtils.CreateMemberCopy(entity) as SciDelegate;
			if (delegateCopy == null)
			{
				return false;
			}
			return SciInplaceUtils.TrySetParameters(delegateCopy.ParameterList, delegateCopy, propValue);
		}
		protected override Property SetValue(Element element, System.String propName, System.String propValue, Element template)
		{
			Property resultProperty = null;
			Entity entity = ModelSearchHelper.GetEntity(element);
			SciDelegate m = SciUtils.FindCodeElement((Element)entity) as SciDelegate;
			if (m == null)
			{
				return null;
			}
			if (SciInplaceUtils.TrySetParameters(m.ParameterList, m, propValue))
			{
				resultProperty = new PropertyAdapter(propName, propValue, element);
			}
			((PropertyCache)entity).ClearPropertyCache((System.String)null, true);
			return resultProperty;
		}
		protected override ICollection PropertyNames(Element element)
		{
			return ourProperties;
		}
	}
}
