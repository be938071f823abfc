/*
 * Extends the registry so performers are keyed by two exact values: the category and the
 * registration class of each MetaInfo that the performer's element value matches. Categories that
 * don't name an element are registered under a fixed marker instead. Element-bound descriptors are
 * remembered, so MetaInfos registered in a later loadModelExtensionProviders call also pick up
 * performers loaded earlier; pluginsLoadingFinished drops that memory. Lookups derive the same
 * second key from the caller's arguments, turning a MetaInfo argument into its registration class.
 */
using System;
using System.Collections;

using Elrevia.Together.OpenAPI3.Model.Extension.Performers;
using Elrevia.Together.OpenAPI3.Model;

using Elrevia.Together.InternalAPI.Registrator;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.InternalAPI.Diagnostics;

using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Update;

namespace Elrevia.Together.Model3.Elements
{
	class ModelRegistry2 : ModelRegistry
	{
		/// <summary>
		/// Compared by reference at the check in RegisterPerformers, because the left operand is
		/// typed object; only this constant, as returned by getElementRegValue, counts as the
		/// marker.
		/// </summary>
		private const string NO_ELEMENT_ITEM = "NoElementItem";		//for registration of performers with ONLY category

		/// <summary>
		/// Shared instance returned instead of null by the lookups, so every caller gets the same
		/// empty list.
		/// </summary>
		private static ArrayList EMPTY_LIST = new ArrayList();

		/// <summary>
		/// Every element-bound descriptor registered so far, kept for replay against later
		/// MetaInfos; set to null by pluginsLoadingFinished.
		/// </summary>
		private Hashset myElementPerformerDescriptors = new Hashset(1500);

		internal ModelRegistry2() : base() {
		}

		/// <summary>
		/// When newDescriptors is true, marker descriptors are collected and registered once at the
		/// end. On a replay of remembered descriptors (false) they are skipped, since they were
		/// registered when first seen. A failure for one MetaInfo is logged and the remaining
		/// MetaInfos are still tried.
		/// </summary>
		private void RegisterPerformers(ICollection metaInfos, ICollection descrs, bool newDescriptors) {

			IValueComparator mafComp = ValueComparatorAccess.getMetaAndCategoryComparator2();
			object elementRegValue = null;
			object metaInfoRegKey = null;
			Hashset nsPerformers = new Hashset();

			foreach(IRegistryItemDescriptor descr in descrs) {
				if(descr == null)
					continue;
				elementRegValue = this.getElementRegValue( (string)descr.getDescriptor(0), descr);
				if(NO_ELEMENT_ITEM == elementRegValue) {
					if(newDescriptors) {
						nsPerformers.Add(descr);
					}
					continue;
				}
				//myElementPerformerDescriptors is to support REGISTRATION of performers over METAINFOS LATER.
				myElementPerformerDescriptors.Add(descr);
				foreach(MetaInfo mi in metaInfos) {
					try {
						// A positive comparison counts as a match, and the performer is registered
						// once per matching MetaInfo, under that MetaInfo's registration class.
						if(mafComp.compare(elementRegValue, mi) > 0) {
							metaInfoRegKey = mi.TheRegistrationClass;
							this.RegisterPerformer(descr, metaInfoRegKey);
						}
					}
					catch(Exception e) {
						GlobalLog.Instance.Trace(Log.Level.HighSeverityError, "Logic error", "Model", this, "EXCEPTION! Item was not registered in ModelRegistry2", "Item was not registered: {0}", descr.RegistryItem);
						GlobalLog.Instance.TraceException("Model", this, e);
					}
				}
			}
			
			foreach(IRegistryItemDescriptor descr in nsPerformers) {
				this.RegisterPerformer(descr, NO_ELEMENT_ITEM);
			}

		}

		/// <summary>
		/// Registration side: descriptor 0 is the category, so the element value sits at index 2
		/// for the property categories and at index 1 for the others.
		/// </summary>
		private object getElementRegValue(string category, IRegistryItemDescriptor descr) {
			object returnRegValue = null;
			switch(category) {
				case "PostProperty":
				case "CProperty":
				case "PropertySetAux":
				case "ReferenceProperty":
				case "PostReferenceProperty":
					returnRegValue = descr.getDescriptor(2);
					break;
				case "FindElement":
				case "GetRegistrationClass":
					returnRegValue = NO_ELEMENT_ITEM;
				break;
				default:
					returnRegValue = descr.getDescriptor(1);
				break;
			}
			return returnRegValue;
		}

		/// <summary>
		/// Lookup side: the caller's arguments exclude the category, so each index is one lower
		/// than in the registration overload. A MetaInfo argument is replaced by its registration
		/// class to match the key used at registration.
		/// </summary>
		private object getElementRegValue(string category, object[] descr) {
			object returnRegValue = null;
			MetaInfo mif = null;
			switch(category) {
				case "PostProperty":
				case "CProperty":
				case "PropertySetAux":
				case "ReferenceProperty":
				case "PostReferenceProperty":
					returnRegValue = descr[1];
					if(returnRegValue is MetaInfo) {
						mif = (MetaInfo)returnRegValue;			
						returnRegValue = mif.TheRegistrationClass;
					}
					break;
				case "FindElement":
				case "GetRegistrationClass":
					returnRegValue = NO_ELEMENT_ITEM;
				break;
				default:
					returnRegValue = descr[0];
					if(returnRegValue is MetaInfo) {
						mif = (MetaInfo)returnRegValue;			
						returnRegValue = mif.TheRegistrationClass;
					}
				break;
			}
			return returnRegValue;
		}

		//This method is to support registration of performers over multiple keys( e.g. RegClass-s )
		private bool RegisterPerformer(IRegistryItemDescriptor descr, object secondExactItem) {
			return this.myPerformerRegistrator.registerItem(new object[]{descr.getDescriptor(0), secondExactItem}, descr.getDescriptors(1), descr.RegistryItem as IPerformer);
		}

		/// <summary>
		/// Example: getPerformer("X", mi) looks up ["X", mi.TheRegistrationClass], while
		/// getPerformer("FindElement", ...) looks up ["FindElement", marker].
		/// </summary>
		protected internal override IPerformer getPerformer(string category, params object[] descr) {
			object element = this.getElementRegValue(category, descr);		

			return myPerformerRegistrator.getRegistryItem(new object[]{category, element}, descr) as IPerformer;
		}

		protected override ICollection getPerformers(bool highestPriority, string category, params object[] descr) {
		   object element = this.getElementRegValue(category, descr);
		   ICollection res = myPerformerRegistrator.getRegistryItems(new object[]{category, element}, descr, highestPriority);
		   if(res == null)
			   res = EMPTY_LIST;
		   return res;
		}

		protected internal override RegistryPair getPerformerWithRegValues(string category, params object[] descr) {
		   object element = this.getElementRegValue(category, descr);

		   return myPerformerRegistrator.getRegistryPair(new object[]{category, element}, descr) as RegistryPair;
		}

		protected override ICollection getPerformersWithRegValues(bool highestPriority, string category, params object[] descr) {
		   object element = this.getElementRegValue(category, descr);
		   ICollection res = myPerformerRegistrator.getRegistryPairs(new object[]{category, element}, descr, highestPriority);
		   if(res == null)
			   res = EMPTY_LIST;
		   return res;
		}

		/// <summary>
		/// Performer descriptors are collected instead of registered at once, so every MetaInfo
		/// from all extensions in this call is known before matching. Other items are registered as
		/// in the base class.
		/// </summary>
		protected internal override void loadModelExtensionProviders() {
			System.Collections.IEnumerator iter = ExtensionManagerAccess.Manager.GetLoadedExtensions("Module.ExtType.Model");
			if(iter == null) return;

			//Following structures will be used for new Performer registration
			Hashset newRegistrationClasses = new Hashset();
			ArrayList descriptors = new ArrayList();

			while (iter.MoveNext())
			{
				IModelExtensionProvider modelExtension = iter.Current as IModelExtensionProvider;
				if (modelExtension != null)
				{
					MetaData[] metaDatas = modelExtension.MetaDatas;
					if (metaDatas != null)
					{
						for (int i = 0; i < metaDatas.Length; i++)
						{
							ICollection newMetaInfos = this.RegisterMetaData(metaDatas[i]);
							// Collects every MetaInfo held for each touched class, not only the
							// newly created ones.
							newRegistrationClasses.AddRange(newMetaInfos);
						}
					}
					IRegistryItemDescriptor[] tmpPerformers = modelExtension.Performers;
					if (tmpPerformers != null)
					{
						descriptors.AddRange((ICollection)tmpPerformers);
					}

					tmpPerformers = modelExtension.NodeReferenceUpdaters;
					if (tmpPerformers != null)
					{
						for (int i = 0; i < tmpPerformers.Length; i++)
						{
							this.RegisterNodeReferenceUpdater(tmpPerformers[i]);
						}
					}
					tmpPerformers = modelExtension.LinkReferenceUpdaters;
					if (tmpPerformers != null)
					{
						for (int i = 0; i < tmpPerformers.Length; i++)
						{
							RegisterLinkReferenceUpdater(tmpPerformers[i]);
						}
					}
					tmpPerformers = modelExtension.ReferenceCollectionUpdaters;
					if (tmpPerformers != null)
					{
						for (int i = 0; i < tmpPerformers.Length; i++)
						{
							RegisterReferenceCollectionUpdater(tmpPerformers[i]);
						}
					}
					//Add DeltaProviders
					DeltaProvider[] dps = modelExtension.DeltaProviders;
					if (dps != null)
					{
						for (int i = 0; i < dps.Length; i++)
						{
							this.RegisterDeltaProvider(dps[i]);
						}
					}
					//Add CoreProperties
					IPropertyDescriptor[] propDescs = modelExtension.Properties;
					if (propDescs != null)
					{
						for (int i = 0; i < propDescs.Length; i++)
						{
							IPropertyDescriptor propDesc = propDescs[i];
							if (!propDesc.IsCachable)
							{
								CorePropertySupport.AddCoreProperty(propDesc.PropertyName);
							}
						}
					}
				}
			}
			// Replays descriptors from earlier calls against the MetaInfos touched now. The set is
			// copied first because RegisterPerformers adds to it while iterating.
			if(newRegistrationClasses.Count > 0 && myElementPerformerDescriptors.Count > 0) {
				this.RegisterPerformers(newRegistrationClasses, new ArrayList(myElementPerformerDescriptors), false);
			}
			if(descriptors.Count > 0) {
				// New descriptors are matched against all known MetaInfos and then remembered for
				// later replays.
				this.RegisterPerformers(myMetainfos.getValueCollection(), descriptors, true);
			}
		}

		/// <summary>
		/// After this, descriptors are no longer remembered, so performers already loaded are not
		/// registered against MetaInfos that arrive later.
		/// </summary>
		internal override void  pluginsLoadingFinished() {
			this.myElementPerformerDescriptors.Clear();
			this.myElementPerformerDescriptors = null;
		}
	}
}
