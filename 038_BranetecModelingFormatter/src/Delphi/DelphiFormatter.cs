/*
 * Exposes the Delphi formatter through IFormatter by forwarding every call except getFormatterName
 * to a DelphiFormatterImpl. That object is created on first use and kept in a static field, so all
 * DelphiFormatter instances share one implementation and whatever state it keeps.
 */
using Elrevia.Together.InternalAPI.IDEInterop;

namespace Branetec.Modeling.Formatter.Delphi
{
    public class DelphiFormatter : IFormatter
    {
        private static DelphiFormatterImpl formatter = null;
        
        private DelphiFormatterImpl getInstance()
        {
            if (formatter == null)
            {
                formatter = new DelphiFormatterImpl();
            }
            return formatter;
        }
        
        void IFormatter.setModified(int start, int end)
        {
            getInstance().setModified(start, end);
        }

        string IFormatter.formatSource(string source)
        {
            // The one-argument overload formats with extendBlock set to false.
            return (getInstance().formatSource(source, false));
        }

        string IFormatter.formatSource(string source, bool extendBlock)
        {
            return (getInstance().formatSource(source, extendBlock));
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
            // Returns a fixed name without creating the implementation object.
            return "delphi";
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
