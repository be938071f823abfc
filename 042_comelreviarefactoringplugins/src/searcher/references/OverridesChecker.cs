/*
 * Finds the members of other classes that override or implement a chosen set of members. The
 * constructor keeps only the members that the language helper says can be overridden, and groups
 * them by containing class into Bunch objects keyed by signature. searchOverrides walks
 * namespaces, files, namespace declarations and classes down to each class. For every class that
 * inherits from a bunch's class, it matches each member's signature against that bunch and records
 * the hits in ReferenceSearchResults and in the returned list. The progress indicator is checked
 * once per class visited, and a cancel surfaces as ReferenceSearcher.CancelException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.SCI;
using com.elrevia.refactoring.api;
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.service.ui;
using SciUtil = com.elrevia.refactoring.plugins.util.sci.SciUtil;
namespace com.elrevia.refactoring.plugins.searcher.references
{

	public class OverridesChecker
	{
		
		private ProgressIndicator progress;
		private ReferenceSearchResults results;
		private bool checksOverrides;
		private bool checksImplements;
		private System.Collections.Generic.List<SciMember> membersToCheck = new System.Collections.Generic.List<SciMember>();
		private System.Collections.Generic.List<Bunch> bunchList = new System.Collections.Generic.List<Bunch>();
		
		public OverridesChecker(SciElement[] elements, ReferenceSearchResults results, ProgressIndicator progress, bool checksOverrides, bool checksImplements)
		{
			this.results = results;
			this.progress = progress;
			this.checksOverrides = checksOverrides;
			this.checksImplements = checksImplements;
			
			// Keyed by qualified class name, so members of the same class share one Bunch; two
			// methods of A and one of B give two bunches.
			Hashtable classToBunchMap = new Hashtable();
			for (int i = 0; i < elements.Length; i++)
			{
				if (elements[i] is SciMember)
				{
					SciMember member = (SciMember) elements[i];
					LanguageHelper lang = LanguageHelperAccess.getLanguageHelper(elements[i]);
					if (lang != null && lang.canBeOverriden(member))
					{
						membersToCheck.Add(member);
						SciClass cls = member.ContainingClass;
						String clsQname = cls.QualifiedName;
						Bunch bunch = (Bunch) classToBunchMap[clsQname];
						if (bunch == null)
						{
							bunch = new Bunch(cls);
							classToBunchMap[clsQname] = bunch;
						}
						bunch.addMember(member);
					}
				}
			}
			// The order of bunchList follows the hashtable's enumeration, not the order of the
			// input elements.
			foreach (Bunch bunch in classToBunchMap.Values)
			{
				bunchList.Add(bunch);
			}
		}
		
		public OverridesChecker(SciElement[] elements, ReferenceSearchResults results, ProgressIndicator progress):this(elements, results, progress, true, true)
		{
		}
		
		public virtual bool needCheck()
		{
			// False when no member qualified or both check flags are off, so callers can skip the
			// whole walk.
			return bunchList.Count > 0 && (checksOverrides || checksImplements);
		}
		
		public virtual IList searchOverrides(IEnumerator rootsIter, bool recurse)
		{
			IList overrides = new ArrayList();
			while (rootsIter.MoveNext())
			{
				Object root = rootsIter.Current;
				if (root is SciNamespace)
				{
					addOverrides(overrides, (SciNamespace) root, recurse);
				}
				else if (root is SciClass)
				{
					// Nested classes are always visited by the class overload, so recurse is not
					// passed on for class roots.
					addOverrides(overrides, (SciClass) root, true);
				}
				else if (root is SciFile)
				{
					addOverrides(overrides, (SciFile) root, recurse);
				}
				else if (root is SciNamespaceDeclaration)
				{
					addOverrides(overrides, (SciNamespaceDeclaration) root, recurse);
				}
				else
				{
					// Any other root type aborts the whole search, and overrides gathered in
					// earlier iterations are not returned.
					throw new SystemException("Search roots should be either classes or namespaces");
				}
			}
			return overrides;
		}

		public virtual void searchOverrides(SciClass cls)
		{
			// A cancel ends the search quietly: overrides already passed to results stay there,
			// while the local list is discarded.
			try {
				addOverrides(new ArrayList(), cls, false);
			} catch (ReferenceSearcher.CancelException) {}
		}
		
		protected internal virtual System.Collections.IList MembersToCheck
		{
			get
			{
				return membersToCheck;
			}
		}
		
		private void  addOverrides(IList overrides, SciNamespace namespac, bool recurse)
		{
			foreach (SciClass cls in namespac.Classes)
			{
				addOverrides(overrides, cls, true);
			}
			// Without recurse, only classes directly in this namespace are visited, though their
			// nested classes still are.
			if (recurse)
			{
				foreach (SciNamespace nspac in namespac.Namespaces)
				{
					addOverrides(overrides, nspac, recurse);
				}
			}
		}
		
		private void addOverrides(IList overrides, SciFile file, bool recurse)
		{
			foreach (SciObject obj in file.Objects)
			{
				if (obj is SciClass)
				{
					addOverrides(overrides, (SciClass) obj, true);
				}
				else if (obj is SciNamespaceDeclaration)
				{
					addOverrides(overrides, (SciNamespaceDeclaration) obj, recurse);
				}
			}
		}
		
		private void addOverrides(IList overrides, SciNamespaceDeclaration nspDecl, bool recurse)
		{
			foreach (SciObject obj in nspDecl.Objects)
			{
				if (obj is SciClass)
				{
					addOverrides(overrides, (SciClass) obj, true);
				}
				else if (obj is SciClassPart)
				{
					// A class part is resolved to its whole class, so inheritance and members are
					// checked on the full class.
					addOverrides(overrides, ((SciClassPart) obj).CorrespondingClass, true);
				}
				else if (recurse && obj is SciNamespaceDeclaration)
				{
					addOverrides(overrides, (SciNamespaceDeclaration) obj, recurse);
				}
			}
		}
		
		protected internal virtual void addOverrides(IList overrides, SciClass cls, bool checkCancel)
		{
			// Checked before any work, so a cancel takes effect at the next class visited, nested
			// classes included.
			if (progress.CancelRequested)
			{
				throw new ReferenceSearcher.CancelException();
			}
			progress.increment();
			
			var baseClasses = new List<SciClass>();
			foreach (Bunch bunch in bunchList)
			{
				// A class is never matched against its own bunch, so searched members are not
				// reported as overriding themselves.
				if (!cls.Equals(bunch.ContainingClass))
				{
					// The list is shared across bunches, so it is cleared to keep one bunch's base
					// chain out of another's lookup.
					baseClasses.Clear();
					if (com.elrevia.refactoring.plugins.util.sci.SciUtil.isInheritor(cls, bunch.ContainingClass, true, baseClasses)) 
					{
						addOverrides(cls, overrides, bunch, baseClasses);
					}
				}
			}
			// Nested classes are checked after their enclosing class, each with its own cancel
			// check.
			foreach (SciClass desc in cls.Classes)
			{
				addOverrides(overrides, desc, true);
			}
		}

		protected internal virtual void addOverrides(SciClass descendant, IList overrides, Bunch bunch)
		{
			// With null base classes, the bunch's own member is always the one recorded as the
			// base.
			addOverrides(descendant, overrides, bunch, null);
		}
	
		protected internal virtual void addOverrides(SciClass descendant, IList overrides, Bunch bunch, List<SciClass> baseClasses)
		{
			foreach (SciMember mem in descendant.Members)
			{
                addOverrides(overrides, mem, bunch, baseClasses);
            }
        }

		protected internal virtual void addOverrides(IList overrides, SciMember mem, Bunch bunch, List<SciClass> baseClasses)
		{
			// Members of the searched set are skipped, so one searched member is never reported as
			// an override of another.
			if (MembersToCheck.Contains(mem))
			{
				return ;
			}
			LanguageHelper lang = LanguageHelperAccess.getLanguageHelper(mem);
			String memSign = mem.Signature;
			// Signatures must match exactly. For interfaces, Bunch also stores Name.Signature and
			// QualifiedName.Signature keys, so a descendant member whose Signature carries such a
			// prefix also matches.
			if (bunch.containsSignature(memSign))
			{
				SciClass cls = mem.ContainingClass;
				SciMember member = bunch.getMemberBySignature(memSign);
				if (member == null)
				{
					Logger.getLogger().severe(string.Format("Can't find overriden member by signature: class={0} signature={1}", bunch.ContainingClass.QualifiedName, memSign));
					return ;
				}
				
				// Either flag suffices: with only checksImplements, a member that can implement
				// but not override still counts.
				bool isRealOverr = (checksOverrides && lang.canOverride(mem)) || (checksImplements && lang.canImplement(mem));
				if (isRealOverr)
				{
					SciMember actualBase = null;
					if (baseClasses != null) {
						// The first listed base class declaring the signature wins: for C : B : A
						// where B redeclares m(), if B comes before A, B.m() is recorded instead
						// of the searched A.m().
						foreach (SciClass bclass in baseClasses) {
							actualBase = SciUtil.findMemberBySignature(bclass, memSign);
							if (actualBase != null)
								break;
						}
					}
					// Fall back to the searched member when no listed base declares the signature
					// or no list was given.
					if (actualBase == null) {
						actualBase = member;
					}
					results.addOverride(mem, actualBase);
					overrides.Add(mem);
				}
			}
			else if (checksImplements && lang.isOverrideWithDifferentName(mem, bunch.members()))
			{
				// Matches with a different name go only into the returned list, never into
				// results.
				overrides.Add(mem);
			}
		}
		
		/// <summary>
		/// For an interface member, three keys map to the same member, so members() returns it
		/// three times.
		/// </summary>
		protected internal class Bunch
		{
			
			private SciClass cls;
			private IDictionary signatureToMember = new Hashtable();
			
			public Bunch(SciClass cls)
			{
				this.cls = cls;
			}
			
			public virtual SciClass ContainingClass
			{
				get
				{
					return cls;
				}
				
			}
			public virtual bool containsSignature(System.String sign)
			{
				return signatureToMember.Contains(sign);
			}
			
			public virtual void  addMember(SciMember mem)
			{
				// A later member with the same signature replaces the earlier one under this key.
				signatureToMember[mem.Signature] = mem;
				SciClass cls = mem.ContainingClass;
				if (cls.Kind == SciElementKind.InterfaceElementKind)
				{
					signatureToMember[cls.Name + '.' + mem.Signature] = mem;
					signatureToMember[cls.QualifiedName + '.' + mem.Signature] = mem;
				}
			}
			
			public virtual System.Collections.ICollection members()
			{
				return signatureToMember.Values;
			}
			
			public virtual SciMember getMemberBySignature(String signature)
			{
				return (SciMember) signatureToMember[signature];
			}
		}
	}
}
