using System.Collections.Generic;
using Elrevia.SCI;
using com.elrevia.refactoring.api;
using com.elrevia.refactoring.bases;
using com.elrevia.refactoring.plugins.bases;
using com.elrevia.refactoring.plugins.util;
using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.movemem
{
	/// <summary>
	/// Menu command that moves the selected members of a class to one of its ancestors.
	/// </summary>
	public class PullUp : RefactoringBase
	{
		protected override string WrongSelectionMessage => I18n.getInstance().loadString(Id + ".selectionShould");

		public override string Id => "PullUp";

		private string MenuItemName => I18n.getInstance().loadString(Id + ".menuitem.text");

		/// <summary>
		/// Offered on writable fields, methods and properties of one class.
		/// </summary>
		public override IAction getAction(RefactoringInvocationContext context)
		{
			SciObject[] objects = RefactoringUtils.getSciObjectsFromContext(context);
			List<SciMember> members = new List<SciMember>();
			foreach (SciObject obj in objects)
			{
				SciMember member = obj as SciMember;
				if (member == null || member.ReadOnly || member.ContainingClass == null || member.ContainingClass.Kind != SciElementKind.Class
					|| member.Kind == SciElementKind.Constructor || members.Count > 0 && members[0].ContainingClass != member.ContainingClass)
					return getDummyAction(MenuItemName);
				members.Add(member);
			}
			if (members.Count == 0)
				return getDummyAction(MenuItemName);
			return new AnonymousClassActionBase(members.ToArray(), this, MenuItemName);
		}

		internal virtual UpDownWorker createWorker(SciMember[] members)
		{
			return new PullUpWorker(new PullUpParameters(members[0].ContainingClass, members));
		}

		private class AnonymousClassActionBase : AbstractRefactoring.ActionBase
		{
			private SciMember[] members;
			private PullUp enclosingInstance;

			public AnonymousClassActionBase(SciMember[] members, PullUp enclosingInstance, string text) : base(text)
			{
				this.members = members;
				this.enclosingInstance = enclosingInstance;
			}

			public override void actionPerformed()
			{
				enclosingInstance.run(enclosingInstance.createWorker(members));
			}
		}
	}

	/// <summary>
	/// Menu command that moves the selected members of a class to the classes deriving from it.
	/// </summary>
	public class PushDown : PullUp
	{
		public override string Id => "PushDown";

		internal override UpDownWorker createWorker(SciMember[] members)
		{
			return new PushDownWorker(new PushDownParameters(members[0].ContainingClass, members));
		}
	}
}
