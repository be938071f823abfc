using System;

namespace Elrevia.SCI.Impl.Delphi.resolver {
	/// <summary>
	/// DelphiSource: Resolution will hold the result of the resolution of an expression.
	/// A single expression my resolve to multiple resolutions.  Expression "foo.bar" could be
	/// both a variable or a namespace "group.qualifiedname".
	/// </summary>
	internal class Resolution {
		internal Kind kind;

		public Resolution() {
		}

		/// <summary>
		/// Only Nothing and the three element kinds exist; a Resolution built with the public
		/// constructor keeps the default value, Nothing.
		/// </summary>
		internal enum Kind {
			Nothing,
			Variable,
			Namespace,
			Class,
		}
	}

	/// <summary>
	/// DelphiSource: A Resolution of a type of element or namespace
	/// </summary>
	internal class ResolutionType : Resolution {
		private Elrevia.SCI.SciElement resolvedType;

		/// <summary>
		/// The kind is stored as given and is not checked against the element, so a caller may pair
		/// Namespace with a class element.
		/// </summary>
		internal ResolutionType(Resolution.Kind kind, Elrevia.SCI.SciElement resolvedType) {
			this.kind = kind;
			this.resolvedType = resolvedType;
		}

		public Elrevia.SCI.SciElement Type {
			get {
				return resolvedType;
			}
		}
	}
}
