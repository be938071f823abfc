/*
 * Builds a static registry of the three tool-smith patterns, keyed by UPID. The table is filled on
 * the first call to any accessor and reused afterwards. getToolSmith(string) returns a new pattern
 * instance on every call rather than the cached one, and throws for any unknown UPID.
 */
using System;
using System.Collections;
namespace Elrevia.Together.DesignPatterns.Core.Pattern {
	public static class PatternToolSmithAccess {
		#region factory methods for PatternCreator etc.
		private static Hashtable _htToolSmith;
		#endregion

		#region static operation
		public static bool isToolSmith(String sUPID) {
			InitToolSmith();
			return _htToolSmith.ContainsKey(sUPID);
		}

		public static PatternBase getToolSmith(String sUPID) {
			InitToolSmith();
			switch (sUPID) {
				case "Create proxy":
					return new CodeProxy();
				case CodeStub.NAME:
					return new CodeStub();
				case DesignStub.NAME:
					return new DesignStub();
				default:
					throw new InvalidOperationException("The pattern toolsmith doesn't support this kind of patterns.");
			}
		}

		public static Hashtable getToolSmith() {
			InitToolSmith();
			return _htToolSmith;
		}

		/// <summary>
		/// Hashtable.Add throws if two patterns report the same UPID.
		/// </summary>
		private static void InitToolSmith() {
			if (_htToolSmith == null) {
				_htToolSmith = new Hashtable();
				PatternBase pb = new CodeProxy();
				_htToolSmith.Add(pb.UPID, pb);
				pb = new CodeStub();
				_htToolSmith.Add(pb.UPID, pb);
				pb = new DesignStub();
				_htToolSmith.Add(pb.UPID, pb);
			}
		}
		#endregion
	}
}
