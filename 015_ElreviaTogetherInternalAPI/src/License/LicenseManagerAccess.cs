/*
 * Holds one process-wide license manager; the setter keeps the first non-null value and ignores
 * every later assignment.
 */
namespace Elrevia.Together.InternalAPI.License
{
	public class LicenseManagerAccess
	{
		private static ILicenseManager m_LicenseManager;
		public static ILicenseManager LicenseManager
		{
			get { return LicenseManagerAccess.m_LicenseManager; }
			set
			{
				if (LicenseManagerAccess.m_LicenseManager == null)
				{
					LicenseManagerAccess.m_LicenseManager = value;
				}
			}
		}
	}
}
