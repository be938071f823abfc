/*
 * Collects the model's extension registrations: performers keyed by category, three registries of
 * reference updaters, delta providers kept sorted by priority, and MetaInfo entries grouped by
 * registration class and language. The constructor builds the performer registrator by reflecting
 * over the public static string fields of PerformerCategory. It parses each field's
 * RegistrationInfo attributes into comparator lists, and into category manifests that are also
 * filed into groups. loadModelExtensionProviders then walks the loaded model extensions and hands
 * each kind of item to the matching Register method. Lookups go through the get methods, which put
 * the category in front of the caller's descriptor values for performers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Registrator;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Performers;
using Elrevia.Together.OpenAPI3.Model.Extension.Update;
using Elrevia.Together.Model3.PerformerMine;

namespace Elrevia.Together.Model3.Elements
{
	class ModelRegistry
	{
		/// <summary>
		/// Registration and lookup pass the category as the only exact key, followed by the
		/// descriptor values that are matched with the comparators built per category in
		/// initPerformerRegistrator.
		/// </summary>
		protected Elrevia.Together.InternalAPI.Registrator.ComposedMultiOrderedRegistrator myPerformerRegistrator;
		protected Elrevia.Together.InternalAPI.Registrator.OrderedPriorityRegistrator myNodeReferenceUpdaterRegistrator;
		protected Elrevia.Together.InternalAPI.Registrator.OrderedPriorityRegistrator myLinkReferenceUpdaterRegistrator;
		protected Elrevia.Together.InternalAPI.Registrator.OrderedPriorityRegistrator myReferenceCollectionUpdaterRegistrator;

		/// <summary>
		/// Kept sorted by ascending Priority, because RegisterDeltaProvider re-sorts it after every
		/// add.
		/// </summary>
		protected System.Collections.ArrayList myDeltaProviders;

		/// <summary>
		/// Maps a registration class to its MetaInfoImpl values, which RegisterMetaData tells apart
		/// by Language; a null Language marks the default entry.
		/// </summary>
		protected Elrevia.Together.InternalAPI.Util.MultivalueHashtable myMetainfos = new Elrevia.Together.InternalAPI.Util.MultivalueHashtable();
		/// <summary>
		/// Keyed by PerformerCategory field name, not by the field's string value.
		/// </summary>
		private readonly Dictionary<string, PerformerCategoryManifest> myPerformerManifests = new Dictionary<string, PerformerCategoryManifest>();
		/// <summary>
		/// Keyed by the group given in a RegistrationInfo attribute, or by the manifest's Category
		/// when no group was given.
		/// </summary>
		private readonly Dictionary<string, CategoryGroupManifest> myCategoryGroups = new Dictionary<string, CategoryGroupManifest>();

		internal ModelRegistry()
		{
			// Runs first and fills myPerformerManifests and myCategoryGroups as a side effect; an
			// unknown predicate in any attribute throws here and aborts construction.
			this.initPerformerRegistrator();

			IValueComparator stringComparator = ValueComparatorAccess.getStringComparator();
			IValueComparator metaAndCatComparator = ValueComparatorAccess.getMetaAndCategoryComparator2();
			IValueComparator metaFieldComparator = ValueComparatorAccess.getMetaFieldComparator2();

			// Node reference updaters are matched on three descriptor values, each compared with
			// the meta-and-category comparator.
			this.myNodeReferenceUpdaterRegistrator = new OrderedPriorityRegistrator(metaAndCatComparator, metaAndCatComparator, metaAndCatComparator);
			// Link reference updaters are matched on four values, each compared with the
			// meta-field comparator.
			this.myLinkReferenceUpdaterRegistrator = new OrderedPriorityRegistrator(metaFieldComparator, metaFieldComparator, metaFieldComparator, metaFieldComparator);

			// Reference collection updaters are matched on a single meta-field value.
			this.myReferenceCollectionUpdaterRegistrator = new OrderedPriorityRegistrator(metaFieldComparator);
			myDeltaProviders = new ArrayList();
		}

		internal IDictionary<string, PerformerCategoryManifest> Manifests
		{
			get
			{
				return myPerformerManifests;
			}
		}

		internal IDictionary<string, CategoryGroupManifest> CategoryGroups
		{
			get
			{
				return this.myCategoryGroups;
			}
		}

		private void initPerformerRegistrator()
		{
			Dictionary<string, IValueComparator[]> careWhichPrms = new Dictionary<string, IValueComparator[]>();

			// DeclaredOnly limits the scan to fields declared on PerformerCategory itself; each
			// field's value must be a string, or the cast below throws InvalidCastException.
			FieldInfo[] fis = typeof(Elrevia.Together.OpenAPI3.Model.Extension.Performers.PerformerCategory).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.DeclaredOnly);
			foreach (FieldInfo fi in fis)
			{
				string categ = (string)fi.GetValue(null);
				string name = fi.Name;
				// A field may carry several attributes, and they share args and group through ref.
				// A later attribute overwrites group, and overwrites args when it yields at least
				// one argument.
				RegistrationInfo[] regInfos = (RegistrationInfo[])fi.GetCustomAttributes(typeof(RegistrationInfo), false);
				PerformerCategoryManifest.Argument[] args = null;
				string group = null;
				foreach (RegistrationInfo rri in regInfos)
				{
					IValueComparator[] rris;
					parseParameters(rri, out rris, ref args, ref group);
					if (rris.Length > 0)
					{
						// Dictionary.Add throws on a repeated key, so each category may have only
						// one attribute that yields comparators; a field whose attributes yield
						// none gets no entry.
						careWhichPrms.Add(categ, rris);
					}
				}
				// Built only after all of the field's attributes are parsed, so args and group are
				// their final values, or null if none set them.
				PerformerCategoryManifest mft = new PerformerCategoryManifest(name, args, group);
				this.addManifestToGroup(group, mft);
				this.myPerformerManifests.Add(name, mft);
			}
			this.myPerformerRegistrator = new ComposedMultiOrderedRegistrator(careWhichPrms);
		}

		/// <summary>
		/// Files the manifest under its group and creates the group on first use, so categories
		/// without a group each get a group of their own name.
		/// </summary>
		private void addManifestToGroup(string group, PerformerCategoryManifest mft)
		{
			string groupName = group;

			if (groupName == null)
			{
				groupName = mft.Category;
			}
			CategoryGroupManifest gmft = this.myCategoryGroups.ContainsKey(groupName) ? this.myCategoryGroups[groupName] : null;

			if (gmft == null)
			{
				gmft = new CategoryGroupManifest(groupName);
				myCategoryGroups[groupName] = gmft;
			}
			gmft.addCategory(mft);
		}

		/// <summary>
		/// Parses each "key:value" entry of the attribute. For example, "group:G",
		/// "category:Class!" and "str" give group G, comparators [meta-and-category, string], and
		/// two arguments: category with domain "Class", mandatory, and str with a null domain and
		/// not mandatory. A "group" entry without a colon throws IndexOutOfRangeException.
		/// </summary>
		private void parseParameters(RegistrationInfo ri, out IValueComparator[] parameters, ref PerformerCategoryManifest.Argument[] args, ref string group)
		{
			IValueComparator stringComparator = ValueComparatorAccess.getStringComparator();
			IValueComparator metaAndCatComparator = ValueComparatorAccess.getMetaAndCategoryComparator2();
			IValueComparator metaFieldComparator = ValueComparatorAccess.getMetaFieldComparator2();
			IValueComparator PropertyComparator = ValueComparatorAccess.getElementPropertyComparator();
			List<IValueComparator> pra = new List<IValueComparator>();
			List<PerformerCategoryManifest.Argument> frd;

			frd = new List<PerformerCategoryManifest.Argument>();
			for (int i = 0; i < ri.Count; i++)
			{
				string s = ri[i];
				string[] arrs = s.Split(':');
				// A fresh Argument is made per entry, but only comparator entries set
				// comparatorClass, so "group" and "query-mode" add neither an argument nor a
				// comparator.
				PerformerCategoryManifest.Argument a = new PerformerCategoryManifest.Argument(null, null, false);
				switch (arrs[0])
				{
					case "group":
						{
							group = (arrs[1]);
						}
						break;
					case "category":
						{
							pra.Add(metaAndCatComparator);
							a.comparatorClass = arrs[0];
						}
						break;
					case "family":
						{
							pra.Add(metaFieldComparator);
							a.comparatorClass = arrs[0];
						}
						break;
					case "str":
						{
							pra.Add(stringComparator);
							a.comparatorClass = arrs[0];
						}
						break;
					case "prop":
						{
							pra.Add(PropertyComparator);
							a.comparatorClass = arrs[0];
						}
						break;
					case "query-mode":
						{
						}
						break;
					default:
						{
							throw new System.InvalidOperationException("Unknown predicate: " + arrs[0]);
						}
				}
				if (a.comparatorClass != null)
				{
					if (arrs.Length > 1)
					{
						// Trim('!') strips '!' from both ends, but only a trailing '!' marks the
						// argument as mandatory.
						a.valueDomain = arrs[1].Trim('!');
						if (arrs[1].EndsWith("!"))
						{
							a.mandatory = true;
						}
					}
					frd.Add(a);
				}
			}
			// args is left untouched when this attribute yields no arguments, so an earlier
			// attribute's arguments survive.
			if (frd.Count > 0)
			{
				args = frd.ToArray();
			}

			// The comparators are listed in entry order, which is the order the registrator
			// compares descriptor values in.
			parameters = pra.ToArray();
		}

		//------------------------------------------------------------------------METAINFO-HANDLING

		private static MetaInfo UKNOWN_METAINFO = new MetaInfoImpl(new UnknownMetaData(), null);

		/// <summary>
		/// Adds or merges metadata for its registration class and returns every MetaInfo now held
		/// for that class. It returns null when there is no registration class.
		/// </summary>
		protected ICollection RegisterMetaData(MetaData metaData)
		{
			if (metaData.TheRegistrationClass != null)
			{
				ICollection prevD = myMetainfos.getValueCollection(metaData.TheRegistrationClass);
				if (prevD == null || prevD.Count == 0)
				{
					MetaInfoImpl mci = new MetaInfoImpl(metaData, metaData.Language);
					myMetainfos.addValue(metaData.TheRegistrationClass, mci);
				}
				else
				{
					// First pass: records whether an entry already exists for the incoming
					// language, so the second pass creates at most one new language entry.
					bool hasLanguage = false;
					foreach (MetaInfoImpl d in prevD)
					{
						if (d.Language == metaData.Language)
						{
							hasLanguage = true;
						}
					}
					// Example: with only a default (null) entry, adding "en" metadata creates an
					// "en" entry seeded from the default. Adding null-language metadata afterwards
					// merges into both entries, because a null incoming language matches every
					// entry.
					foreach (MetaInfoImpl d in prevD)
					{
						if (d.Language == null && metaData.Language != null && !hasLanguage)
						{
							MetaInfoImpl mci = new MetaInfoImpl(metaData, metaData.Language);
							mci.mergeMetaInfo(d);
							myMetainfos.addValue(metaData.TheRegistrationClass, mci);
							hasLanguage = true;
						}
						else if (d.Language == metaData.Language || metaData.Language == null)
						{
							d.mergeMetaData(metaData);
						}
					}
				}
				// Read again so the result also holds any entry added above.
				prevD = myMetainfos.getValueCollection(metaData.TheRegistrationClass);
				return prevD;
			}
			return null;
		}

		internal Elrevia.Together.OpenAPI3.Model.Elements.MetaInfo[] MetaInfos
		{
			get
			{
				// Returns a snapshot array of the entries for every registration class.
				ICollection vc = myMetainfos.getValueCollection();
				Elrevia.Together.OpenAPI3.Model.Elements.MetaInfo[] rv = new Elrevia.Together.OpenAPI3.Model.Elements.MetaInfo[vc.Count];
				vc.CopyTo(rv, 0);
				return rv;
			}
		}

		internal ICollection getMetaInfos(string regClass)
		{
			// A null class yields an empty list instead of reaching the hashtable.
			if (regClass == null)
				return new ArrayList();
			return myMetainfos.getValueCollection(regClass);
		}

		/// <summary>
		/// Returns the entry whose language matches exactly, as soon as one is seen; otherwise the
		/// last default (null-language) entry seen, or null if neither exists.
		/// </summary>
		internal Elrevia.Together.OpenAPI3.Model.Elements.MetaInfo getMetaInfo(string regClass, string language)
		{
			Elrevia.Together.OpenAPI3.Model.Elements.MetaInfo defaultMI = null;

			foreach (Elrevia.Together.OpenAPI3.Model.Elements.MetaInfo mi in getMetaInfos(regClass))
			{
				if (mi.Language == language)
				{
					return mi;
				}
				else if (mi.Language == null)
				{
					defaultMI = mi;
				}
			}
			return defaultMI;
		}

		/// <summary>
		/// Returns the first entry in collection order, or the shared placeholder built on
		/// UnknownMetaData when the class has none.
		/// </summary>
		internal Elrevia.Together.OpenAPI3.Model.Elements.MetaInfo getFirstMetaInfo(string regClass)
		{
			foreach (Elrevia.Together.OpenAPI3.Model.Elements.MetaInfo mi in getMetaInfos(regClass))
			{
				return mi;
			}
			return UKNOWN_METAINFO;
		}

		//------------------------------------------------------------------------METAINFO-HANDLING, END-------------

		//------------------------------------------------------------------------PERFORMER-HANDLING

		private bool RegisterPerformer(IRegistryItemDescriptor descr)
		{
			// Descriptor 0 is the category and serves as the exact key; descriptors from index 1
			// are the compared values. A null descriptor or category registers nothing and returns
			// false. An item that is not an IPerformer is passed on as null by the as-cast.
			if (descr == null || descr.getDescriptor(0) == null)
			{
				return false;
			}

			return this.myPerformerRegistrator.registerItem(new object[] { descr.getDescriptor(0) }, descr.getDescriptors(1), descr.RegistryItem as Elrevia.Together.OpenAPI3.Model.Extension.Performers.IPerformer);
		}

		/// <summary>
		/// The category becomes the exact key, and the caller's arguments are matched against
		/// registered descriptor values in the same order as descriptors from index 1.
		/// </summary>
		protected internal virtual Elrevia.Together.OpenAPI3.Model.Extension.Performers.IPerformer getPerformer(string category, params object[] descr)
		{
			return myPerformerRegistrator.getRegistryItem(new object[] { category }, descr) as Elrevia.Together.OpenAPI3.Model.Extension.Performers.IPerformer;
		}

		protected internal ICollection getHighPriorityPerformers(string category, params object[] descr)
		{
			return this.getPerformers(true, category, descr);
		}

		protected internal ICollection getAllSuitablePerformers(string category, params object[] descr)
		{
			return this.getPerformers(false, category, descr);
		}

		/// <summary>
		/// The two public variants differ only in the highestPriority flag passed on to the
		/// registrator.
		/// </summary>
		protected virtual ICollection getPerformers(bool highestPriority, string category, params object[] descr)
		{
			return myPerformerRegistrator.getRegistryItems(new object[] { category }, descr, highestPriority);
		}

		/// <summary>
		/// Like getPerformer, but returns the registrator's pair, which carries the registered
		/// values alongside the item.
		/// </summary>
		protected internal virtual Elrevia.Together.InternalAPI.Registrator.RegistryPair getPerformerWithRegValues(string category, params object[] descr)
		{
			return myPerformerRegistrator.getRegistryPair(new object[] { category }, descr) as Elrevia.Together.InternalAPI.Registrator.RegistryPair;
		}

		protected internal virtual ICollection getHighPriorityPerformersWithRegValues(string category, params object[] descr)
		{
			return this.getPerformersWithRegValues(true, category, descr);
		}

		protected internal virtual ICollection getAllSuitablePerformersWithRegValues(string category, params object[] descr)
		{
			return this.getPerformersWithRegValues(false, category, descr);
		}

		protected virtual ICollection getPerformersWithRegValues(bool highestPriority, string category, params object[] descr)
		{
			return myPerformerRegistrator.getRegistryPairs(new object[] { category }, descr, highestPriority);
		}

		//------------------------------------------------------------------------PERFORMER-HANDLING, END ---------
		//------------------------------------------------------------------------NODE-REFERENCE-HANDLING

		protected bool RegisterNodeReferenceUpdater(IRegistryItemDescriptor descr)
		{
			// Unlike performers, there is no category key: all descriptors from index 0 are the
			// matched values. Any non-null descriptor returns true whatever the registrator does.
			if (descr == null)
			{
				return false;
			}
			myNodeReferenceUpdaterRegistrator.registerItem(descr.getDescriptors(0), descr.RegistryItem);
			return true;
		}

		internal INodeReferenceUpdater getNodeReferenceUpdater(params object[] descr)
		{
			return myNodeReferenceUpdaterRegistrator.getRegistryItem(descr, true) as INodeReferenceUpdater;
		}

		//------------------------------------------------------------------------NODE-REFERENCE-HANDLING, END ------

		//------------------------------------------------------------------------LINK-REFERENCE-HANDLING

		protected bool RegisterLinkReferenceUpdater(IRegistryItemDescriptor descr)
		{
			if (descr == null)
			{
				return false;
			}
			myLinkReferenceUpdaterRegistrator.registerItem(descr.getDescriptors(0), descr.RegistryItem);
			return true;
		}

		internal ILinkReferenceUpdater getLinkReferenceUpdater(params object[] descr)
		{
			return myLinkReferenceUpdaterRegistrator.getRegistryItem(descr, true) as ILinkReferenceUpdater;
		}

		//------------------------------------------------------------------------LINK-REFERENCE-HANDLING, END ------

		//------------------------------------------------------------------------REFERENCE-COLLECTION-HANDLING

		protected bool RegisterReferenceCollectionUpdater(IRegistryItemDescriptor descr)
		{
			if (descr == null)
			{
				return false;
			}
			myReferenceCollectionUpdaterRegistrator.registerItem(descr.getDescriptors(0), descr.RegistryItem);
			return true;
		}

		internal IReferenceCollectionUpdater getReferenceCollectionUpdater(params object[] descr)
		{
			return myReferenceCollectionUpdaterRegistrator.getRegistryItem(descr, true) as IReferenceCollectionUpdater;
		}

		//------------------------------------------------------------------------DELTA-API-HANDLING

		protected bool RegisterDeltaProvider(Elrevia.Together.OpenAPI3.Model.Extension.Update.DeltaProvider dp)
		{
			// ArrayList.Sort is not stable, so providers with equal Priority may change order
			// between calls.
			myDeltaProviders.Add(dp);
			myDeltaProviders.Sort(new DeltaProviderComparer());
			return true;
		}

		/// <summary>
		/// Returns a copy, so callers can't change the registry's list; it is ordered by ascending
		/// Priority.
		/// </summary>
		internal DeltaProvider[] getDeltaProviders()
		{
			Elrevia.Together.OpenAPI3.Model.Extension.Update.DeltaProvider[] dps = new Elrevia.Together.OpenAPI3.Model.Extension.Update.DeltaProvider[myDeltaProviders.Count];
			myDeltaProviders.CopyTo(dps, 0);
			return dps;
		}

		private class DeltaProviderComparer : IComparer
		{
			/// <summary>
			/// Both arguments are cast directly, so a non-DeltaProvider in the list throws
			/// InvalidCastException during sorting.
			/// </summary>
			public int Compare(object x, object y)
			{
				Elrevia.Together.OpenAPI3.Model.Extension.Update.DeltaProvider dp1 = (Elrevia.Together.OpenAPI3.Model.Extension.Update.DeltaProvider)x;
				Elrevia.Together.OpenAPI3.Model.Extension.Update.DeltaProvider dp2 = (Elrevia.Together.OpenAPI3.Model.Extension.Update.DeltaProvider)y;
				return dp1.Priority.CompareTo(dp2.Priority);
			}
		}

		//------------------------------------------------------------------------LOADING EXTENSIONS

		protected internal virtual void loadModelExtensionProviders()
		{
			// A null enumerator from the extension manager means nothing to load. Loaded items
			// that are not IModelExtensionProvider are skipped.
			System.Collections.IEnumerator iter = ExtensionManagerAccess.Manager.GetLoadedExtensions("Module.ExtType.Model");
			if (iter == null)
			{
				return;
			}

			while (iter.MoveNext())
			{
				Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider.IModelExtensionProvider modelExtension = iter.Current as Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider.IModelExtensionProvider;
				if (modelExtension != null)
				{
					// Metadata is registered before each extension's performers and updaters.
					MetaData[] metaDatas = modelExtension.MetaDatas;
					if (metaDatas != null)
					{
						for (int i = 0; i < metaDatas.Length; i++)
						{
							this.RegisterMetaData(metaDatas[i]);
						}
					}
					Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider.IRegistryItemDescriptor[] tmpPerformers = modelExtension.Performers;
					if (tmpPerformers != null)
					{
						for (int i = 0; i < tmpPerformers.Length; i++)
						{
							this.RegisterPerformer(tmpPerformers[i]);
						}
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
					// Only properties that are not cachable are added to CorePropertySupport, by
					// name.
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
		}

		/// <summary>
		/// Does nothing here; ModelRegistry2 overrides it to release state kept for loading.
		/// </summary>
		internal virtual void pluginsLoadingFinished()
		{
		}

		/// <summary>
		/// Used only to build the placeholder that getFirstMetaInfo returns when a class has no
		/// entries.
		/// </summary>
		private class UnknownMetaData : MetaData
		{
			public UnknownMetaData()
				: base("", "Unknown", "")
			{
			}
		}
	}
}
