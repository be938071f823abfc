using System;
using com.tormera.modules.nlayout.graph;

namespace com.tormera.modules.impl.nlayout.alg.old
{
	/// <summary> This class contains all debug-purpose definition.
	/// The clients can define necessary debugging flags:
	/// <ul>
	/// <li>TO_LOG - if not defined no logging will be comprised for all source code.
	/// <li>LOG_ITERATORS - the similar for all iterator classes.
	/// </ul>
	/// In addition, this class contains debugging support methods below.
	/// </summary>
	public class SugiyamaDebug
	{
		/// <summary> Print debug message free of charge</summary>
		public static void  logMe(System.String info, bool toLogOrNotToLogThatIsTheQuestion)
		{
			// Writes to the standard error stream only when the flag is true, so a caller can keep
			// the call in place and switch it off per site.
			if (toLogOrNotToLogThatIsTheQuestion)
			{
				System.Console.Error.WriteLine(info);
			}
		}

		/// <summary> Get the separator string.</summary>
		/// <param name="atom">is added each time one more atom element is added to the result.
		/// </param>
		/// <param name="amount">is the amount of the atoms the result string will contains.
		/// </param>
		public static System.String getSeparator(System.String atom, int amount)
		{
			// Zero or a negative amount yields an empty string rather than throwing.
			if (amount <= 0)
			{
				return "";
			}
			else
			{
				System.Text.StringBuilder result = new System.Text.StringBuilder(atom);
				// The builder already holds one atom, so the loop adds amount minus one more; atom
				// "-" with amount 3 gives "---".
				for (int i = 0; i < (amount - 1); i++)
				{
					result.Append(atom);
				}
                return result.ToString();
			}
		}


		/// <summary>
		/// Compile-time constants, so branches guarded by them are fixed when the code is built.
		/// </summary>
		public const bool LOG_ITERATORS = false;
		/// <summary> Used to trace iterator specific stuff.</summary>
		private const bool TO_LOG = true;
		public const System.String SUPER_SEPARATOR = "____________________________________________";
	}
}
