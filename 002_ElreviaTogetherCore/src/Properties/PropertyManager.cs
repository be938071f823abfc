/*
 * Builds, caches and serves inspector properties for model elements. Property providers are
 * gathered when extensions register. When the plugin activates, their editors, categories,
 * factories and property infos are loaded into lookup tables, and factories are indexed by
 * language and metaclass. GetProperties asks the matching factories to create properties for an
 * element, caches the full and visible lists per element id, and hooks its setting events. Model
 * change notifications remove cache entries and refresh the property browser. A modal editor can
 * suppress that refresh while a value is being set.
 */
namespace Elrevia.Together.Core.Properties
{
    using System;
    using System.Collections;
    using System.Reflection;

    using static Elrevia.Together.InternalAPI.License.LicenseManagerAccess;
    using Elrevia.Together.InternalAPI.Util;
    using Elrevia.Together.InternalAPI.Inspector;
    using Elrevia.Together.OpenAPI3.Inspector;
    using PROPERTY_ATTRIBUTES = Elrevia.Together.OpenAPI3.Inspector.PropertyAttributes;

    using Elrevia.Together.OpenAPI3.ModuleManager;
    using Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider;
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.OpenAPI3.Model.Enums;
    using Elrevia.Together.OpenAPI3.Notify;
    using Elrevia.Together.OpenAPI3.Resources;

    using Elrevia.Together.InternalAPI.IDEInterop;
    using Elrevia.Together.InternalAPI.Diagnostics;

    internal class PropertyManager : IPropertyManagerEx, IPropertyManager, INotificationListener, IPropertyCollector
	{
		/// <summary>
		/// Subscriptions and both property-set handlers exist only when modeling is licensed.
		/// Without that license, no notifications arrive and the tables stay empty.
		/// </summary>
		public PropertyManager()
		{

            if (LicenseManager.IsModelingEnabled())
            {
                NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.EXTENSION_PROVIDER_EVENTS, this);
                NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.MODEL_EVENTS, this);
                NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.SUPPORT_EVENTS, this);
                NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.PLUGIN_EVENTS, this);

                myOnPropertySettingHandler = new PropertySetEventHandler(OnPropertySettingEvent);
                myOnPropertySetHandler = new PropertySetEventHandler(OnPropertySetEvent);
            }

		}

		// ------------------------ IPropertyManager stuff -----------------------

        public void Notify(NotificationEventArgs Args)
        {
            // Only REGISTRATION, ACTIVATED, ELEMENTS_MODIFIED, HANDLERS_INSTALLED and
            // HANDLERS_REMOVED are acted on. Other messages in the subscribed categories fall
            // through without effect.
            switch(Args.Category)
            {
                case EVENT_CATEGORY.EXTENSION_PROVIDER_EVENTS:
                    IEnumerator i;

                    EXTENSION_PROVIDER_EVENTS moduleEvent
                        = (EXTENSION_PROVIDER_EVENTS)Args.Message;
                    switch(moduleEvent)
                    {
                        case EXTENSION_PROVIDER_EVENTS.REGISTRATION:
                            // Every loaded extension of this type is cast with "as" and stored in
                            // myPropertyProviders, for the Load* methods to read when the plugin
                            // activates.
                            i = ExtensionManagerAccess.Manager
                                .GetLoadedExtensions("Module.ExtType.Property");
                            while(i.MoveNext())
                            {
                                IPropertyExtensionProvider provider
                                    = i.Current as IPropertyExtensionProvider;
                                myPropertyProviders.Add(provider);
                            }
                            break;	  // End of REGISTRATION
                    }	  // End of switch(moduleEvent)
                    break;	  // End of EXTENSION_PROVIDER_EVENTS

                case EVENT_CATEGORY.PLUGIN_EVENTS:
                    PLUGIN_EVENTS pluginEvent
                        = (PLUGIN_EVENTS)Args.Message;
                    switch(pluginEvent)
                    {
                        case PLUGIN_EVENTS.ACTIVATED:
                            // Factories must be loaded before property infos, because
                            // AddPropertyInfo looks up each info's factory by Id in myFactories
                            // and ignores infos it cannot match.
                            LoadEditors();
                            LoadCategories();
                            LoadPropertyFactories();
                            LoadPropertyInfos();
                            // After loading, the provider list is emptied. A later ACTIVATED loads
                            // nothing new unless another REGISTRATION refills it.
                            myPropertyProviders.Clear();
							
							break;							  // End of ACTIVATED
                    }										  // End of switch(pluginEvent)

                    break;	  // End of PLUGIN_EVENTS

                case EVENT_CATEGORY.MODEL_EVENTS:
                    MODEL_EVENTS modelEvent
                        = (MODEL_EVENTS)Args.Message;
                    switch(modelEvent)
                    {
                        case MODEL_EVENTS.ELEMENTS_MODIFIED:
                            // Stale cache entries are removed first, so that a browser refresh
                            // rebuilds properties from the current model.
                            ProcessDelta();
                            if(!myLockRefreshFlag)
                            {
                                IdeService.Instance.RefreshPropertyBrowser();
                            }
                            break;
                    }		  // End of switch(modelEvent)

                    break;	  // End of MODEL_EVENTS

                case EVENT_CATEGORY.SUPPORT_EVENTS:
                    SUPPORT_EVENTS supportEvent
                        = (SUPPORT_EVENTS)Args.Message;
                    switch(supportEvent)
                    {
                        case SUPPORT_EVENTS.HANDLERS_INSTALLED:
                            // A change in installed handlers drops every cached property list.
                            ClearCache();
                            break;

                        case SUPPORT_EVENTS.HANDLERS_REMOVED:
                            ClearCache();
                            break;
                    }		  // End of switch(supportEvent)
                    break;	  // End of SUPPORT_EVENTS
            }		  // End of switch(Args.Category)
        }

        
        /// <summary>
        /// The manager identifies itself by its full type name.
        /// </summary>
        public string Id
		{
			get
			{
				return this.GetType().FullName;
			}
		}

		// --- IPropertyManager members -------------------------------------------------

        private IProperty[] GetProperties(int nId)
        {
            // The visible list is served from cache only when it is non-empty. An element with no
            // visible properties is rebuilt on every call.
            IProperty[] visibleProps = myId2VisibleProperties[nId] as IProperty[];
            if(visibleProps == null || visibleProps.Length == 0)
            {
                IProperty[] properties = myId2Properties[nId] as IProperty[];
                // The full property list is likewise treated as missing when it is null or empty.
                if(properties == null || properties.Length == 0)
                {
                    ArrayList propertyList = new ArrayList();
                    Element element 
                        = ModelAccess.getInstance().findElement(nId);
                    if(element != null && !element.isDeleted())
                    {
                        // A Reference is inspected through the entity it refers to. Any other
                        // element is used as an Entity directly.
                        Entity entity 
                            = (element is Reference 
                                ? (element as Reference).getEntity()
                                : element as Entity);

                        String registrationClass
                            = entity.getPropertyValue("$registrationClass");
                        String language
                            = entity.getPropertyValue("$language");

                        // The factories returned are those registered for this language plus those
                        // registered without a language (see HashContainer.GetFactories).
                        IEnumerator en 
                            = myMeta2Descriptors.GetFactories(
                                language, registrationClass);
                        while(en.MoveNext())
                        {
                            // A factory that implements IMultiPropertyFactory may contribute many
                            // properties. Any other factory is treated as an IPropertyFactory that
                            // yields one property. Null results are skipped in both cases.
                            IMultiPropertyFactory multiFactory
                                = en.Current as IMultiPropertyFactory;
                            if(multiFactory != null)
                            {
                                foreach(
                                    IProperty prop 
                                    in multiFactory.CreateProperties(element))
                                {
                                    if(prop != null)
                                    {
                                        // Hooking both events lets this manager lock and unlock
                                        // browser refresh around edits made through these
                                        // properties.
                                        prop.OnPropertySetting += myOnPropertySettingHandler;
                                        prop.OnPropertySet += myOnPropertySetHandler;
                                        propertyList.Add(prop);
                                    }
                                }
                            }
                            else
                            {
                                IPropertyFactory factory
                                    = en.Current as IPropertyFactory;
                                IProperty prop
                                    = factory.CreateProperty(element);
                                if(prop != null)
                                {
                                    prop.OnPropertySetting += myOnPropertySettingHandler;
                                    prop.OnPropertySet += myOnPropertySetHandler;
                                    propertyList.Add(prop);
                                }
                            }
                        }
                    }
                    properties = new IProperty[propertyList.Count];
                    propertyList.CopyTo(properties);
                    // The full list is cached even when it is empty. For a missing or deleted
                    // element it is always empty.
                    myId2Properties[nId] = properties;
                }

                ArrayList visibleProperties = new ArrayList();
                for(int i = 0; i < properties.Length; i++)
                {
                    // Example: of three created properties, one has the INVISIBLE flag, so the
                    // visible list cached under nId holds the other two.
                    if((properties[i].Attributes 
                            & PROPERTY_ATTRIBUTES.INVISIBLE) != PROPERTY_ATTRIBUTES.INVISIBLE)
                    {
                        visibleProperties.Add(properties[i]);
                    }
                }

                visibleProps = new IProperty[visibleProperties.Count];
                visibleProperties.CopyTo(visibleProps);
                myId2VisibleProperties[nId] = visibleProps;
            }
            
            return visibleProps;
        }

        /// <summary>
        /// Gets an object of type IInspectableObject for an element whith a given id
        /// </summary>
        /// <param name="nId"></param>
        /// <returns></returns>
        public IInspectableObject GetInspectableObject(int nId)
        {
            // Returns null only when no element has this id. A deleted element that can still be
            // found gets an object with no properties.
            IInspectableObject inspObj = null;
            Element element = ModelAccess.getInstance().findElement(nId);
            if( element != null )
            {
                inspObj = new InspectableObject(element, GetProperties(nId));
            }
            return inspObj;
        }

        public IPropertyCategory GetCategory(string categoryId)
        {
            return myCategories[categoryId] as IPropertyCategory;
        }

        public IPropertyEditor GetEditor(string id)
        {
            return myEditors[id] as IPropertyEditor;
        }

        /// <summary>
        /// This is the inverse of myLockRefreshFlag. Setting it to false stops ELEMENTS_MODIFIED
        /// from refreshing the property browser.
        /// </summary>
        public bool IsRefreshEnabled
        {
            get { return !myLockRefreshFlag; }
            set { myLockRefreshFlag = !value; }
        }

        /// <summary>
        /// Categories are keyed by Id. A later category with the same Id replaces the earlier one,
        /// and null is ignored. AddEditor and AddPropertyFactory follow the same rule.
        /// </summary>
        protected void AddCategory(IPropertyCategory category)
        {
            if(category != null)
                myCategories[category.Id] = category;
        }

        protected void AddEditor(IPropertyEditor editor)
        {
            if(editor != null)
            {
                myEditors[editor.Id] = editor;
            }
        }

        protected void AddPropertyFactory(IPropertyFactory factory)
        {
            if(factory!=null)
                myFactories[factory.Id] = factory;
        }

        /// <summary>
        /// Binds a property info to the already-registered factory with the same Id, under each
        /// non-null metaclass it names. A null Language registers the factory for all languages.
        /// </summary>
        protected void AddPropertyInfo(IPropertyInfo propInfo)
        {
            if(propInfo != null)
            {
                IPropertyFactory factory
                    = myFactories[propInfo.Id] as IPropertyFactory;
                if(factory != null)
                {
                    String[] metaclasses = propInfo.GetMetaclasses();
                    if(metaclasses != null)
                    {
                        for(int i = 0; i < metaclasses.Length; i++)
                        {
                            String mc = metaclasses[i];
                            if(mc != null)
                            {
                                myMeta2Descriptors.Add(
                                    propInfo.Language, mc, factory);
                            }
                        }
                    }
                }
            }
        }

		#region Property activator code

        /// <summary>
        /// Indexes factories in two ways: by language and then metaclass, and by metaclass alone
        /// for language-independent registrations.
        /// </summary>
        class HashContainer
        {
            private Hashtable myLang2Meta 
                = new Hashtable();
            private Hashtable myMeta 
                = new Hashtable();
            
            public void Add(String lang, String metaclass, IPropertyFactory factory)
            {
                // A null metaclass is never stored, so lookups need a metaclass.
                if(metaclass == null)
                {
                    return;
                }
                
                // A null language places the factory in the metaclass-only table, which applies to
                // every language.
                if(lang == null)
                {
                    Hashset factories
                        = myMeta[metaclass] as Hashset;
                    if(factories == null)
                    {
                        factories = new Hashset();
                        myMeta[metaclass] = factories;
                    }
                    factories.Add(factory);
                    return;
                }

                Hashtable lang2Meta
                    = myLang2Meta[lang] as Hashtable;
                if(lang2Meta == null)
                {
                    lang2Meta = new Hashtable();
                    myLang2Meta[lang] = lang2Meta;
                }
                Hashset metaclassProviders
                    = lang2Meta[metaclass] as Hashset;
                if(metaclassProviders == null)
                {
                    metaclassProviders = new Hashset();
                    lang2Meta[metaclass] = metaclassProviders;
                }
                metaclassProviders.Add(factory);
            }

            /// <summary>
            /// Example: for language "L" and metaclass "M", the result holds the factories under
            /// L/M followed by those under M alone. A null metaclass gives an empty enumerator.
            /// </summary>
            public IEnumerator GetFactories(String language, String metaclass)
            {
                Hashset result = new Hashset();
                if(metaclass != null)
                {
                    if(language != null)
                    {
                        Hashtable lang2Meta
                            = myLang2Meta[language] as Hashtable;
                        if(lang2Meta != null)
                        {
                            Hashset factories
                                = lang2Meta[metaclass] as Hashset;
                            if(factories != null)
                            {
                                result.AddRange(factories);
                            }
                        }
                    }

                    Hashset metaclassProviders = myMeta[metaclass] as Hashset;
                    if(metaclassProviders != null)
                    {
                        result.AddRange(metaclassProviders);
                    }
                }
                return result.GetEnumerator();
            }
        }

        /// <summary>
        /// Maps language and metaclass to the factories that create properties for such elements.
        /// </summary>
        private HashContainer myMeta2Descriptors 
            = new HashContainer();

        /// <summary>
        /// Maps element id to its cached visible properties, the list GetProperties returns.
        /// </summary>
        private Hashtable myId2VisibleProperties
            = new Hashtable();

        /// <summary>
        /// Maps element id to all properties created for it, including invisible ones.
        /// </summary>
        private Hashtable myId2Properties
            = new Hashtable();

        private Hashtable myCategories
            = new Hashtable();

        private Hashtable myEditors
            = new Hashtable();

        /// <summary>
        /// Maps factory Id to factory. AddPropertyInfo resolves infos against this table.
        /// </summary>
        private Hashtable myFactories
            = new Hashtable();

        /// <summary>
        /// Holds providers between extension registration and plugin activation.
        /// </summary>
        private Hashset myPropertyProviders
            = new Hashset();

		#endregion Property Activator code

        /// <summary>
        /// Each Load* method walks every stored provider, skips null arrays, and passes each entry
        /// to the matching Add* method.
        /// </summary>
        private void LoadEditors()
        {
            foreach(IPropertyExtensionProvider provider 
                in myPropertyProviders)
            {
                IPropertyEditor[] editors = provider.PropertyEditors;
                if(editors != null)
                {
                    for (int i = 0; i < editors.Length; i++)
                    {
                        AddEditor(editors[i]);
                    }
                }
            }
        }

        private void LoadCategories()
        {
            foreach(IPropertyExtensionProvider provider 
                in myPropertyProviders)
            {
                IPropertyCategory[] categories = provider.PropertyCategories;
                if(categories != null)
                {
                    for (int i = 0; i < categories.Length; i++)
                    {
                        AddCategory(categories[i]);
                    }
                }
            }
        }

        private void LoadPropertyFactories()
        {
            foreach(IPropertyExtensionProvider provider 
                in myPropertyProviders)
            {
                IPropertyFactory[] factories
                    = provider.PropertyFactories;
                if(factories != null)
                {
                    for (int i = 0; i < factories.Length; i++)
                    {
                        AddPropertyFactory(factories[i]);
                    }
                }
            }
        }

        private void LoadPropertyInfos()
        {
            foreach(IPropertyExtensionProvider provider 
                in myPropertyProviders)
            {
                IPropertyInfo[] propertyInfos
                    = provider.PropertyInfos;
                if(propertyInfos != null)
                {
                    foreach(IPropertyInfo info in propertyInfos)
                    {
                        AddPropertyInfo(info);
                    }
                }
            }
        }

        #region Model changes

        /// <summary>
        /// Executes when "ELEMENTS_MODIFIED" notification event occurs
        /// in the model. According to delta, this method actualizes 
        /// internal cache.
        /// </summary>
        private void ProcessDelta()
        {
            try
            {
                ModelDelta delta = ModelAccess.getInstance().getModelDelta();
                // A total update discards every cached entry. Otherwise only the ids named in the
                // delta are removed.
                if(delta.isTotalUpdateRequired())
                {
                    ClearCache();
                }
                else
                {
                    ProcessDelta(delta);
                }
            }
            catch(Exception ex)
            {
                // Any failure while reading the delta is traced and swallowed, so Notify still
                // refreshes the browser afterwards.
                DebugMonitor.TraceException(this, ex);
            }
        }

        private void ClearCache(IIdEnumerator ids, bool bDeleted)
        {
            while(ids.MoveNext())
            {
                int nId = ids.CurrentId;
                ClearCache(nId, bDeleted);
            }
        }

        private void ProcessDelta(ModelDelta delta)
        {
            // Changed elements, deleted elements and elements whose reference collections changed
            // are all dropped from both caches, so their next lookup rebuilds properties.
            ClearCache(delta.getChangedElements(), false);
            ClearCache(delta.getDeletedElements(), true);
            ClearCache(delta.getModifiedReferenceCollections(), false);
        }

        private void ClearCache(int nId)
        {
            ClearCache(nId, false);
        }

        /// <summary>
        /// Removes the id from both the visible and the full property caches.
        /// </summary>
        private void ClearCache(int nId, bool bDeleted)
        {
            myId2VisibleProperties.Remove(nId);
            myId2Properties.Remove(nId);
        }

        private void ClearCache()
        {
            myId2VisibleProperties.Clear();
            myId2Properties.Clear();
        }
        #endregion

        #region Property setting handling

        private PropertySetEventHandler myOnPropertySettingHandler; 
        private PropertySetEventHandler myOnPropertySetHandler; 

        /// <summary>
        /// True while a modal editor is setting a value. While it is set, model changes do not
        /// refresh the property browser.
        /// </summary>
        private bool myLockRefreshFlag = false;

        /// <summary>
        /// Runs before a property value is set. Refresh is locked only if the property's editor has
        /// a modal editor open.
        /// </summary>
        private void OnPropertySettingEvent(IProperty property)
        {
            if( property.Editor != null && property.Editor.IsModalEditorActive )
            {
                myLockRefreshFlag = true;
            }
        }

        /// <summary>
        /// Any completed set unlocks refresh, whether or not it was locked.
        /// </summary>
        private void OnPropertySetEvent(IProperty property)
        {
            myLockRefreshFlag = false;
        }

        #endregion 

        /// <summary>
        /// Builds the visible properties the same way GetProperties does. It reads the caches but
        /// never writes them, and it does not hook the setting events on properties it creates.
        /// </summary>
        public IProperty[] GetPropertiesInfo(int nId)
        {
            IProperty[] visibleProps = myId2VisibleProperties[nId] as IProperty[];
            if(visibleProps == null || visibleProps.Length == 0)
            {
                IProperty[] properties = myId2Properties[nId] as IProperty[];
                if(properties == null || properties.Length == 0)
                {
                    ArrayList propertyList = new ArrayList();
                    Element element 
                        = ModelAccess.getInstance().findElement(nId);
                    if(element != null && !element.isDeleted())
                    {
                        Entity entity 
                            = (element is Reference 
                                ? (element as Reference).getEntity()
                                : element as Entity);

                        String registrationClass
                            = entity.getPropertyValue("$registrationClass");
                        String language
                            = entity.getPropertyValue("$language");

                        IEnumerator en 
                            = myMeta2Descriptors.GetFactories(
                                language, registrationClass);
                        while(en.MoveNext())
                        {
                            IMultiPropertyFactory multiFactory
                                = en.Current as IMultiPropertyFactory;
                            if(multiFactory != null)
                            {
                                foreach(
                                    IProperty prop 
                                    in multiFactory.CreateProperties(element))
                                {
                                    if(prop != null)
                                    {
                                        propertyList.Add(prop);
                                    }
                                }
                            }
                            else
                            {
                                IPropertyFactory factory
                                    = en.Current as IPropertyFactory;
                                IProperty prop
                                    = factory.CreateProperty(element);
                                if(prop != null)
                                {
                                    propertyList.Add(prop);
                                }
                            }
                        }
                    }
                    // The newly built list is kept only locally, so the next call builds it again.
                    properties = new IProperty[propertyList.Count];
                    propertyList.CopyTo(properties);
                }

                ArrayList visibleProperties = new ArrayList();
                for(int i = 0; i < properties.Length; i++)
                {
                    if((properties[i].Attributes 
                            & PROPERTY_ATTRIBUTES.INVISIBLE) != PROPERTY_ATTRIBUTES.INVISIBLE)
                    {
                        visibleProperties.Add(properties[i]);
                    }
                }

                visibleProps = new IProperty[visibleProperties.Count];
                visibleProperties.CopyTo(visibleProps);
            }
            
            return visibleProps;
        }
	}
}
