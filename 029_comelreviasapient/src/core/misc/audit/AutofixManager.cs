/*
 * Converts arrays of auto fixes to and from one encoded string.
 */
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.core.misc.audit
{
	public interface AutofixManager
	{
		AutoFix[] decodeAutoFixes(string encoded);
		string encodeAutoFixes(AutoFix[] autoFixes);
	}
}
