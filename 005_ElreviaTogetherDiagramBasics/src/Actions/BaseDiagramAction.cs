using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.Diagram.Basics.Actions
{
	/// <summary>
	/// The base of the diagram actions: the model work is done in Apply, the work on the view in
	/// PostApply. An action that only works on the view overrides PostApply alone.
	/// </summary>
	public class BaseDiagramAction : AbstractAction
	{
		public BaseDiagramAction()
		{
		}

		private bool mySeveralSubjects;

		public BaseDiagramAction(ActionInitializer initializer) : base(initializer)
		{
		}

		/// <param name="severalSubjects">whether the action works on several subjects at once</param>
		public BaseDiagramAction(ActionInitializer initializer, bool severalSubjects) : base(initializer)
		{
			mySeveralSubjects = severalSubjects;
		}

		public override bool CanProcessSeveralSubjects
		{
			get { return mySeveralSubjects; }
		}

		public override bool Apply(IActionContext context)
		{
			return true;
		}

		/// <summary>
		/// The entity the action works on: the subject itself, or the entity a subject reference
		/// stands for.
		/// </summary>
		protected Entity GetRealSubject(IActionContext context)
		{
			return GetEntity(context.Subject);
		}

		protected Entity GetEntity(Element element)
		{
			return ModelSearchHelper.GetEntity(element);
		}
	}
}
