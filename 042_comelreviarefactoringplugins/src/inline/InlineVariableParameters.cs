/*
 * Carries the input of one inline-variable run: the variable, the selection offsets and file it
 * came from, and an occurrence count that the worker sets during init for the confirmation text.
 */
using System;
using Elrevia.SCI;
using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.inline
{
	
	public class InlineVariableParameters:RefactoringParameters
	{
		public override SciProject Project
		{
			get
			{
				// The project comes from the variable, not from the file.
				return Variable.Project;
			}
			
		}
		public virtual SciVariable Variable
		{
			get
			{
				return var;
			}
			
		}
		public virtual SciFile File
		{
			get
			{
				return file;
			}
			
		}
		public virtual SciTextPositions Positions
		{
			get
			{
				// A new positions object is built on each call from the stored offsets.
				return new SciTextPositions(selStart, selEnd);
			}
			
		}
		public virtual System.String ConfirmationText
		{
			get
			{
				// Picks the single or plural message; until the count is set it is 0, which takes
				// the plural form.
				if (occurrencesCount == 1)
				{
					return I18n.getInstance().loadString("InlineVariable.confirmationText.single", var.Name);
				}
				return I18n.getInstance().loadString("InlineVariable.confirmationText.multy", var.Name, occurrencesCount);
			}
			
		}
		virtual internal int OccurrencesCount
		{
			set
			{
				occurrencesCount = value;
			}
			
		}
		
		private SciVariable var;
		private int selStart;
		private int selEnd;
		private SciFile file;
		private int occurrencesCount;
		
		public InlineVariableParameters(SciVariable var, int selStart, int selEnd, SciFile file)
		{
			this.var = var;
			this.selStart = selStart;
			this.selEnd = selEnd;
			this.file = file;
		}
	}
}
