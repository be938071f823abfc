/*
 * Carries the introduce-variable state shared between the worker and the dialog. The caller
 * supplies the file and selection bounds, and the user supplies the name and the replace-all
 * choice. The worker fills in the selected expression, the number of matching occurrences and
 * whether the occurrences option is enabled. ConfirmationText and ReplaceOccurencesText build
 * localized labels from these values.
 */
using System;
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.service;
using Elrevia.SCI;
using SciFile = Elrevia.SCI.SciFile;
using Project = Elrevia.SCI.SciProject;
namespace com.elrevia.refactoring.plugins.introduce
{
	
	public class IntroduceVariableParameters:RefactoringParameters
	{
		public override Project Project
		{
			get
			{
				return file.Project;
			}
		}
		
		public string ConfirmationText
		{
			get
			{
				// With no expression, the confirmation text is empty.
				if (expr == null)
				{
					return "";
				}
				var type = expr.Type;
				var helper = LanguageHelperAccess.getLanguageHelper(file);
				var elt = type.ReferencedElement;
				// Uses the resolved element's qualified name, or else the type's canonical text.
				// The language helper then maps it to a primitive name and decorates it.
				var fullTypeName = elt != null ? elt.QualifiedName : type.GetCanonicalText();
				fullTypeName = helper.getPrimitiveType(fullTypeName);
				return I18n.getInstance().loadString("IntroduceVariable.typeText", type == null ? "" : helper.decorateType(fullTypeName, type));
			}			
		}
		
		public string ReplaceOccurencesText
		{
			get
			{
				// A count of exactly 1 picks the singular key. Any other count, 0 included, picks
				// the plural key, and both receive the count.
				var occurId = occurecnesCount == 1 ? "IntroduceVariable.replaceText.single" : "IntroduceVariable.replaceText.multy";
				return I18n.getInstance().loadString(occurId, occurecnesCount);
			}			
		}
		
		internal int OccurecnesCount
		{
			get
			{
				return occurecnesCount;
			}
			set
			{
				occurecnesCount = value;
			}			
		}
		
		public SciFile File
		{
			get
			{
				return file;
			}		    
		}
		
		public int SelStart
		{
			get
			{
				return selStart;
			}
		    
		}
		public int SelEnd
		{
			get
			{			    			    
			    return selEnd;
			}		    
		}	
		
		public string Name
		{
			get
			{
				return name;
			}
			
			set
			{
				name = value;
			}		    
		}
		
		public bool Replace
		{
			get
			{
				return replace;
			}
			
			set
			{
				replace = value;
			}
		    
		}

		private bool replace;
		private string name;
		private SciExpression expr;
		private SciFile file;
		private int selStart;
		private int selEnd;
		private int occurecnesCount;
		/// <summary>
		/// Read by isOccurencesOptionEnabled; set by the worker from the occurrence count.
		/// </summary>
		private bool ccurencesOptionEnabled;

		public IntroduceVariableParameters(SciFile file, int selStart, int selEnd)
		{
			this.file = file;
			this.selStart = selStart;
			this.selEnd = selEnd;
		}
		
		public bool isOccurencesOptionEnabled()
		{
			return ccurencesOptionEnabled;
		}
		
		internal void  setOccurencesOptionEnabled(bool enabled)
		{
			this.ccurencesOptionEnabled = enabled;
		}
		
		internal void  setExpr(SciExpression expr)
		{
			this.expr = expr;
		}
		
		public SciExpression getExpr()
		{
			return expr;
		}
	}
}
