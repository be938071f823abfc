/*
 * Routes three performer actions to abstract hooks. The two find actions return a
 * UniqueNameDescriptor: one looks up a single string and the other a fully qualified name within
 * scope elements. The before-commit action binds the new entity and returns null.
 */
using System;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Extension.Performers;

namespace Elrevia.Together.ModelBasics.BasicPerformers 
{
	public abstract class BasicFindElementPerformer : IPerformer
	{
		protected abstract UniqueNameDescriptor FindElement(String uin);

		protected abstract UniqueNameDescriptor FindElementByFqn(String fqn, Element[] scopes);

		protected abstract void bindModelElement(Entity newEntity);

		public virtual Object Perform(PerformerAction nAction, params Object[] data)
		{
			UniqueNameDescriptor result = null;
			switch (nAction)
			{
				case PerformerAction.Action_FindElement:
					result = FindElement(data[0] as String);
					break;
				case PerformerAction.Action_FindElementByFqn:
					// The direct cast throws if data[1] is not an Element array, whereas the as
					// casts elsewhere yield null.
					result = FindElementByFqn(data[0] as String, (Element[])data[1]);
					break;
				case PerformerAction.Action_BeforeCommit:
					BeforeCommit(data[0] as Entity, data[1] as Entity);
					break;
			}
			return result;
		}
		
		/// <summary>
		/// The template is ignored by default; overrides can use it before binding.
		/// </summary>
		protected virtual void BeforeCommit(Entity newEntity, Entity template)
		{
			bindModelElement(newEntity);
		}
	}
}
