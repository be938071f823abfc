using System;

namespace Elrevia.Together.DesignPatterns.InternalAPI.Registry
{
	/// <summary>
	/// Generates unique pattern ids from the current time and a random part.
	/// </summary>
	public class PatternUPIDGenerator
	{
		public const char UPID_BRACKET_LEFT = '{';
		public const char UPID_BRACKET_RIGHT = '}';
		public const char UPID_DELIMITER = '-';

		private static readonly Random s_objRandom = new Random();
		private static readonly object s_objRandomLock = new object();

		public static string Generate()
		{
			DateTime dtNow = DateTime.Now;
			// One shared Random serves every call, so calls close in time draw successive values
			// from the same sequence.
			Random objRandom = s_objRandom;
			int iSecondsOfDay = dtNow.Hour * 3600 + dtNow.Minute * 60 + dtNow.Second;
			// Next(n) returns 0 to n-1; at 00:00:00 n is 0 and the random part is always 0.
			int iRandom;
			lock (s_objRandomLock)
			{
				iRandom = objRandom.Next(iSecondsOfDay);
			}

			// Parts are not zero-padded, for example "{2024-3-5-9-7-2-45-1234}" (year, month, day,
			// hour, minute, second, millisecond, random).
			string sUPID = "";
			sUPID += UPID_BRACKET_LEFT;
			sUPID += dtNow.Year.ToString();
			sUPID += UPID_DELIMITER + dtNow.Month.ToString();
			sUPID += UPID_DELIMITER + dtNow.Day.ToString();
			sUPID += UPID_DELIMITER + dtNow.Hour.ToString();
			sUPID += UPID_DELIMITER + dtNow.Minute.ToString();
			sUPID += UPID_DELIMITER + dtNow.Second.ToString();
			sUPID += UPID_DELIMITER + dtNow.Millisecond.ToString();
			sUPID += UPID_DELIMITER + iRandom.ToString();
			sUPID += UPID_BRACKET_RIGHT;
			return sUPID;
		}
	}
}
