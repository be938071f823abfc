/*
 * Represents a link from one platform project (Source) to another (Destination). It takes its name
 * from the destination and has no native reference object. Two instances are equal when both their
 * source and destination projects are equal.
 */
using System;

using Elrevia.Together.OpenAPI3.Model;

using VFS;

namespace Elrevia.Studio.Together.Impl.Project {
	internal class Delphi32PlatformRefenceImpl : VFS.PlatformReference {
		#region FIELDS
		#region ORPHANED FIELDS
		#endregion ORPHANED FIELDS

		private VFS.PlatformProject myDest;
		private VFS.PlatformProject mySource;		
		#endregion FIELDS
		#region CONSTRUCTORS
		#region ORPHANED CONSTRUCTORS
		#endregion ORPHANED CONSTRUCTORS
		/// <summary>
		/// Stores the pair as given without checking either argument, so a null project only shows
		/// up later, when Name, GetHashCode or Equals dereferences it.
		/// </summary>
		internal Delphi32PlatformRefenceImpl(VFS.PlatformProject source, VFS.PlatformProject dest) {
		myDest = dest;
		mySource = source;
		}

		#endregion CONSTRUCTORS
		#region METHODS
		#region ORPHANED METHODS
		#endregion ORPHANED METHODS
		#region PUBLIC METHODS
		#endregion PUBLIC METHODS
		#endregion METHODS
		#region PROPERTIES
		#region ORPHANED PROPERTIES
		#endregion ORPHANED PROPERTIES
		#endregion PROPERGIES
		#region FUNCTIONS
		public VFS.PlatformProject Source {
		get { 
			return mySource;
		}
		}

		public VFS.PlatformProject	Destination {
		get { 
			return myDest;
		}
		}

		public string Name {
			get {
				return Destination.Name;
			}
			}

		public object NativeReference {
			get {
				return null;
			}
		}
		#endregion FUNCTIONS
		#region OPTIMIZE FUNCTIONS
		#region ORPHANED FUNCTIONS
		#endregion ORPHANED FUNCTIONS

		/// <summary>
		/// XOR is symmetric, so a reference from A to B and one from B to A share a hash. Equals
		/// still tells them apart because it compares Source with Source and Destination with
		/// Destination.
		/// </summary>
		public override int GetHashCode() { 
		return mySource.GetHashCode() ^ myDest.GetHashCode();
		}

		public override bool Equals(object obj) { 
		if(obj is Delphi32PlatformRefenceImpl) { 
			Delphi32PlatformRefenceImpl d = (Delphi32PlatformRefenceImpl)obj;
			if (d.Source.Equals(Source) && d.Destination.Equals(Destination))  {
			return true;
			}
		}
		return false;
		}
		#endregion OPTIMIZE FUNCTIONS
	}
}
