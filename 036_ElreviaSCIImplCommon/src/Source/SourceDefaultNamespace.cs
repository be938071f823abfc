/*
 * A namespace that turns down both deletion and pasting into it, and inherits everything else from
 * SourceNamespace.
 */
namespace Elrevia.SCI.Impl.Common.Source {
	using Elrevia.SCI;

	using Elrevia.SCI.Impl.Common.Tuples;

	internal class SourceDefaultNamespace : SourceNamespace {
		internal SourceDefaultNamespace(string name, SourceNamespace parent, SourceProject project) : base(name, parent, project) {}

		protected override bool CanDelete() {
			return false;
		}

		protected override bool CanPaste(SciObject obj, SciObject anchor, bool before) {
			return false;
		}
	}
}
