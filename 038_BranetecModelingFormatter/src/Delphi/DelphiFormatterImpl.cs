namespace Branetec.Modeling.Formatter.Delphi
{
	public class DelphiFormatterImpl
	{
		public void setModified(int start, int end) {}
		public string formatSource(string source, bool extendBlock) { return source; }
		public void init() {}
		public void setOptions(string newOptions) {}
		public string getOptions() { return ""; }
		public void setLevel(int level) {}
		public void saveBookMarks(bool extendBlock) {}
		public void restoreBookMarks(bool extendBlock) {}
	}
}
