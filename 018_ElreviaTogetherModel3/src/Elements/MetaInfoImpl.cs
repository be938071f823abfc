/*
 * Holds the metadata of one metaclass for one language: its scalar descriptors, the metaclasses
 * allowed as children, the link metaclasses it may start with their allowed destination
 * metaclasses, and the link metaclasses it may have to itself. The constructor takes the scalars
 * from a MetaData and then merges its lists. mergeMetaData and mergeMetaData's twin mergeMetaInfo
 * later fold in further registrations. Merging fills only unset scalars, can turn IsInternal on
 * but never off, and adds list entries without duplicates. The public array getters return copies,
 * so callers cannot change the stored lists.
 */
using System;
using System.Collections;

using Elrevia.Together.OpenAPI3;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;



namespace Elrevia.Together.Model3.Elements{
	internal class MetaInfoImpl : MetaInfo {
		/// <summary>
		/// The scalars are copied first, so the following mergeMetaData call with the same metaData
		/// leaves them as they are and only adds its child, link and self-link lists.
		/// </summary>
		internal MetaInfoImpl(MetaData metaData, string lang) {
			myLanguage = lang;
			myChildren = new ArrayList();
			myOutgoings = new Hashtable();
			mySelfLinks = new ArrayList();
			myProperties = new Hashtable();
		
			myMetaclass = metaData.TheMetaclass;
			myRegistrationClass = metaData.TheRegistrationClass;
			myMetaCategory = metaData.TheMetaCategory;
			myIsInternal = metaData.IsInternal;
			myMetaFamily = metaData.TheMetaFamily;
			myMetaType = metaData.TheMetaType;
		
			mergeMetaData(metaData);
		}

		#region IMetaInfo members
		public virtual string TheMetaclass {
			get {return myMetaclass; }
		}

		public virtual string TheRegistrationClass { 
			get { return myRegistrationClass; } 
		}

		public virtual string TheMetaFamily{
			get { return myMetaFamily; } 
		}

		public virtual string TheMetaType{ 
			get { return myMetaType; } 
		}

		public virtual bool IsInternal { 
			get { return myIsInternal; } 
		}

		public virtual string TheMetaCategory { 
			get { return myMetaCategory; }
		}

		public string[] ChildNodes {
			get {
				string[] result = new string[myChildren.Count];
				myChildren.CopyTo(result, 0);
				return result;
			}
		}
		
		public bool canHaveChildNode(string metaclass) {
			return myChildren.Contains(metaclass);
		}
		
		/// <summary>
		/// Returned in the Hashtable's own key order, which need not match the order of
		/// registration.
		/// </summary>
		public string[] OutgoingLinks {
			get { 
				ICollection keys = myOutgoings.Keys;
				string[] res = new string[keys.Count];
				keys.CopyTo(res, 0);
				return res; 
			}
		}

		internal IDictionary Outgoings {
			get {return myOutgoings;}
		}

		/// <summary>
		/// True for any registered link metaclass, even one registered with an empty destination
		/// list, in which case canBeLinked still returns false for every destination.
		/// </summary>
		public bool canBeLinkSource(string linkMetaclass) {
			return myOutgoings[linkMetaclass] != null;
		}

		public bool canBeLinked(string linkMetaclass, string metaclass) {
			IList dests = myOutgoings[linkMetaclass] as IList;
			return (dests != null && dests.Contains(metaclass));
		}

		/// <summary>
		/// An unknown link metaclass yields an empty array rather than null.
		/// </summary>
		public string[] getLinkDestinations(string linkMetaclass) {
			IList dests = myOutgoings[linkMetaclass] as IList;
			if (dests != null) {
				string[] result = new string[dests.Count];
				dests.CopyTo(result, 0);
				return result;
			}
		
			return new string[0];
		}

		public string[] SelfLinks {
			get {
				string[] result = new string[mySelfLinks.Count];
				mySelfLinks.CopyTo(result, 0);
				return result;
			}
		}

		public bool canBeSelfLinked(string linkMetaclass) {
			return mySelfLinks.Contains(linkMetaclass);
		}
		#endregion

		/// <summary>
		/// Set only in the constructor; neither merge method changes it.
		/// </summary>
		public string Language {
			get {return myLanguage;}
		}

		/// <summary>
		/// Example: if the held category is "Unknown" and metaData gives "Category_Node", the
		/// category becomes "Category_Node", while any other held category is kept. A held false
		/// IsInternal becomes true when metaData's is true, and a held true is never cleared.
		/// </summary>
		internal void mergeMetaData(MetaData metaData){
			if(myMetaclass == null){
				myMetaclass = metaData.TheMetaclass;
			}

			if (myMetaCategory == "Unknown"){
				myMetaCategory = metaData.TheMetaCategory;
			}

			if (myMetaFamily == null){
				myMetaFamily = metaData.TheMetaFamily;
			}

			if (myMetaType == null){
				myMetaType = metaData.TheMetaType;
			}

			if (!myIsInternal && metaData.IsInternal) {
				myIsInternal = metaData.IsInternal;
			}

			IList childMetaclasses = metaData.ChildNodes;
			if (childMetaclasses != null) {
				foreach (string child in childMetaclasses){
					addChild(child);
				}
			}

			IDictionary metaOutgoings = metaData.OutgoingLinks;
			if (metaOutgoings != null) {
				foreach (string linkMeta in metaOutgoings.Keys){
					addOutgoing(linkMeta, metaOutgoings[linkMeta] as IList);
				}
			}

			IList metaSelfLinks = metaData.SelfLinks;
			if (metaSelfLinks != null) {
				foreach (string selfLink in metaSelfLinks){
					addSelfLink(selfLink);
				}
			}
			myIsInternal |= metaData.IsInternal;
		}

		/// <summary>
		/// Applies the same rules as mergeMetaData to another info. metaInfo must be a
		/// MetaInfoImpl, because its outgoing links are read through the internal Outgoings
		/// dictionary, and any other MetaInfo makes that cast throw.
		/// </summary>
		internal void mergeMetaInfo(MetaInfo metaInfo) {
			if (myMetaclass == null) {
				myMetaclass = metaInfo.TheMetaclass;
			}
			if (myMetaCategory == "Unknown") {
				myMetaCategory= metaInfo.TheMetaCategory;
			}
			if (myMetaFamily == null) {
				myMetaFamily = metaInfo.TheMetaFamily;
			}
			if (myMetaType == null) {
				myMetaType = metaInfo.TheMetaType;
			}
			if (!myIsInternal && metaInfo.IsInternal) {
				myIsInternal = metaInfo.IsInternal;
			}

			IList childMetaclasses = metaInfo.ChildNodes;
			if (childMetaclasses != null) {
				foreach (string child in childMetaclasses){
					addChild(child);
				}
			}

			IDictionary metaOutgoings		= ((MetaInfoImpl)metaInfo).Outgoings;
			if (metaOutgoings != null) {
				foreach (string linkMeta in metaOutgoings.Keys){
					addOutgoing(linkMeta, metaOutgoings[linkMeta] as IList);
				}
			}

			IList metaSelfLinks = metaInfo.SelfLinks;
			if (metaSelfLinks != null) {
				foreach (string selfLink in metaSelfLinks){
					addSelfLink(selfLink);
				}
			}
			myIsInternal |= metaInfo.IsInternal;
		}

		private void addChild(string metaclass) {
			if (!myChildren.Contains(metaclass)) {
				myChildren.Add(metaclass);
			}			
		} 

		/// <summary>
		/// On the first registration a copy of the caller's list is stored, so later merges leave
		/// the source metadata's or another info's list unchanged. A null list is ignored, so
		/// no key is ever mapped to null.
		/// </summary>
		private void addOutgoing(string linkMetaclass, IList destMetas) {
			if (destMetas == null){
				return;
			}

			IList dests = myOutgoings[linkMetaclass] as IList;
			if (dests == null) {
				myOutgoings[linkMetaclass] = new ArrayList(destMetas);
			} else {
				// Example: a held list [A, B] merged with [B, C] becomes [A, B, C], with each
				// entry kept at its first position.
				for (int i = 0; i < destMetas.Count; i++) { 
					if (!dests.Contains(destMetas[i])) {
						dests.Add(destMetas[i]);
					}
				}
			}
		}

		private void addSelfLink(string metaclass) {
			if (!mySelfLinks.Contains(metaclass)) {
				mySelfLinks.Add(metaclass);
			}			
		}

		private void addProperty(string propName, object isReadOnly) {
			myProperties[propName] = isReadOnly;
		}

		#region Fields
		private IList myChildren;
		private IDictionary myOutgoings;
		private IList mySelfLinks;
		private IDictionary myProperties;

		private string myMetaclass;
		private bool   myIsInternal;
		private string myRegistrationClass;
		/// <summary>
		/// The constructor replaces this value with the metadata's category. The merge methods
		/// treat only the exact value "Unknown" as unset.
		/// </summary>
		private string myMetaCategory = "Category_Node";
		private string myMetaFamily;
		private string myMetaType;
		private string myLanguage;
		#endregion
	}
}
