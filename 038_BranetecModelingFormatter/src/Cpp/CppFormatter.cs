/*
 * Implements IFormatter for "cpp" by forwarding each call to a single CppFormatterImpl. That
 * object is kept in a static field and created on first use, so every CppFormatter instance shares
 * its options, level and saved bookmarks.
 */
using Elrevia.Together.InternalAPI.IDEInterop;

namespace Branetec.Modeling.Formatter.Cpp{
	public class CppFormatter: IFormatter
	{
		static CppFormatterImpl formatter;
        
        private CppFormatterImpl getInstance()
        {
            if ( formatter == null ) 
            {
                formatter = new CppFormatterImpl();
            }
            return formatter;
        }
		
		void IFormatter.setModified(int start, int end)
		{
			getInstance().setModified(start, end);
		}
		string IFormatter.formatSource(string source)
		{
			// The one-argument overload is the same as calling with extendBlock set to false.
			return getInstance().formatSource(source, false);
		}
		string IFormatter.formatSource(string source, bool extendBlock)
		{
			return getInstance().formatSource(source, extendBlock);
		}
		void IFormatter.init()
		{
			getInstance().init();
		}
		void IFormatter.setOptions(string newOptions)
		{
			getInstance().setOptions(newOptions);
		}
		string IFormatter.getOptions()
		{
			return getInstance().getOptions();
		}
		void IFormatter.setLevel(int level)
		{
			getInstance().setLevel(level);
		}
		string IFormatter.getFormatterName()
		{
			// Fixed name reported for this formatter; no CppFormatterImpl instance is needed.
			return "cpp";
		}
		
		void IFormatter.saveBookMarks(bool extendBlock)
		{
			getInstance().saveBookMarks(extendBlock);
		}
		
		void IFormatter.restoreBookMarks(bool extendBlock)
		{
			getInstance().restoreBookMarks(extendBlock); 
		}
	}
}
