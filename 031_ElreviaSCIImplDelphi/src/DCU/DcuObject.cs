/*
 * Base for read-only code-model objects built from compiled Delphi units, linking each object to
 * its owning object and unit file. Subclasses override IterateByChildren to produce their
 * children. GetElements and Find pass it different callbacks: one collects a list and indexes it,
 * the other only indexes, both into a caller-owned dictionary keyed by lowercase signature. Each
 * edit operation reports that it cannot run or returns null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.SCI;
using Elrevia.SCI.Impl;
using Elrevia.SCI.Impl.Common;
using Elrevia.Studio.Delphi.STAPI;
namespace Elrevia.SCI.Impl.Delphi.DCU
{
	internal class DcuObject : SciObject
	{
		/// <summary>
		/// Callback that receives each produced child and the dictionary to index it into.
		/// </summary>
		protected delegate void TreatElement (DcuElement o, ref Dictionary<string, DcuElement> children);
		internal DcuObject owner;
		internal DcuFile file;
		private UserData userData;

		internal DcuObject (DcuFile file, DcuObject owner)
		{
			this.file = file;
			this.owner = owner;			
		}
	
		protected virtual void IterateByChildren (ref Dictionary<string, DcuElement> children, TreatElement te)
		{
		}

		/// <summary>
		/// When signatures repeat, the dictionary keeps only the last child, while the list keeps
		/// all of them in the order produced.
		/// </summary>
		protected ArrayList GetElements (ref Dictionary <string, DcuElement> children)
		{
			ArrayList result = new ArrayList();
			IterateByChildren (ref children, delegate (DcuElement child, ref Dictionary <string, DcuElement> ch) {
				String sign = NewResolver.adjustNameIfTemplate (child.GetSignature()).ToLower();
				ch [sign] = child;
				result.Add(child);
			});
			return result;
		}

		/// <summary>
		/// Lookup ignores case because both the keys and the searched signature are lowercased
		/// after template adjustment. The dictionary is filled only when it is still null, so a
		/// filled one is reused without rescanning.
		/// </summary>
		protected SciElement Find (string signature, ref Dictionary<string, DcuElement> children)
		{
			SciElement result = null;
			signature = NewResolver.adjustNameIfTemplate (signature);
			if (children == null)
				IterateByChildren (ref children, delegate (DcuElement child, ref Dictionary <string, DcuElement> ch) {
				string signature1 = NewResolver.adjustNameIfTemplate (child.GetSignature()).ToLower();
				ch [signature1] = child;

			});
			signature = signature.ToLower();
			if (children != null && children.ContainsKey (signature))
			{
				result = children [signature];
				if (result == null)
				{
					IEnumerable objects = ((SciContainer)this).Objects;
					result = children [signature];
				}
			}
			return result;
		}

		private SciObject AsSciObject {
			get{ return this;}
		}

		#region SciObject Members

		public bool ReadOnly {
			get { return true; }
		}

		public virtual string GetText ()
		{
			return null;
		}

		public SciTextPositions Positions {
			get { return new SciTextPositions (); }
		}

		public SciObject Copy ()
		{
			return null;
		}

		public SciScope ContainingScope {
			get
			{
				// Walks up the owners to the nearest one that is a scope, and falls back to the
				// file when none is.
				var ancestor = owner;
				while (ancestor != null)
				{
					if (ancestor is SciScope)
						return (SciScope)ancestor;
					ancestor = ancestor.owner;
				}
				return file;
			}
		}

		public SciFile ContainingFile {
			get { return file; }
		}

		public bool CanReplace (SciObject newObj)
		{
			return false;
		}

		public bool CanDelete ()
		{
			return false;
		}

		public SciObject Replace (SciObject newObj)
		{
			return null;
		}

		public SciObject Cut ()
		{
			return null;
		}

		public void Delete ()
		{
		}

		#endregion

		#region SciObject Members


		public bool CanCut ()
		{
			return false;
		}

		public SciUserData UserData {
			get
			{
				if (userData == null)
					userData = new UserData ();
				return userData;
			}
		}

		#endregion

		#region SciLightContainer Members
		

		public SciProject Project {
			// Objects without a file have no project and report the "delphi" language.
			get { return file == null? null: ((SciObject)file).Project; }
		}

		public string Language {
			get { return file == null ? "delphi" : ((SciObject)file).Language; }
		}

		#endregion
	}
}
