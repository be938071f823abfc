using System;

namespace Elrevia.Together.OpenAPI3.Utils {
	/// <summary>
	/// A utility class for checking the garbage and free memory.
	/// </summary>
	public class MemoryUtils {
		/// <summary>
		/// Calls the garbage collector to collect unused memory.
		/// </summary>
		/// <param name="showMessage">If <code>true</code> reads the total memory before and after the collection.</param>
		public static void CollectUnusedMemory(Boolean showMessage) {
			// Both readings are taken only when showMessage is true, and neither value is used
			// afterward.
			long totalMemory1 = 0, totalMemory2 = 0;
			if (showMessage) {
				totalMemory1 = System.GC.GetTotalMemory(false);
			}

			// Collect, wait, collect: the second collection reclaims objects whose finalizers ran
			// in between.
			System.GC.Collect();	// get rid of all generations
			System.GC.WaitForPendingFinalizers();	// execute finalizers
			System.GC.Collect();	// get rid of newly created finalizable objects

			if (showMessage) {
				totalMemory2 = System.GC.GetTotalMemory(false);
			}
		}
	}
}
