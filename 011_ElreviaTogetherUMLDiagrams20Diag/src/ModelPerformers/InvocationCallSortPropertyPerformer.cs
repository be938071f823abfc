/*
 * Manages an invocation's messageSort property and treats a missing value as "synchCall". A switch
 * between synchCall and either asynchCall or asynchSignal counts as a sort change. SetValue passes
 * such a change to CallSortPropertyHelper.ChangeCallSort unless the template carries
 * "do_not_copy_on_sort_setting" or the invocation is a found one. Any other value is stored
 * directly, and the linked message and return then drop their cached "messageSort". CanSetValue
 * can refuse a switch away from synchCall, depending on where the receiving execution sits.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers
{
	class InvocationCallSortPropertyPerformer : PropertiesPerformer
	{
		protected override string GetValue(Element element, string propName)
		{
			string value = base.GetValue(element, propName);
			// A null stored value reads as "synchCall".
			if (value == null)
			{
				value = "synchCall";
			}
			return value;
		}

		protected override bool CanSetValue(Element element, string propName, string propValue, Element template)
		{
			// With this template flag, all sort-change checks are skipped and the base rule
			// decides.
			bool doNotCopyOnSortSetting = template != null && template.getObjectPropertyValue("do_not_copy_on_sort_setting") != null;
			if (doNotCopyOnSortSetting)
			{
				return base.CanSetValue(element, propName, propValue, template);
			}
			// Only a switch from synchCall to an asynchronous sort is checked: old "synchCall"
			// with new "asynchSignal" enters this block, while new "synchCall" over "asynchCall"
			// falls through to true.
			if (!"synchCall".Equals(propValue) && CallSortWillBeChanged(element, propValue))
			{
				Entity invocation = ModelSearchHelper.GetEntity(element);
				if (InteractionModelHelper.IsFoundInvocation(invocation))
				{
					return true;
				}
				Entity execution = InteractionModelHelper.GetReceiveExecution(invocation);
				Entity parent = execution.getParent();
				bool partOfInteractionFragment = false;
				// Climbs from the receive execution's parent. Reaching a lifeline allows the
				// change, and a mounting region sets the flag. Any other ancestor met after a
				// mounting region refuses the change.
				while (true)
				{
					String metaclass = parent.getUniqueName().getMetaclass();
					if ("SD20_Int_MountingRegion".Equals(metaclass))
					{
						partOfInteractionFragment = true;
					}
					else
					{
						if ("SD20_Lifeline".Equals(metaclass))
						{
							return true;
						}
						if (partOfInteractionFragment)
						{
							return false;
						}
					}
					parent = parent.getParent();
				}
			}
			return true;
		}

		protected override Property SetValue(Element element, string propName, string propValue, Element template)
		{
			bool changeSort = CallSortWillBeChanged(element, propValue);
			bool doNotCopyOnSortSetting = template != null && template.getObjectPropertyValue("do_not_copy_on_sort_setting") != null;

			Entity invocation = ModelSearchHelper.GetEntity(element);
			// A real sort change is rewritten by the helper and returns no Property; everything
			// else is stored directly.
			if (changeSort && !doNotCopyOnSortSetting && !InteractionModelHelper.IsFoundInvocation(invocation))
			{
				CallSortPropertyHelper.ChangeCallSort(element, propValue);
				return null;
			}
			else
			{
				Property prop = base.SetValue(element, propName, propValue, template);
				Entity invocationMessage = InteractionModelHelper.GetInvocationMessage(invocation);
				Entity invocationReturn = InteractionModelHelper.GetInvocationReturn(invocation);
				// The linked message and return cache messageSort, so both caches are cleared
				// after the store.
				if (invocationMessage != null)
				{
					((PropertyCache)invocationMessage).ClearPropertyCache("messageSort", true);
				}
				if (invocationReturn != null)
				{
					((PropertyCache)invocationReturn).ClearPropertyCache("messageSort", true);
				}
				return prop;
			}
		}


		/// <summary>
		/// True only for a switch between synchCall and asynchCall or asynchSignal, in either
		/// direction. Moving from asynchCall to asynchSignal, or from null to anything, gives
		/// false.
		/// </summary>
		private bool CallSortWillBeChanged(Element element, string newSort)
		{
			string oldSort = element.getPropertyValue("messageSort");

			if ("synchCall".Equals(oldSort) &&
				("asynchCall".Equals(newSort) || "asynchSignal".Equals(newSort)))
			{
				return true;
			}
			else
			if ("synchCall".Equals(newSort) &&
				("asynchCall".Equals(oldSort) || "asynchSignal".Equals(oldSort)))
			{
				return true;
			}
			return false;
		}
	}
}
