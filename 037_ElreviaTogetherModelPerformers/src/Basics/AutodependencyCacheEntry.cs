/*
 * Holds one cached autodependency: its UIN, the origin element it is grouped under, and its source
 * and destination elements, all fixed at construction.
 */
using Elrevia.SCI;
namespace Elrevia.Together.ModelPerformers.Basics {
	public class AutodependencyCacheEntry {
		public readonly SciElement Source;
		public readonly SciElement Destination;
		public readonly SciElement Origin;
		public readonly string Uin;

		public AutodependencyCacheEntry(string uin, SciElement origin, SciElement source, SciElement destination)
		{
			Uin = uin;
			Origin = origin;
			Source = source;
			Destination = destination;
		}

		public override bool Equals(object obj) {
			if (!(obj is AutodependencyCacheEntry)) {
				return false;
			}

			AutodependencyCacheEntry other = (AutodependencyCacheEntry) obj;
			// Equality looks only at the reference identity of Source and Destination; Uin and
			// Origin are ignored.
			return (object) Source == (object) other.Source && (object) Destination == (object) other.Destination;
		}

		public override int GetHashCode() {
			return Uin.GetHashCode();
		}
	}
}
