/*
 * Process-wide static holder for one AutofixManager; it stays null until the setter runs, and it
 * cannot be instantiated.
 */
namespace com.elrevia.sapient.core.misc.audit
{
	public class AutofixManagerAccess
	{
		private static AutofixManager ourManager;
		
		public static AutofixManager Manager
		{
			get
			{
				return ourManager;
			}
			
			set
			{
				ourManager = value;
			}
			
		}
		private AutofixManagerAccess()
		{
		}
	}
}
