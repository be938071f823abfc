/*
 * Implements IFormatter as a pass-through: both formatSource overloads return the input unchanged,
 * the setters, bookmark and modification calls do nothing, and getOptions returns an empty string.
 * FormatterService falls back to it for any language other than delphi and cpp.
 */
using Elrevia.Together.InternalAPI.IDEInterop;

namespace Branetec.Modeling.Formatter.Dummy
{
	public class DummyFormatter : IFormatter
	{
		#region IFormatter members
		
		void IFormatter.setModified(int start, int end)
		{
		}
		
		string IFormatter.formatSource(string source)
		{
			return source;
		}
		
		string IFormatter.formatSource(string source, bool extendBlock)
		{
			return source;
		}
		
		void IFormatter.init()
		{
		}
		
		void IFormatter.setOptions(string NewOptions)
		{
		}
		
		string IFormatter.getOptions()
		{
			return "";
		}
		
		void IFormatter.setLevel(int level)
		{
		}
		
		string IFormatter.getFormatterName()
		{
			return "dummy";
		}

		void IFormatter.saveBookMarks(bool extendBlock)
		{
		}
		
		void IFormatter.restoreBookMarks(bool extendBlock)
		{
		}
		
		#endregion IFormatter members
	}
}
