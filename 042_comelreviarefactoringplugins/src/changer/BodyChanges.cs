/*
 * Applies text changes to a routine's body. Offsets are taken relative to the body's start, the
 * old text is the body's text, and the rebuilt text is parsed into a new code block that replaces
 * the body.
 */
using Elrevia.SCI;
using System;

namespace com.elrevia.refactoring.plugins.changer
{
	
	/// <summary> Class <CODE>BodyChanges</CODE> handles all things about changes to the body of some method.</summary>
	internal class BodyChanges : BaseChanges
	{
		protected internal override System.Text.StringBuilder NewText
		{
			set
			{
				SciGenericFactory factory = routine.Project.GetGenericFactory();
				try
				{
				    // If parsing fails, the exception is swallowed and the routine keeps its
				    // previous body.
				    SciCodeBlock newBody = factory.NewCodeBlock(value.ToString());
					routine.Body = newBody;
				}
				catch (SciGenericFactoryException)
				{
				}
			}
		}
		protected internal override SciObject Base
		{
			get
			{
				return routine;
			}
			
		}
		private SciRoutine routine;
		
		internal BodyChanges(SciRoutine operation)
		{
		    routine = operation;
		    // init calls the overrides below, so routine has to be assigned before it runs.
		    init();
		}
		
		protected internal override int calculateBaseOffset()
		{
			SciCodeBlock body = routine.Body;
			if (body == null)
			{
				com.elrevia.refactoring.api.Logger.getLogger().severe("Newly setted operation body is null for operation " + routine.QualifiedName);
				// A missing body, or a negative start below, gives a base offset of zero after
				// logging.
				return 0;
			}
			SciTextPositions  pos = body.Positions;
			int base_offset = pos.StartOffset;
			if (base_offset < 0)
			{
				com.elrevia.refactoring.api.Logger.getLogger().severe("Body has wrong (negative) start offset for operation " + routine.QualifiedName);
				return 0;
			}
			return base_offset;
		}
		
		protected internal override System.String createOldText()
		{
			SciCodeBlock body = routine.Body;
			return body != null?body.GetText():"";
		}
		
		protected internal override void dumpBaseElement()
		{
		    com.elrevia.refactoring.diagnostic.Diagnostic.trace("Routine=" + plugins.diagnostic.SciDiagnostic.toString( Base));
		}
	}
}
