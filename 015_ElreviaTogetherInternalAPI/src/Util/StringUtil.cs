using System;

namespace Elrevia.Together.InternalAPI.Util {
	public class StringUtil {
    private static char[] ourRadixLookup = "abcdefghijklmnopqrstuvwxyz".ToCharArray();

    /// <summary>
    /// Generates a random ASCII string consisting of specified characters
    /// </summary>
    /// <param name="charCount">number of characters the string should contain</param>
    /// <returns>generated string</returns>
    public static string GenerateRandomString(int charCount) {
      // Length is capped at the alphabet size, 26; longer requests return 26 characters.
      if(charCount > ourRadixLookup.Length) charCount = ourRadixLookup.Length;
      char[] c = new char[charCount];
      // A new time-seeded Random on each call can give the same string for calls made close
      // together.
      Random r = new Random();
      for(int i = 0; i < charCount; i++) {
        c[i] = ourRadixLookup[r.Next(ourRadixLookup.Length)];
      }
      return new string(c);
    }

	}
}
