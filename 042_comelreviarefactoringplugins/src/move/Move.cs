using System.Collections.Generic;
using Elrevia.SCI;
using com.elrevia.refactoring.api;
using com.elrevia.refactoring.bases;
using com.elrevia.refactoring.plugins.bases;
using com.elrevia.refactoring.plugins.util;
using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.move
{
	/// <summary>
	/// Menu command that moves the selected static members of a class into another class.
	/// </summary>
	public class Move : RefactoringBase
	{
		protected override string WrongSelectionMessage => I18n.getInstance().loadString("MoveMembers.selectionShould");

		public override string Id => "Move";

		private string MenuItemName => I18n.getInstance().loadString("MoveMembers.menuitem.text");

		/// <summary>
		/// A static member: marked static, or a Delphi class method or class variable.
		/// </summary>
		internal static bool isStatic(SciMember member)
		{
			return member.SciProperties[SciProperty.STATIC] || member.Language.Equals("delphi") && member.SciProperties[SciProperty.ClassVar];
		}

		public override IAction getAction(RefactoringInvocationContext context)
		{
			SciObject[] objects = RefactoringUtils.getSciObjectsFromContext(context);
			List<SciMember> members = new List<SciMember>();
			foreach (SciObject obj in objects)
			{
				SciMember member = obj as SciMember;
				if (member == null || member.ReadOnly || member.ContainingClass == null || !isStatic(member)
					|| members.Count > 0 && members[0].ContainingClass != member.ContainingClass)
					return getDummyAction(MenuItemName);
				members.Add(member);
			}
			if (members.Count == 0)
				return getDummyAction(MenuItemName);
			return new AnonymousClassActionBase(members.ToArray(), this, MenuItemName);
		}

		private class AnonymousClassActionBase : AbstractRefactoring.ActionBase
		{
			private SciMember[] members;
			private Move enclosingInstance;

			public AnonymousClassActionBase(SciMember[] members, Move enclosingInstance, string text) : base(text)
			{
				this.members = members;
				this.enclosingInstance = enclosingInstance;
			}

			public override void actionPerformed()
			{
				enclosingInstance.run(new MoveMemberWorker(new MoveMemberParameters(members[0].ContainingClass, members)));
			}
		}
	}
}
