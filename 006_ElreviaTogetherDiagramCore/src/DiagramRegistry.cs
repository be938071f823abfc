/*
 * Collects diagram extensions from every loaded diagram extension provider and answers lookups for
 * them. The constructor subscribes to extension-provider notifications, and Notify calls
 * LoadDiagramExtensionProviders when extensions finish loading. That method hands each provider's
 * descriptor arrays to registerFacility, which passes every descriptor to one private register
 * method. Each register method stores the item in a registrator, a Hashtable or a Hashset. The
 * internal get methods read from the same stores, so a lookup finds nothing until that load has
 * run.
 */
using System;
using System.Collections;

using Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.InplaceEditor;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Registrator;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Notify;

namespace Elrevia.Together.Diagram.Core {
	/// <summary>
	/// Diagram registry for extensions. It collects all extensions of the types:
	/// Diagram Element Viewmap, Decorator.
	/// </summary>
	internal class DiagramRegistry : IDiagramFacilities, INotificationListener {
		// Diagram registrators
		private ComposedSingleOrderedRegistrator myViewmapRegistrator;
		/// <summary>
		/// Satellite viewmaps are keyed by a property name rather than a registration class; see
		/// getSatelliteViewmap.
		/// </summary>
		private ComposedSingleOrderedRegistrator mySatelliteViewmapRegistrator;
		private ComposedSingleOrderedRegistrator myToolRegistrator;
		/// <summary>
		/// Decorator lookups return every match as a collection, while the single registrators
		/// return one item as IViewmap or IToolFactory.
		/// </summary>
		private ComposedOneKeyRegistrator myDecoratorRegistrator;
		private OrderedPriorityRegistrator myDiagramLayoutRegistrator;
		private OrderedPriorityRegistrator myFilterRegistrator;
		private OrderedPriorityRegistrator myToolbarRegistrator;

		/// <summary>
		/// Keyed by descriptor 0; assigning through the indexer replaces an earlier entry with the
		/// same key, so the last provider enumerated wins.
		/// </summary>
		private Hashtable myConfigOptionHandlers;
		private Hashtable myConfigOptionSetters;
		private Hashtable myInplaceEditors;

		/// <summary>
		/// Sets of handlers with no key; the getters return these live sets rather than copies.
		/// </summary>
		private Hashset myDiagramHandlers;
		private Hashset myDiagramViewHandlers;
		private Hashset myPostDiagramUpdaters;

		internal DiagramRegistry() {
			// Without this subscription Notify is never called and every registry stays empty.
			NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.EC_EXTENSIONPROVIDER, this);

			IValueComparator mac = ValueComparatorAccess.getMetaAndCategoryComparator2();
			IValueComparator mfc = ValueComparatorAccess.getMetaFieldComparator2();
			IValueComparator stc = ValueComparatorAccess.getStringComparator();

			// For viewmaps, satellite viewmaps and decorators, the comparator array has one entry
			// per data value that the matching get method passes at lookup. The viewmap lookup
			// passes collection meta info, a language string and owner meta info, against mac,
			// stc, mac.
			myViewmapRegistrator = new ComposedSingleOrderedRegistrator(new IValueComparator[] {mac, stc, mac});
			mySatelliteViewmapRegistrator = new ComposedSingleOrderedRegistrator(new IValueComparator[] {mac, mac, stc});
			myToolRegistrator = new ComposedSingleOrderedRegistrator(new IValueComparator[] {mac, mfc});
			myDecoratorRegistrator = new ComposedOneKeyRegistrator(new IValueComparator[] {mac, mfc, stc});
			myDiagramLayoutRegistrator = new OrderedPriorityRegistrator(new IValueComparator[] {mfc});
			myFilterRegistrator = new OrderedPriorityRegistrator(new IValueComparator[] {mac});
			myToolbarRegistrator = new OrderedPriorityRegistrator(new IValueComparator[] {mac});

			myInplaceEditors = new Hashtable();
			myConfigOptionSetters = new Hashtable();
			myConfigOptionHandlers = new Hashtable();
			myDiagramHandlers = new Hashset();
			myDiagramViewHandlers = new Hashset();
			myPostDiagramUpdaters = new Hashset();
		}

	#region Viewmap Implementation

		private void registerViewmap(IRegistryItemDescriptor descr) {
			// Descriptor 0 becomes the one-element key, which a lookup matches against the
			// registration class; descriptors from index 1 are the data to compare.
			myViewmapRegistrator.registerItem(new object[] {descr.getDescriptor(0)}, descr.getDescriptors(1), descr.RegistryItem);
		}

		/// <summary>
		/// Method should be used to get Viewmap for the Diagram Element.
		/// </summary>
		/// <param name="reference"> to Diagram Element </param>
		/// <returns> <code>IViewmap</code> or null if it has not been found </returns>
		internal IViewmap getViewmap(Reference reference) {
			IViewmap viewmap = null;

			// A property reference is resolved by the property it points at through the satellite
			// registry. A plain element is resolved by its registration class through the viewmap
			// registry.
			if (reference.IsPropertyReference) {
				string propName = reference.getPropertyValue("referenced_property");
				// With no "referenced_property" value no lookup happens and null is returned.
				if (propName != null)
					viewmap = getSatelliteViewmap(propName, reference.getMetaInfo(), reference.getReferenceCollection().getMetaInfo(),((Entity)reference.getEntity()).getPropertyValue("$language"));
			} else {
				Reference owner = reference.getParentReference();
				string metaClass = reference.getMetaInfo().TheRegistrationClass;
				// A reference without a parent passes null as the owner meta info.
				viewmap = getViewmap(metaClass, reference.getReferenceCollection().getMetaInfo(), ((Entity)reference.getEntity()).getPropertyValue("$language"), ((owner != null) ? owner.getMetaInfo() : null));
			}

			return viewmap;
		}

		private IViewmap getViewmap(string regclass, params Object[] data) {
			return myViewmapRegistrator.getRegistryItem(new object[] {regclass}, data) as IViewmap;
		}

		private void registerSatelliteViewmap(IRegistryItemDescriptor descr) {
			mySatelliteViewmapRegistrator.registerItem(
				new object[] {descr.getDescriptor(0)}, descr.getDescriptors(1), descr.RegistryItem);
		}

		private IViewmap getSatelliteViewmap(string propName, params Object[] data) {
			return mySatelliteViewmapRegistrator.getRegistryItem(new object[] {propName}, data) as IViewmap;
		}
	#endregion

	#region Decorator Implementation
		private void registerDecorator(IRegistryItemDescriptor descr) {
			// Unlike the other registrators, the key is passed as descriptor 0 itself, not wrapped
			// in an array.
			myDecoratorRegistrator.registerItem(descr.getDescriptor(0), descr.getDescriptors(1), descr.RegistryItem);
		}

		/// <summary>
		/// Method should be used to get Decorators for the Diagram Element.
		/// </summary>
		/// <param name="diagel"> Diagram Element </param>
		/// <returns> <code>ICollection</code> of Decorators for the Diagram Element </returns>
		internal ICollection getDecorators(IDiagramElement diagel) {
			// A null type is passed as the key. The data are element meta info, reference
			// collection meta info and the shape view, the three values matching the three
			// comparators.
			return getDecorators(null, diagel.ElementReference.getMetaInfo()
				, diagel.ElementReference.getReferenceCollection().getMetaInfo(), diagel.ShapeView);
		}

		private ICollection getDecorators(string type, params Object[] data) {
			return myDecoratorRegistrator.getRegistryItems(type, data);
		}
	#endregion

	#region Tool Factory Implementation

		private void registerToolFactory(IRegistryItemDescriptor descr) {
			myToolRegistrator.registerItem(new object[] {descr.getDescriptor(0)}, descr.getDescriptors(1), descr.RegistryItem);
		}

		/// <summary>
		/// Asks the registrator for a factory and returns a new tool on every call; null when no
		/// factory matches.
		/// </summary>
		public ITool getTool(string toolType, params Object[] data) {
			ITool tool = null;
			IToolFactory factory = myToolRegistrator.getRegistryItem(new object[] {toolType}, data) as IToolFactory;
			if (factory != null)
				tool = factory.createTool();
			return tool;
		}
	#endregion
	#region IDiagramLayout Implementation

		private void registerLayoutFactory(IRegistryItemDescriptor descr) {
			myDiagramLayoutRegistrator.registerItem(descr.getDescriptors(0), descr.RegistryItem);
		}

		internal IDiagramLayout getDiagramLayout(IDiagramDrawing diagram) {
			IDiagramLayout layout = null;
			// The diagram's meta info is the only value compared, matching the single mfc
			// comparator.
			IDiagramLayoutFactory factory = myDiagramLayoutRegistrator.getRegistryItem(new Object[] {diagram.DiagramReference.getMetaInfo()}, true) as IDiagramLayoutFactory;
			if (factory != null)
				layout = factory.createDiagramLayout(diagram);

			return layout;
		}
	#endregion
	#region IDiagramOptionSetter Implementation

		private void registerConfigOptionSetter(IRegistryItemDescriptor descr) {
			// Stored under descriptor 0, which getOptionSetter reads back by option name.
			myConfigOptionSetters[descr.getDescriptor(0)] = descr.RegistryItem;
		}

		internal IDiagramOptionSetter getOptionSetter(string optionName) {
			return myConfigOptionSetters[optionName] as IDiagramOptionSetter;
		}
	#endregion
	#region IDiagramOptionsHandler Implementation

		private void registerConfigOptionHandler(IRegistryItemDescriptor descr) {
			myConfigOptionHandlers[descr.getDescriptor(0)] = descr.RegistryItem;
		}

		internal IDiagramOptionHandler getConfigOptionHandler(string optionName) {
			return myConfigOptionHandlers[optionName] as IDiagramOptionHandler;
		}

	#endregion

	#region IDiagramHandler Implementation

		private void registerDiagramHandler(IRegistryItemDescriptor descr) {
			// Only the item is stored. Because this is a set, the same item from two descriptors
			// is kept once.
			myDiagramHandlers.Add(descr.RegistryItem);
		}

		internal ICollection getDiagramHandlers() {
			// The set itself is returned, so a caller sees later registrations and could change
			// the registry's contents.
			return myDiagramHandlers;
		}

	#endregion

	#region IDiagramViewHandler Implementation

		private void registerDiagramViewHandler(IRegistryItemDescriptor descr) {
			myDiagramViewHandlers.Add(descr.RegistryItem);
		}

		internal ICollection getDiagramViewHandlers() {
			return myDiagramViewHandlers;
		}

	#endregion

	#region IPostDiagramUpdater Implementation

		private void registerPostDiagramUpdater(IRegistryItemDescriptor descr) {
			myPostDiagramUpdaters.Add(descr.RegistryItem);
		}

		internal ICollection getPostDiagramUpdaters() {
			return myPostDiagramUpdaters;
		}

	#endregion


		#region IInplaceEditor Implementation
		private void registerInplaceEditor(IRegistryItemDescriptor descr) {
			// The stored item is a factory; getInplaceEditor turns it into an editor.
			myInplaceEditors[descr.getDescriptor(0)] = descr.RegistryItem;
		}

		internal IInplaceEditor getInplaceEditor(string type) {
			// Create a new inplace editor.
			IInplaceEditorFactory factory = myInplaceEditors[type] as IInplaceEditorFactory;
			if (factory != null) {
				return factory.CreateInplaceEditor();
			}
			return null;
		}
		#endregion

		#region IFilter Implementation

		private void registerFilter(IRegistryItemDescriptor descr) {
			myFilterRegistrator.registerItem(descr.getDescriptors(0), descr.RegistryItem);
		}

		/// <summary>
		/// Method should be used to get the filters for the Diagram Element
		/// </summary>
		/// <param name="diagel"> Diagram Element </param>
		/// <returns> <code>ICollection</code> of filters for the Diagram Element </returns>
		internal ICollection getFilters(IDiagramElement diagel) {
			// Filters match on the entity's meta info alone, against the single mac comparator.
			return getFilters(diagel.ElementEntity.getMetaInfo());
		}

		private ICollection getFilters(params Object[] data) {
			// Returns every matching filter, not just one; the false flag differs from the true
			// passed for toolbars and layouts.
			return myFilterRegistrator.getRegistryItems(data, false);
		}
	#endregion

	#region IToolbarItemFactory Implementation

		private void registerToolbarItemFactory(IRegistryItemDescriptor descr) {
			myToolbarRegistrator.registerItem(descr.getDescriptors(0), descr.RegistryItem);
		}

		/// <summary>
		/// Get <code>IDiagramToolbarItemFactory</code> for reference collection.
		/// </summary>
		/// <param name="refColl"> reference collection </param>
		/// <returns> <code>ICollection</code> of <code>IDiagramToolbarItemFactory</code> </returns>
		internal ICollection getToolbarItemFactories(ReferenceCollection refColl) {
			return getToolbarItemFactories(refColl.getMetaInfo());
		}

		private ICollection getToolbarItemFactories(params Object[] data) {
			// Returns every toolbar item factory matching the reference collection's meta info.
			return myToolbarRegistrator.getRegistryItems(data, true);
		}
	#endregion

		/// <summary>
		/// This method is invocated when event is sent to the listener.
		/// </summary>
		/// <param name="Args">Event arguments, which describe this event.</param>
		public void Notify(NotificationEventArgs Args) {
			EVENT_CATEGORY category = Args.Category;
			// Other categories and other extension-provider messages are ignored; only
			// EP_EXTENSIONS_LOADED triggers loading.
			if ((category != EVENT_CATEGORY.EC_EXTENSIONPROVIDER))
				return;

			EXTENSION_PROVIDER_EVENTS ntype = (EXTENSION_PROVIDER_EVENTS)Args.Message;
			if ((ntype != EXTENSION_PROVIDER_EVENTS.EP_EXTENSIONS_LOADED))
				return;

			LoadDiagramExtensionProviders();
		}


		/// <summary> The ID for a NotificationListener </summary>
		public string Id {
			get {
				// The full type name is the id, so every instance of this class reports the same
				// id.
				return this.GetType().FullName;
			}
		}

		private void LoadDiagramExtensionProviders() {
			// A null enumerator means there is nothing to load and the registry stays as it is.
			IEnumerator Extensionenum = Elrevia.Together.OpenAPI3.ModuleManager.ExtensionManagerAccess.Manager.GetLoadedExtensions("Module.ExtType.Diagram");
			if (Extensionenum == null)
				return;

			IRegistryItemDescriptor[] descriptors = null;
			while (Extensionenum.MoveNext()) {
				IDiagramExtensionProvider ExtensionProvider = Extensionenum.Current as IDiagramExtensionProvider;
				// Extensions that are not diagram extension providers are skipped.
				if (ExtensionProvider == null)
					continue;

				// Each provider contributes all thirteen kinds in this fixed order. A failure in
				// one kind does not stop the later kinds, because registerFacility catches its own
				// exceptions.
				descriptors = ExtensionProvider.Viewmaps;
				registerFacility(new Register(registerViewmap), descriptors);

				descriptors = ExtensionProvider.SatelliteViewmaps;
				registerFacility(new Register(registerSatelliteViewmap), descriptors);

				descriptors = ExtensionProvider.Decorators;
				registerFacility(new Register(registerDecorator), descriptors);

				descriptors = ExtensionProvider.ToolFactories;
				registerFacility(new Register(registerToolFactory), descriptors);

				descriptors = ExtensionProvider.LayoutFactories;
				registerFacility(new Register(registerLayoutFactory), descriptors);

				descriptors = ExtensionProvider.ConfigOptionHandlers;
				registerFacility(new Register(registerConfigOptionHandler), descriptors);

				descriptors = ExtensionProvider.DiagramHandlers;
				registerFacility(new Register(registerDiagramHandler), descriptors);

				descriptors = ExtensionProvider.DiagramViewHandlers;
				registerFacility(new Register(registerDiagramViewHandler), descriptors);

				descriptors = ExtensionProvider.PostDiagramUpdaters;
				registerFacility(new Register(registerPostDiagramUpdater), descriptors);

				descriptors = ExtensionProvider.ConfigOptionSetters;
				registerFacility(new Register(registerConfigOptionSetter), descriptors);

				descriptors = ExtensionProvider.InplaceEditors;
				registerFacility(new Register(registerInplaceEditor), descriptors);

				descriptors = ExtensionProvider.Filters;
				registerFacility(new Register(registerFilter), descriptors);

				descriptors = ExtensionProvider.ToolbarItemFactories;
				registerFacility(new Register(registerToolbarItemFactory), descriptors);
		   }
		}

		/// <summary>
		/// Signature shared by the private register methods, so one loop in registerFacility can
		/// drive any of them.
		/// </summary>
		private delegate void Register(IRegistryItemDescriptor descr);

		private void registerFacility(Register registry, IRegistryItemDescriptor[] descriptors) {
			// The try surrounds the whole loop. An exception from one descriptor skips the rest of
			// that array, and a null array throws on Length; both are traced and then swallowed.
			try {
				for (int i = 0; i < descriptors.Length; ++i)
					registry(descriptors[i]);
			} catch (Exception ex) {
				DebugMonitor.TraceException(this, ex);
			}
		}
	}
}
