namespace Elrevia.Together.DesignModel.DSModel {
	/// <summary>
	/// Importance levels DSUtils passes to GlobalLog.Trace: 5 information, 90 host error.
	/// </summary>
	public sealed class TraceLevel {
		public const int L5 = 5;
		public const int L90 = 90;
	}
}
