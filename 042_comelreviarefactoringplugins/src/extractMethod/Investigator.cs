using Elrevia.SCI;
using com.elrevia.refactoring.plugins.searcher.selection;
using com.elrevia.refactoring.plugins.util.sci.collections;
using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.extractMethod
{
	/// <summary>
	/// Finds what the selected statements read, change and declare, and what the code after them
	/// reads; a language's investigator turns that into the new method's parameters, locals and
	/// return value.
	/// </summary>
	internal abstract class Investigator
	{
		protected internal SciClass cls;
		protected internal BaseList<SciObject> objects;

		protected Investigator(SciClass cls, BaseList<SciObject> objects)
		{
			this.cls = cls;
			this.objects = objects;
		}

		/// <summary>
		/// A return or a jump out of the selection can't move into a method of its own: the
		/// selection is refused.
		/// </summary>
		public virtual InvestigationResultSet investigate(SciCodeBlock block, int selStart, int selEnd)
		{
			InvestigationWorkSet workSet = new InvestigationWorkSet();
			Visitor visitor = new Visitor(cls, selStart, selEnd, workSet);
			visitor.processCodeBlock(block);
			if (visitor.ReturnFound)
				throw new BadSelectionException(I18n.getInstance().loadString("ExtractMethod.returnFound"));
			if (visitor.JumpOutFound)
				throw new BadSelectionException(I18n.getInstance().loadString("ExtractMethod.jumpOut", visitor.JumpOut.GetText().Trim()));

			// How each variable is first used in the selection: assigned first, it needs no value
			// from outside.
			workSet.referenceModes = new int[workSet.referencedInSelection.size()];
			RefAnalyzer analyzer = new RefAnalyzer(workSet.referencedInSelection, workSet.referenceModes);
			foreach (SciObject o in objects.elements())
			{
				if (o is SciStatement)
					analyzer.visit((SciStatement)o);
			}

			InvestigationResultSet resultSet = new InvestigationResultSet();
			resultSet.mayBeStatic = visitor.mayBeStatic();
			fillResultSet(workSet, resultSet);
			return resultSet;
		}

		protected internal abstract void fillResultSet(InvestigationWorkSet workSet, InvestigationResultSet resultSet);
	}

	/// <summary>
	/// Investigator for languages with by-reference parameters: a variable changed in the
	/// selection and read after it is passed by reference; one first assigned in the selection
	/// and not read after it becomes a local of the new method.
	/// </summary>
	internal class BaseInvestigator : Investigator
	{
		public BaseInvestigator(SciClass cls, BaseList<SciObject> objects) : base(cls, objects)
		{
		}

		protected internal override void fillResultSet(InvestigationWorkSet workSet, InvestigationResultSet resultSet)
		{
			System.Collections.ArrayList modifiers = new System.Collections.ArrayList();
			for (int i = 0; i < workSet.referencedInSelection.size(); i++)
			{
				SciVariable var = workSet.referencedInSelection[i];
				bool readAfter = workSet.referencedAfterSelection.contains(var);
				if (workSet.referenceModes[i] == RefAnalyzer.ASSIGNED && !readAfter)
				{
					resultSet.varsToDeclareInside.add(var);
					continue;
				}
				resultSet.parmPrototypes.add(var);
				modifiers.Add(readAfter && workSet.alteredInSelection.contains(var));
			}
			// A variable declared in the selection and read after it is declared before the call.
			for (int i = 0; i < workSet.referencedAfterSelection.size(); i++)
			{
				SciVariable var = workSet.referencedAfterSelection[i];
				if (workSet.declaredInSelection.contains(var))
					resultSet.varsToDeclareOutside.add(var);
			}
			resultSet.parmModifiers = (bool[])modifiers.ToArray(typeof(bool));
		}
	}
}
