namespace com.tormera.modules.impl.nlayout.util
{
	/// <summary>
	/// Named small numbers used in body and index arithmetic.
	/// </summary>
	public struct NumberConstants
	{
		public const int MINUS_TWO = -2;
		public const int MINUS_ONE = -1;
		public const int ZERO = 0;
		public const int ONE = 1;
		public const int TWO = 2;
		public const int THREE = 3;
		public const int TEN = 10;
	}
}
