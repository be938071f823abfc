/*
 * Holds three public static integer codes, numbered 0, 1 and 2.
 */
namespace com.elrevia.sapient.converter.sci
{
	public class IConverterConstants
	{
		public static int HoldSoftDeep = 0;
		public static int DontHoldDeep = 1;
		public static int HoldHardDeep = 2;
	}
}
