using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.Transformations.TransformToSource;

namespace Elrevia.Together.Transformations.Actions
{
	/// <summary>
	/// Writes the selected design elements as source in a source project of the model.
	/// </summary>
	public class TransformToSourceAction : AbstractAction
	{
		public TransformToSourceAction(ActionInitializer initializer)
			: base(initializer)
		{
		}

		public override bool CanProcessSeveralSubjects
		{
			get { return true; }
		}

		public override bool CanApply(IActionContext context)
		{
			return GetSubjects(context).Count > 0;
		}

		public override bool Apply(IActionContext context)
		{
			return true;
		}

		public override void PostApply(IActionContext context)
		{
			new TransformToSourceDriver().Run(GetSubjects(context));
		}

		/// <summary>
		/// The design entities of the context; references stand for their entities.
		/// </summary>
		private static ArrayList GetSubjects(IActionContext context)
		{
			ArrayList result = new ArrayList();
			IElementEnumerator subjects = context.GetSubjects();
			while (subjects != null && subjects.MoveNext())
			{
				Element element = subjects.Current as Element;
				if (element is Reference)
					element = ((Reference)element).getEntity();
				if (element is Entity && !result.Contains(element))
					result.Add(element);
			}
			return result;
		}
	}
}
