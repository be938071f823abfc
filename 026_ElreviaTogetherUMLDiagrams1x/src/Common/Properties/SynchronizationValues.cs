/*
 * Lists five message synchronization kinds as 'Synchronization.' values: call, synchronous,
 * asynchronous, wait and nowait.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.Properties
{
	public struct SynchronizationValues
	{
		public const string CALL = "Synchronization.call";
		public const string SYNCHRONOUS = "Synchronization.synchronous";
		public const string ASYNCHRONOUS = "Synchronization.asynchronous";
		public const string WAIT = "Synchronization.wait";
		public const string NOWAIT = "Synchronization.nowait";
	}
}
