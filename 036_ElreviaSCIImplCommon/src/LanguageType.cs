/*
 * Converts qualified names and model elements to and from a language's textual forms.
 */
using Elrevia.SCI.Impl.Common.Source;
namespace Elrevia.SCI.Impl.Common
{
	public interface LanguageType
	{
		string ToVerbatimForm(string qn);
		string QNToPredefinedAlias(string qn);
		string FromVerbatimForm(string s);
		string ConvertToLanguage(SciElement value, SciObject ownerObject);
		string ConvertToLanguage(SciReference value, SciObject ownerObject);
	}
}
