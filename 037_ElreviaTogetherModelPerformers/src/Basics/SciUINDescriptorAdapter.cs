/*
 * Wraps one SCI element as a unique-name descriptor, and gathers static factories for plain nodes,
 * namespaces as "Package", links with a supplier element, and inheritance links. It also has
 * factories for project, association-class link aspect and autodependency descriptors. The
 * factories set the link flag, supplier and parent UIN through setters before returning the
 * descriptor. getUin caches the UIN from the SCI helper, choosing the link or node lookup by the
 * link flag. It refreshes the UIN when the element's TimeStamp changes, unless the element is
 * deleted. Equality and hashing rest on the wrapped element.
 */
using System;
using System.Text;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.UniqueName;
using SciHelperAccess = Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;
using Elrevia.SCI;
namespace Elrevia.Together.ModelPerformers.Basics {
	/** Adapts a Together-specific use for an UniqueNameDescriptor.  (We use the Adapter, not the model 
	 * element, as the identifier in the Uin tables.)
	 */ 
	public class SciUinDescriptorAdapter : UniqueNameDescriptorAdapter {
		/// <summary>
		/// Returned by getIdentityObjectKey here and in the project and association-class link
		/// aspect adapters, so all three report the same key.
		/// </summary>
		public const String SCI_IDENTITY_OBJECT = "sci_o";
		private String myLanguage;
		private SciElement mySciElement;
		private SciElement mySupplier;
		private long myUinTimestamp = -1;
		private bool myLinkFlag;
		private String myParentUin;
		private String myCachedUin;

		public static UniqueNameDescriptor CreateLinkUNDescriptor(String sMetaclass, String sName, SciElement client, SciElement supplier) {
			return CreateLinkUNDescriptor(sMetaclass, sName, client, supplier, null);
		}

		public static UniqueNameDescriptor CreateLinkUNDescriptor(String sMetaclass, String sName, SciElement client, SciElement supplier, String parentUin) {
			// Without an explicit name, a field or compound member client lends its own Name; any
			// other client leaves the name null.
			if (sName == null) {
				if (client is SciField) {
					sName = ((SciField) client).Name;
				}
				else if (client is SciCompoundMember) {
					sName = ((SciCompoundMember) client).Name;
				}
			}
			SciUinDescriptorAdapter solution = new SciUinDescriptorAdapter(sMetaclass, sName, client);
			solution.setLink(true);
			solution.setSupplier(supplier);
			solution.setParentUin(parentUin);
			return solution;
		}

		public static UniqueNameDescriptor CreateLinkUNDescriptor(String metaclass, SciElement inheritance) {
			return CreateLinkUNDescriptor (metaclass, inheritance, null);
		}

		public static UniqueNameDescriptor CreateLinkUNDescriptor(String metaclass, SciElement inheritance, String parentUin) {
			SciUinDescriptorAdapter solution = new SciUinDescriptorAdapter(metaclass, null, inheritance);
			solution.setLink(true);
			// The element must be a SciInheritance or the cast throws InvalidCastException; its
			// ReferencedElement becomes the supplier.
			solution.setSupplier(((SciInheritance)inheritance).ReferencedElement);
			// A null parentUin is skipped, which leaves the field at its default null.
			if(parentUin != null) {
				solution.setParentUin(parentUin);
			}	
			return solution;
		}

		/// <summary>
		/// Unlike the inheritance overloads, the supplier here is the given destClass and no parent
		/// UIN is set.
		/// </summary>
		public static UniqueNameDescriptor CreateTemplateInstantiationInheritanceUNDescriptor(String metaclass, SciElement inheritance, SciElement destClass) {
			SciUinDescriptorAdapter solution = new SciUinDescriptorAdapter(metaclass, null, inheritance);
			solution.setLink(true);
			solution.setSupplier(destClass);
			return solution;
		}

		public static UniqueNameDescriptor CreateProjectUNDescriptor(SciProject sciProject) {
			return new ProjectUinDescriptorAdapter(sciProject);
		}

		internal static UniqueNameDescriptor CreateAssociationClassLinkAspectUNDescriptor(SciElement node, String parentUin) {
			return new AssociationClassLinkAspectSciUinDescriptorAdapter(node, parentUin);
		}

		/**
		 * Creates an UniqueNameDescriptor for sciNamespace with onwer parentUin.
		 * NamespaceUNDescriptors behaves like node descriptors, but are not nodes ...
		 * 
		 * @param sciNamespace
		 * @param parentUin The metamodel spec says that a package must have an owner of type
		 * namespace or package.  Pass <code>null</code> for a root namespace;
		 * pass the model root UIN (or the project UIN, for library packages)
		 * for a C# global namepace.
		 * @return an UniqueNameDescriptor for the sciNamespace
		 */
		public static UniqueNameDescriptor CreateNamespaceUNDescriptor(SciNamespace sciNamespace) {
			return CreateNamespaceUNDescriptor(sciNamespace, null);
		}

		/// <summary>
		/// The descriptor gets the metaclass "Package" and the namespace's own name.
		/// </summary>
		public static UniqueNameDescriptor CreateNamespaceUNDescriptor(SciNamespace sciNamespace, String parentUin) {
			SciUinDescriptorAdapter solution = new SciUinDescriptorAdapter(sciNamespace);
			solution.setParentUin(parentUin);
			return solution;
		}

		public static UniqueNameDescriptor CreateAutodependencyUNDescriptor() {
			return new AutodependencyUinDescriptorAdapter();
		}

		public static UniqueNameDescriptor CreateAutodependencyUNDescriptor(String uin) {
			return new AutodependencyUinDescriptorAdapter(uin);
		}

		public static UniqueNameDescriptor CreateNodeUNDescriptor(String metaclass, String name, SciElement node) {
			return CreateNodeUNDescriptor(metaclass, name, node, null);
		}

		public static UniqueNameDescriptor CreateNodeUNDescriptor(String metaclass, String name, SciElement node, String parentUin) {
			SciUinDescriptorAdapter solution = new SciUinDescriptorAdapter(metaclass, name, node);
			solution.setParentUin(parentUin);
			return solution;
		}

		/// <summary>
		/// Same ordering as in the association-class link aspect adapter: by start offset within
		/// one ContainingFile, otherwise 0.
		/// </summary>
		public override int CompareTo(object obj)
		{
			int solution = 0;
			if (obj is SciUinDescriptorAdapter) {
				if (mySciElement.ContainingFile == ((SciUinDescriptorAdapter)obj).mySciElement.ContainingFile) {
					int nodeStartOffSet = mySciElement.Positions.StartOffset;
					int objStartOffSet = ((SciUinDescriptorAdapter)obj).mySciElement.Positions.StartOffset;
					if (nodeStartOffSet < objStartOffSet)
						return -1;
					else if (nodeStartOffSet > objStartOffSet)
						return 1;
				}
			}
			return solution;
		}

		public override String getElementKind() {
			return "entity";
		}

		/// <summary>
		/// The chained constructor stores a null element first; the assignment below replaces it
		/// with the namespace.
		/// </summary>
		private SciUinDescriptorAdapter(SciNamespace sciNamespace) : this("Package", sciNamespace.Name, null) {
			mySciElement = sciNamespace;
		}

		private SciUinDescriptorAdapter(String metaclass, String name, SciElement sciElement) : base(metaclass, name) {
			mySciElement = sciElement;
		}
		
		public override Object getIdentityObject()
		{
			return mySciElement;
		}

		public override object getIdentityObjectKey()
		{
			return SCI_IDENTITY_OBJECT;
		}

		/// <summary>
		/// Once the element is deleted the cached UIN is kept. getUin then recomputes only on a
		/// null cache, so it keeps returning the last known UIN.
		/// </summary>
		public override void ClearUinCache ()
		{
			if(!mySciElement.Deleted)
				myCachedUin = null;
		}
		
		public override String getUin() {
			// For a deleted element, a TimeStamp change alone no longer forces a recompute; only
			// an empty cache does. myUinTimestamp starts at -1, so the first call always computes.
			if ((myUinTimestamp != mySciElement.TimeStamp && ! mySciElement.Deleted) || myCachedUin == null) {
				// Link descriptors, flagged by the link and template-instantiation factories, use
				// the link UIN lookup; all others use the plain element lookup.
				String newUin = isLink() ? SciHelper.getLinkUin(mySciElement) : SciHelper.getUin(mySciElement);
				if (newUin != myCachedUin) {
					// Only a change between two non-null UINs is passed to UinTable, with the new
					// value first and the replaced one second.
					if (myCachedUin != null && newUin != null) {
						UinTable.Instance.Put(newUin, myCachedUin);
					}
					myCachedUin = newUin;
				}

				myUinTimestamp = mySciElement.TimeStamp;
			}

			return myCachedUin;
		}

		public override String getName() {
			if(mySciElement != null && mySciElement.Deleted) {
				return null;
			}
			return mySciElement.Name;
		}

		public override int getPriority() {
			return 10;
		}

		public override bool Equals(Object another)
		{
			// Besides needing the same element reference and metaclass, a link descriptor and a
			// node descriptor for one element are never equal. They still hash alike, since
			// GetHashCode uses only the element.
			bool solution = another is SciUinDescriptorAdapter;
			if (solution) {
				bool isLink = this.isLink();
				solution &= isLink == ((SciUinDescriptorAdapter)another).isLink();
				SciElement thisObject = (SciElement)this.getIdentityObject();
				SciElement otherObject = (SciElement)((SciUinDescriptorAdapter)another).getIdentityObject();
				solution &= ReferenceEquals(thisObject, otherObject);
				solution &= this.getMetaclass().Equals(((SciUinDescriptorAdapter)another).getMetaclass());
			}
			return solution;
		}

		public override int GetHashCode()
		{
			return mySciElement.GetHashCode();
		}
		
		public override String getLanguage() {
			// Read once from the element and then kept.
			if (myLanguage == null) {
				myLanguage = mySciElement.Language;
			}

			return myLanguage;
		}

		public override String getParentUin() {
			return myParentUin;
		}

		private void setParentUin(String parentUin) {
			myParentUin = parentUin;
		}

		/// <summary>
		/// Public, so the flag can also be changed after construction. That switches which lookup
		/// getUin uses the next time it recomputes.
		/// </summary>
		public void setLink(bool linkflag) {
			myLinkFlag = linkflag;
		}

		public bool isLink() {
			return myLinkFlag;
		}

		public SciElement getSupplier() {
			return mySupplier;
		}

		public override String ToString()
		{
			StringBuilder sb = new StringBuilder();
			return sb.AppendFormat("SCI[{0},{1}(#{2})]", getUin(), isLink() ? "link" : "node", GetHashCode()).ToString();
		}

		private void setSupplier(SciElement supplier) {
			mySupplier = supplier;
		}
	}
}
