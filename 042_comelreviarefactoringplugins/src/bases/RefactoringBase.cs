using System;
using System.Text;
using Elrevia.SCI;
using com.elrevia.refactoring.api;
using com.elrevia.refactoring.bases;
using SciDiagnostic = com.elrevia.refactoring.plugins.diagnostic.SciDiagnostic;

namespace com.elrevia.refactoring.plugins.bases
{
	
	/// <summary> Standard immplementation of
	/// <see cref="com.elrevia.refactoring.api.IRefactoring"/>
	/// inreface. It redefine
	/// <see cref="com.elrevia.refactoring.api.IRefactoring">
	/// IRefactoring
	/// </see>
	/// methods.
	/// </summary>
	public abstract class RefactoringBase : AbstractRefactoring
	{
		
		/// <summary> Returns the string representation of <CODE>context</CODE> object.
		/// 
		/// </summary>
		/// <param name="context">object to convert to Stirng
		/// </param>
		/// <returns> string representation of <CODE>context</CODE> object
		/// </returns>
		public virtual System.String toString(RefactoringInvocationContext context)
		{
		    
		    // A null context yields the literal "null" rather than throwing, so this can be used
		    // in diagnostics.
		    if (context == null)
		        return "null";
		    SciFile file = context.File;
		    // When the file is null the selection range is left out entirely, giving just "null"
		    // followed by the objects.
		    StringBuilder sb = new StringBuilder(file == null?"null":file.QualifiedName + ' ' + context.SelectionStart + '-' + context.SelectionEnd);
		    sb.Append(' ');
		    
		    SciObject[] soa = context.SciObjects;
		    if (soa == null)
		    {
		        sb.Append("null");
		    }
		    else
		    {
		        // Objects are comma separated with no spaces, for example "a,b,c"; an empty array
		        // appends nothing after the space.
		        for (int i = 0; i < soa.Length; i++)
		        {
		            if (i > 0)
		                sb.Append(',');
		            sb.Append(SciDiagnostic.toString(soa[i]));
		        }
		    }
		    return sb.ToString();
		}

		/// <summary>
		/// Language support is decided centrally by RefactoringUtils rather than per refactoring.
		/// </summary>
		public override bool canProcessLanguage(System.String language)
		{
			return com.elrevia.refactoring.plugins.util.RefactoringUtils.isLanguageLegal(language);
		}
	}
}
