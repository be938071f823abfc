/*
 * Declares a decorator that is set up with a source project, is told modified text ranges, and
 * returns decorated text.
 */
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI;

namespace Elrevia.SCI.Impl.Common
{
	public interface CodeDecorator
	{
		void Init(SourceProject proj);
		void SetModified(int start, int end);
		string Decorate(string text, bool deepformat);
	}
}
