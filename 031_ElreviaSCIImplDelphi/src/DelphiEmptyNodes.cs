using System.Collections;
using Elrevia.SCI.Impl.Common;

namespace Elrevia.SCI.Impl.Delphi {
	#region *** StubEmptyInheritanceList ***
	/// <summary>
	/// StubEmptyInheritanceList is an implementation of a SciInheritanceList having no
	/// names to inherit from.
	///
	/// It is a singleton and its unique instance can be retrieved through the accessor
	/// Instance.
	/// </summary>
	internal class StubEmptyInheritanceList : SciInheritanceList, SciContainer {

		/// <summary>
		/// Created eagerly by the static initializer, so Instance never returns null and needs no
		/// locking.
		/// </summary>
		private static StubEmptyInheritanceList theInstance = new StubEmptyInheritanceList();

		/// <summary>
		/// The private constructor keeps this the only instance, so callers may compare against
		/// Instance by reference.
		/// </summary>
		private StubEmptyInheritanceList() {
		}

		/// <summary>Singleton pattern : unique instance accessor</summary>
		public static SciInheritanceList Instance {
			get { return theInstance; }
		}

		public IEnumerable Inheritences {
			get { return StubEmptyEnumerable.Instance; }
		}

		public string Text {
			get { return string.Empty; }
			// Setting the text is silently ignored, and CanSetText reports false so editors know
			// not to try.
			set {}
		}

		public bool CanSetText(string text) {
			return false;
		}

		public bool CanPaste(SciObject obj, SciObject anchor, bool before) {
			return false;
		}

		/// <summary>
		/// A paste is never accepted; null tells the caller nothing was inserted.
		/// </summary>
		public SciObject Paste(SciObject obj, SciObject anchor, bool before) {
			return null;
		}

		public IEnumerable Objects {
			get { return StubEmptyEnumerable.Instance; }
		}

	}
	#endregion

	#region *** StubEmptyProperties ***
	/// <summary>
	/// StubEmptyProperties is an implementation of a SciProperties having no
	/// property set to true.
	///
	/// It is a singleton and its unique instance can be retrieved through the accessor
	/// Instance.
	/// </summary>
	internal class StubEmptyProperties : SciProperties {

		private static StubEmptyProperties theInstance = new StubEmptyProperties();

		private StubEmptyProperties() {
		}

		/// <summary>Singleton pattern : unique instance accessor</summary>
		public static SciProperties Instance {
			get { return theInstance; }
		}

		#region SciProperties Members

		/// <summary>
		/// Every property reads false and writes are discarded, so the object can stand in wherever
		/// a properties object is required.
		/// </summary>
		bool SciProperties.this[SciProperty property] {
			get {
				return false;
			}
			set {

			}
		}

		bool SciProperties.CanSet(SciProperty property, bool value) {
			return false;
		}

		bool SciProperties.Readable(SciProperty property) {
			return false;
		}

		bool SciProperties.Writable(SciProperty property) {
			return false;
		}

		#endregion

	}
	#endregion

	#region *** ReadOnlyProperties ***
	/// <summary>
	/// ReadOnlyProperties is an implementation of a SciProperties having some
	/// read only  properties set to true.
	///
	/// It is constructed with two flags :
	///  - one describing the "readable" properties ( true mean readable )
	///  - the other describing the "set" properties (true means set)
	/// 
	/// </summary>
	internal class ReadOnlyProperties : SciProperties {
		private Common.Source.SciPropertiesAsFlags props;
		private Common.Source.SciPropertiesAsFlags readible;

		internal ReadOnlyProperties(Common.Source.SciPropertiesAsFlags props, Common.Source.SciPropertiesAsFlags readible) {
			// A property counts as set only if it is also readable, e.g. set flags 0b0110 with
			// readable 0b0011 keep only 0b0010.
			this.props = props & readible;
			this.readible = readible;
		}

		#region SciProperties Members

		bool isSet(SciProperty p, Common.Source.SciPropertiesAsFlags pset) {
			return Common.Source.SourceElement.HaveProperty(pset, p);
		}

		bool SciProperties.this[SciProperty property] {
			get {
				return isSet(property, props);
			}
			// Writes are dropped and CanSet is always false, which is what makes this read only.
			set {

			}
		}

		bool SciProperties.CanSet(SciProperty property, bool value) {
			return false;
		}

		bool SciProperties.Readable(SciProperty property) {
			return isSet(property, readible);
		}

		bool SciProperties.Writable(SciProperty property) {
			return false;
		}

		#endregion

	}
	#endregion

}
