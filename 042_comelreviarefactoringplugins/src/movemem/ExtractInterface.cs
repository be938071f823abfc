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
	/// Menu command that extracts the selected methods of a class, or the methods of the
	/// selected classes, into a new interface the classes implement.
	/// </summary>
	public class ExtractInterface : RefactoringBase
	{
		protected override string WrongSelectionMessage => I18n.getInstance().loadString("Extract.interface.selectionShould");

		public override string Id => "ExtractInterface";

		protected virtual string MenuItemName => I18n.getInstance().loadString("Extract.interface.menuitem.text");

		/// <summary>
		/// The interface is named after the first class: TShape gives IShape.
		/// </summary>
		internal virtual ExtractWorkerBase createWorker(SciClass[] classes, SciMember[] members)
		{
			string name = classes[0].Name;
			name = "I" + (name.Length > 1 && name[0] == 'T' ? name.Substring(1) : name);
			return new ExtractInterfaceWorker(new ExtractInterfaceParameters(classes, members, name));
		}

		public override IAction getAction(RefactoringInvocationContext context)
		{
			// Offered on writable classes (none an interface), or on methods of one class.
			SciObject[] objects = RefactoringUtils.getSciObjectsFromContext(context);
			List<SciClass> classes = new List<SciClass>();
			List<SciMember> members = new List<SciMember>();
			foreach (SciObject obj in objects)
			{
				if (obj is SciClass && ((SciClass) obj).Kind == SciElementKind.Class && !((SciElement) obj).ReadOnly)
					classes.Add((SciClass) obj);
				else if (obj is SciMethod && ((SciMember) obj).ContainingClass != null && ((SciMember) obj).ContainingClass.Kind == SciElementKind.Class && !((SciElement) obj).ReadOnly)
					members.Add((SciMember) obj);
				else
					return getDummyAction(MenuItemName);
			}
			if (classes.Count == 0 && members.Count > 0)
			{
				classes.Add(members[0].ContainingClass);
				if (members.Exists(m => m.ContainingClass != classes[0]))
					return getDummyAction(MenuItemName);
			}
			if (classes.Count == 0)
				return getDummyAction(MenuItemName);
			if (members.Count == 0)
			{
				foreach (SciMember member in classes[0].Members)
				{
					if (member is SciMethod && member.Kind != SciElementKind.Constructor)
						members.Add(member);
				}
			}
			return new AnonymousClassActionBase(classes.ToArray(), members.ToArray(), this, MenuItemName);
		}

		private class AnonymousClassActionBase : AbstractRefactoring.ActionBase
		{
			private SciClass[] classes;
			private SciMember[] members;
			private ExtractInterface enclosingInstance;

			public AnonymousClassActionBase(SciClass[] classes, SciMember[] members, ExtractInterface enclosingInstance, string text) : base(text)
			{
				this.classes = classes;
				this.members = members;
				this.enclosingInstance = enclosingInstance;
			}

			public override void actionPerformed()
			{
				try
				{
					enclosingInstance.run(enclosingInstance.createWorker(classes, members));
				}
				catch (RefactoringException e)
				{
					com.elrevia.refactoring.service.ui.UiUtils.messageBox(e.Message, Text, com.elrevia.refactoring.service.ui.MBType.ERROR);
				}
			}
		}
	}
}
