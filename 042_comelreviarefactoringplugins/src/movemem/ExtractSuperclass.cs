using Elrevia.SCI;
using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.movemem
{
	/// <summary>
	/// Menu command that extracts the selected methods of a class, or the methods of the
	/// selected class, into a new class that becomes its ancestor.
	/// </summary>
	public class ExtractSuperclass : ExtractInterface
	{
		protected override string WrongSelectionMessage => I18n.getInstance().loadString("Extract.superclass.selectionShould");

		public override string Id => "ExtractSuperclass";

		protected override string MenuItemName => I18n.getInstance().loadString("Extract.superclass.menuitem.text");

		/// <summary>
		/// One class only: TShape gives TShapeBase.
		/// </summary>
		internal override ExtractWorkerBase createWorker(SciClass[] classes, SciMember[] members)
		{
			if (classes.Length != 1)
				throw new RefactoringException(I18n.getInstance().loadString("Extract.superclass.selectionShould"));
			return new ExtractSuperclassWorker(new ExtractParameters(classes, members, classes[0].Name + "Base"));
		}
	}
}
