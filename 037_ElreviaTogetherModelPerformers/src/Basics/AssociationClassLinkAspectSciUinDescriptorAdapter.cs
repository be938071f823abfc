/*
 * Serves as the unique-name descriptor for the association-class link aspect of one SCI element,
 * with a parent UIN fixed at construction. getUin caches the UIN that the helper's
 * association-class link-aspect lookup produces. It computes the UIN again only when the element's
 * TimeStamp moves or the cache has been cleared. CompareTo, Equals and GetHashCode all work from
 * the same wrapped element.
 */
using System;
using System.Text;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.UniqueName;
using SciHelperAccess = Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using Elrevia.SCI;
namespace Elrevia.Together.ModelPerformers.Basics {
	public class AssociationClassLinkAspectSciUinDescriptorAdapter : UniqueNameDescriptorAdapter {
		private String myLanguage;
		private SciElement mySciElement;
		private long myUinTimestamp = -1;
		private String myParentUin;
		private String myCachedUin;

		public AssociationClassLinkAspectSciUinDescriptorAdapter(SciElement sciElement, String parentUin):base("AssociationClassLinkAspect", sciElement.Name) {
			mySciElement = sciElement;
			myParentUin = parentUin;
		}

		/// <summary>
		/// Orders two descriptors by the start offsets of their elements, but only when both
		/// elements sit in the same ContainingFile. Another type, another file or equal offsets all
		/// give 0. For example, offsets 40 and 120 in one file give -1.
		/// </summary>
		public override int CompareTo(object obj)
		{
			int solution = 0;
			if (obj is AssociationClassLinkAspectSciUinDescriptorAdapter) {
				if (mySciElement.ContainingFile == ((AssociationClassLinkAspectSciUinDescriptorAdapter)obj).mySciElement.ContainingFile) {
					int nodeStartOffSet = mySciElement.Positions.StartOffset;
					int objStartOffSet = ((AssociationClassLinkAspectSciUinDescriptorAdapter)obj).mySciElement.Positions.StartOffset;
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
		
		public override Object getIdentityObject()
		{
			return mySciElement;
		}

		public override object getIdentityObjectKey() {
			return SciUinDescriptorAdapter.SCI_IDENTITY_OBJECT;
		}

		public override void ClearUinCache () {
			myCachedUin = null;
		}

		public override String getUin() {
			// myUinTimestamp starts at -1, so the first call always computes. Later calls reuse
			// myCachedUin until the element's TimeStamp differs from the one stored below, or
			// until ClearUinCache has set the cache to null.
			if (myUinTimestamp != mySciElement.TimeStamp || myCachedUin == null) {
				String newUin = ((SciHelperEx)SciHelper).getAssociationClassLinkAspectUin(mySciElement);
				if (newUin != myCachedUin) {
					// A changed UIN is handed to UinTable together with the value it replaces, but
					// only when both are non-null. The first computation, and a lookup that
					// returns null, add nothing there.
					if (myCachedUin != null && newUin != null) {
						UinTable.Instance.Put(newUin, myCachedUin);
					}
					myCachedUin = newUin;
				}
				
				// Stored even when the UIN did not change, so the lookup is not repeated until the
				// element's TimeStamp moves again.
				myUinTimestamp = mySciElement.TimeStamp;
			}

			return myCachedUin;
		}

		public override String getName() {
			// A deleted element reports no name.
			if(mySciElement != null && mySciElement.Deleted) {
				return null;
			}
			return mySciElement.Name;
		}

		public override int getPriority() {
			return 10;
		}

		/// <summary>
		/// Equal only to another descriptor of this type that wraps the very same element reference
		/// and has an equal metaclass. GetHashCode uses that same element, so equal descriptors
		/// hash alike.
		/// </summary>
		public override bool Equals(Object another)
		{
			bool solution = another is AssociationClassLinkAspectSciUinDescriptorAdapter;
			if (solution) {
				SciElement thisObject = (SciElement)this.getIdentityObject();
				SciElement otherObject = (SciElement)((AssociationClassLinkAspectSciUinDescriptorAdapter)another).getIdentityObject();
				solution &= ReferenceEquals(thisObject, otherObject);
				solution &= this.getMetaclass().Equals(((AssociationClassLinkAspectSciUinDescriptorAdapter)another).getMetaclass());
			}
			return solution;
		}

		public override int GetHashCode()
		{
			return mySciElement.GetHashCode();
		}
		
		public override String getLanguage() {
			// The language is read from the element once and then kept, even if the element's
			// Language changes later.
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
		/// Always null: this aspect descriptor carries no supplier element.
		/// </summary>
		public SciElement getSupplier() {
			return null;
		}

		public override String ToString()
		{
			StringBuilder sb = new StringBuilder();
			return sb.AppendFormat("SCI[{0},{1}(#{2})]", getUin(), "node", GetHashCode()).ToString();
		}
	}
}
