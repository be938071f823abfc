namespace Elrevia.Together.XMIExchange.Registry
{
	/// <summary>This class provides access to the registered components and implements XMI component management
	/// functionality. It also serves as a storage for all types of components.</summary>
	/// <includefile file="ItemDescriptor.inc"/>
	internal class XMIRegistry
	{
		/// <summary>Registry for handlers.</summary>
		private Elrevia.Together.InternalAPI.Registrator.ComposedSingleOrderedRegistrator myHandlersRegister;
		/// <summary>Registry for creators.</summary>
		private Elrevia.Together.InternalAPI.Registrator.ComposedSingleOrderedRegistrator myCreatorsRegister;
		/// <summary>Registry for updaters.</summary>
		private Elrevia.Together.InternalAPI.Registrator.ComposedSingleOrderedRegistrator myUpdatersRegister;
		/// <summary>Registry for XMIElements.</summary>
		private Elrevia.Together.InternalAPI.Registrator.ComposedSingleOrderedRegistrator myXMIElementRegister;
		/// <summary>Registry for XMIElementInfo.</summary>
		private System.Collections.Hashtable myInfoRegister = new System.Collections.Hashtable();
		private RegistryCash creatorsCash;
		private RegistryCash updaterCash;
		private RegistryCash updatersCash;
		private RegistryCash handlersCash;
		/// <summary>Creates the XMIRegistry class.</summary>
		public XMIRegistry()
		{
			// The returned comparator is not stored or used below.
			Elrevia.Together.InternalAPI.Registrator.ValueComparatorAccess.getStringComparator();
			// Language slots get their own ICategoryComparator instance, separate from the one
			// used for category slots.
			ICategoryComparator catComparator = new ICategoryComparator();
			ICategoryComparator langComparator = new ICategoryComparator();
			// In each registrator the comparator count equals the length of the second key array
			// passed to registerItem and getRegistryItem. Handlers: one comparator for the parent
			// tag; the tag name is the first array.
			myHandlersRegister = new Elrevia.Together.InternalAPI.Registrator.ComposedSingleOrderedRegistrator
				(new Elrevia.Together.InternalAPI.Registrator.IValueComparator[]{catComparator});
			// Creators: the first array is pass and category; the three comparators cover element
			// type, parent type and language.
			myCreatorsRegister = new Elrevia.Together.InternalAPI.Registrator.ComposedSingleOrderedRegistrator
				(new Elrevia.Together.InternalAPI.Registrator.IValueComparator[]{catComparator, catComparator, langComparator});
			// Updaters: the first array is pass and element type; the two comparators cover parent
			// type and language.
			myUpdatersRegister = new Elrevia.Together.InternalAPI.Registrator.ComposedSingleOrderedRegistrator
				(new Elrevia.Together.InternalAPI.Registrator.IValueComparator[]{catComparator, catComparator});
			// XMI elements: the first array is the element type; the three comparators cover
			// diagram, XMI version and language.
			myXMIElementRegister = new Elrevia.Together.InternalAPI.Registrator.ComposedSingleOrderedRegistrator
				(new Elrevia.Together.InternalAPI.Registrator.IValueComparator[]{catComparator, catComparator, catComparator});
			// Each cache has one comparator slot per lookup key, with null in the first slot. The
			// descriptor added on a miss holds the same keys in the same order, followed by the
			// result.
			updatersCash = new RegistryCash(new Elrevia.Together.InternalAPI.Registrator.IValueComparator[]{
																											  null, catComparator, catComparator, catComparator}, 3);
			updaterCash = new RegistryCash(new Elrevia.Together.InternalAPI.Registrator.IValueComparator[]{
																											  null, catComparator, catComparator, catComparator}, 3);
			creatorsCash = new RegistryCash(new Elrevia.Together.InternalAPI.Registrator.IValueComparator[]{null,
																												catComparator, catComparator, catComparator, langComparator}, 3);
			handlersCash = new RegistryCash(new Elrevia.Together.InternalAPI.Registrator.IValueComparator[]{
																											   null, catComparator}, 3);


			// Scratch key arrays, sized to the key count of their cache: 5 for creators, 2 for
			// handlers, 4 for updaters. Every lookup reuses and overwrites them. Cache entries are
			// built from fresh arrays instead.
			creatorsTmp = new object[5];//array to call cash
			handlersTmp = new object[2];
			updatersTmp = new object[4];
			updaterTmp = new object[4];
		}

		private object[] creatorsTmp;
		private object[] updatersTmp;
		private object[] handlersTmp;
		private object[] updaterTmp;

		/// <summary>Registers the IXMIElementUpdater component in the XMIRegistry.</summary>
		/// <param name="descr">The descriptor of the updater.</param>
		/// <returns>Whether the updater has been registered successfully.</returns>
		public virtual bool registerUpdater(Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider.IRegistryItemDescriptor descr)
		{

			// Descriptor slots 0 and 1 are pass and element type. Slots 2 and 3 are parent type
			// and language, the same order getUpdater searches with.
			return myUpdatersRegister.registerItem(new object[]{descr.getDescriptor(0), 
																   descr.getDescriptor(1)}, new object[]{descr.getDescriptor(2), 
																											descr.getDescriptor(3)}, descr.RegistryItem);
		}

		/// <summary> Returns IXMIElementUpdater wich updates element with type 
		/// <code>elementType</code> of parent with type 
		/// <code>parentType</code> in the import pass 
		/// <code>pass</code> for model which defined for <code>lang</code>.</summary>
		/// <param name="pass">The import pass.</param>
		/// <param name="elementType">The type of the element to be updated.</param>
		/// <param name="parentType">The type of the parent element.</param>
		/// <param name="lang">The language and version of the model structure being imported.</param>
		/// <returns>The desired updater.</returns>
		public virtual IXMIElementUpdater getUpdater(object pass, object elementType, object parentType, object lang)
		{
			// This key order must match the comparator order of updaterCash: pass, element type,
			// parent type, language.
			updaterTmp[0] = pass;
			updaterTmp[1] = elementType;
			updaterTmp[2] = parentType;
			updaterTmp[3] = lang;
			// A cache hit skips the registry search. Only non-null results are cached, so a lookup
			// that finds nothing is searched again on every call.
			IXMIElementUpdater result = (IXMIElementUpdater)updaterCash.get(updaterTmp);
			if (result != null)
			{
				return result;
			}
			result = (IXMIElementUpdater)myUpdatersRegister.getRegistryItem(new object[]{pass, 
																							elementType}, new object[]{parentType, lang});
			if (result != null)
				updaterCash.add(new Elrevia.Together.OpenAPI3.ModuleManager.Basics.RegistryItemDescriptor(new object[]{pass, 
																														  elementType, parentType, lang,
																														  result}));
			return result;
		}

		/// <summary>Returns  IXMIElementUpdaters wich updates element with type
		/// <code>elementType</code> of parent with type 
		/// <code>parentType</code> in the import pass 
		/// <code>pass</code> for model which defined for 
		/// <code>lang</code>.</summary>
		/// <param name="pass">The import pass.</param>
		/// <param name="elementType">The type of the element to be updated.</param>
		/// <param name="parentType">The type of the parent element.</param>
		/// <param name="lang">The language and version of the model structure being imported.</param>
		/// <returns>The desired updaters.</returns>
		public virtual IXMIElementUpdater[] getUpdaters(object pass, object elementType, object parentType, object lang)
		{
			IXMIElementUpdater[] result = null;
			updatersTmp[0] = pass;
			updatersTmp[1] = elementType;
			updatersTmp[2] = parentType;
			updatersTmp[3] = lang;
			// The result is null both on a cache miss and when the cached search found nothing.
			result = (IXMIElementUpdater[])updatersCash.get(updatersTmp);
			if (result != null)
			{
				return result;
			}
			System.Collections.ICollection updaters = myUpdatersRegister.getRegistryItems(new object[]{pass, 
																									   elementType}, new object[]{parentType, lang}, true);
			// The result stays null when no updater matches; otherwise it holds the items in the
			// order the registrator returned them.
			if (updaters != null && updaters.Count > 0)
			{
				result = new IXMIElementUpdater[updaters.Count];
				updaters.CopyTo(result, 0);
			}
			// An empty search is cached too, stored as a null array.
			if (updaters != null)
				updatersCash.add(new Elrevia.Together.OpenAPI3.ModuleManager.Basics.RegistryItemDescriptor(new object[]{pass, 
																													   elementType, parentType, lang,
																													   result}));
			return result;
		}

		/// <summary> Returns IXMIElementCreator wich creates element with type 
		/// <code>elementType</code> of parent with type
		/// <code>parentType</code> which defines category is 
		/// <code>category</code> for the import pass 
		/// <code>pass</code> for model which defined for 
		/// <code>lang</code></summary>
		/// <param name="category">The category of creator.</param>
		/// <param name="elementType">The type of the element to be created.</param>
		/// <param name="parentType">The type of the parent element.</param>
		/// <param name="lang">The language and version of the model structure being imported.</param>
		/// <param name="pass">The import pass.</param>
		/// <returns>The desired creator.</returns>
		public virtual object getCreator(object pass, object category, object elementType, object parentType, object lang)
		{
			// Key order must match creatorsCash: pass, category, element type, parent type,
			// language.
			creatorsTmp[0] = pass;
			creatorsTmp[1] = category;
			creatorsTmp[2] = elementType;
			creatorsTmp[3] = parentType;
			creatorsTmp[4] = lang;
			object result = creatorsCash.get(creatorsTmp);
			if (result != null)
			{
				return result;
			}
			result = myCreatorsRegister.getRegistryItem(new object[]{pass, category}, new object[]{elementType, parentType, lang});
			if (result != null)
				creatorsCash.add(new Elrevia.Together.OpenAPI3.ModuleManager.Basics.RegistryItemDescriptor(new object[]{pass, category,
																														   elementType, parentType, lang, result}));
			return result;
		}


		/// <summary>Registers the registry item.</summary>
		/// <param name="descr">The descriptor of the item.</param>
		/// <returns>Whether the item has been registered successfully.</returns>
		public virtual bool registerCreator(Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider.IRegistryItemDescriptor descr)
		{

			// Descriptor slots 0 and 1 are pass and category. Slots 2 to 4 are element type,
			// parent type and language.
			return myCreatorsRegister.registerItem(new object[]{descr.getDescriptor(0), 
																   descr.getDescriptor(1)}, new object[]{descr.getDescriptor(2), 
																											descr.getDescriptor(3),
																											descr.getDescriptor(4)}, descr.RegistryItem);
		}


		/// <summary> Returns the XMIHandler wich suites to the tag.</summary>
		/// <param name="f_tag">The tag name.</param>
		/// <returns>The desired handler.</returns>
		public virtual Elrevia.Together.XMIExchange.handlers.XMLParserHandler getHandler(System.String f_tag)
		{
			// No parent and no namespace, so the lookup key is the bare tag name.
			return getHandler(null, null, null, f_tag);
		}

		/// <summary> Returns the XMIHandler wich suites to the tag.</summary>
		/// <param name="tag">The tag name.</param>
		/// <param name="nmspc">The namespace of tag.</param>
		/// <returns>The desired handler.</returns>
		public virtual Elrevia.Together.XMIExchange.handlers.XMLParserHandler getHandler(System.String nmspc, System.String tag)
		{
			return getHandler(null, null, nmspc, tag);
		}

		/// <summary> Returns the XMIHandler wich suites to the tag inside the parent tag.</summary>
		/// <param name="p_tag">The tag name of the parent tag.</param>
		/// <param name="p_nmspc">The namespace of parent tag.</param>
		/// <param name="nmspc">The namespace of tag.</param>
		/// <param name="tag">The tag name.</param>
		/// <returns>The desired handler.</returns>
		public virtual Elrevia.Together.XMIExchange.handlers.XMLParserHandler getHandler(System.String p_nmspc, System.String p_tag, System.String nmspc, System.String tag)
		{
			// A null or empty tag gives a null name. A null parent tag gives a null parent key.
			System.String p_fullName = getFullTagName(p_nmspc, p_tag);
			System.String fullName = getFullTagName(nmspc, tag);
			TmpHandlerProvider result = null;
			handlersTmp[0] = fullName;
			handlersTmp[1] = p_fullName;
			// The cache holds the provider, not the handler, so every hit calls GetHandler again.
			result = (TmpHandlerProvider)handlersCash.get(handlersTmp);
			if (result != null)
			{
				return result.GetHandler();
			}
			// With no tag name there is no registry search, and null is returned.
			if (fullName != null)
			{
				result = (TmpHandlerProvider)myHandlersRegister.getRegistryItem(new System.String[]{fullName}, new System.String[]{p_fullName});
			}
			Elrevia.Together.XMIExchange.handlers.XMLParserHandler resHandler = (result != null) ? (result.GetHandler()) : null;
			if (result != null)
				handlersCash.add(new Elrevia.Together.OpenAPI3.ModuleManager.Basics.RegistryItemDescriptor(new object[]{fullName, 
																														   p_fullName, result}));
			return resHandler;
		}


		/// <summary>Registers the XMIHandler in the XMIRegistry.</summary>
		/// <param name="descr">The descriptor of the handler.</param>
		/// <returns>Whether the handler has been registered successfully.</returns>
		public virtual bool registerHandler(Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider.IRegistryItemDescriptor descr)
		{
			// Descriptor slot order is namespace, tag, parent namespace, parent tag. This differs
			// from the parameter order of the private overload.
			System.String p_nmspc = (System.String)descr.getDescriptor(2);
			System.String p_tag = (System.String)descr.getDescriptor(3);
			System.String nmspc = (System.String)descr.getDescriptor(0);
			System.String tag = (System.String)descr.getDescriptor(1);
			System.Object handler = descr.RegistryItem;
			return registerHandler(p_nmspc, p_tag, nmspc, tag, handler);
		}

		/// <summary> Registers the XMIHandler wich suites to the tag inside the parent tag in the XMIRegistry.</summary>
		/// <param name="p_tag">The name of the parent tag.</param>
		/// <param name="p_nmspc">The namespace of the parent tag.</param>
		/// <param name="nmspc">The namespace of tag.</param>
		/// <param name="tag">The name of tag.</param>
		/// <param name="handler">The handler to be registered.</param>
		/// <returns>Whether the handler has been registered successfully.</returns>
		private bool registerHandler(System.String p_nmspc, System.String p_tag, System.String nmspc, System.String tag, System.Object handler)
		{
			System.String p_fullName = getFullTagName(p_nmspc, p_tag);
			System.String fullName = getFullTagName(nmspc, tag);
			// Nothing is registered without a tag name and a handler. The parent may be absent.
			if (fullName != null && handler != null)
			{
				// The registrator's result is not checked; true is returned once the item has been
				// passed on.
				myHandlersRegister.registerItem(new System.String[]{fullName}, new System.String[]{p_fullName}, handler);
				return true;
			}
			return false;
		}

		/// <summary>Registers the XMIElementInfo in the XMIRegistry.</summary>
		/// <param name="descr">The descriptor of the info.</param>
		/// <returns>Whether the info has been registered successfully.</returns>
		public virtual bool registerXMIElementInfo(Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider.IRegistryItemDescriptor descr)
		{
			System.String regClass = (System.String)descr.getDescriptor(0);
			Elrevia.Together.XMIExchange.elements.XMIElementInfo info = (Elrevia.Together.XMIExchange.elements.XMIElementInfo)descr.RegistryItem;
			// The first info registered for a regClass wins. Later duplicates return false and do
			// not replace it. A null regClass makes Hashtable throw ArgumentNullException.
			if (!myInfoRegister.ContainsKey(regClass))
			{
				myInfoRegister.Add(regClass, info);
				return true;
			}
			return false;
		}

		/// <summary>Returns the XMIElementInfo for regClass.</summary>
		/// <param name="regClass">The regClass of element.</param>
		/// <returns>The desired info.</returns>
		public virtual Elrevia.Together.XMIExchange.elements.XMIElementInfo getXMIElementInfo(System.String regClass)
		{
			// Hashtable returns null for an unregistered regClass.
			return (Elrevia.Together.XMIExchange.elements.XMIElementInfo)myInfoRegister[regClass];
		}

		/// <summary>Registers the XMIElement in the XMIRegistry.</summary>
		/// <param name="descr">The descriptor of the element.</param>
		public virtual void registerXMIElement(Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider.IRegistryItemDescriptor descr)
		{
			System.Object element = descr.getDescriptor(0);
			System.Object diagram = descr.getDescriptor(1);
			System.Object xmiversion = descr.getDescriptor(2);
			System.Object lang = descr.getDescriptor(3);
			myXMIElementRegister.registerItem
				(new System.Object[]{element}, new System.Object[]{diagram, xmiversion, lang}, descr.RegistryItem);
		}

		/// <summary>Returns the XMIElement according to its type.</summary>
		/// <param name="element">The type of the element.</param>
		/// <param name="parent">The type of the parent element.</param>
		/// <param name="xmiversion">The version of the XMI.</param>
		/// <param name="lang">The language.</param>
		/// <returns>The desired XMIElement.</returns>
		public virtual TmpXMIElementProvider getXMIElement(System.Object element, System.Object parent, System.Object xmiversion, System.Object lang)
		{
			return (TmpXMIElementProvider)myXMIElementRegister.getRegistryItem(new System.Object[]{element}, new System.Object[]{parent, xmiversion, lang});
		}

		/// <summary>Constructs and combines namespace and tag into one string.</summary>
		/// <param name="nmspc">The namespace.</param>
		/// <param name="tag">The tag.</param>
		/// <returns>The combined string.</returns>
		protected internal virtual System.String getFullTagName(System.String nmspc, System.String tag)
		{
			// Examples: ("UML", "Class") gives "UML:Class"; (null, "Class") gives "Class". An
			// empty or null tag gives null, even with a namespace.
			System.String fullName = null;
			if (tag != null && tag.Length > 0)
			{
				if (nmspc != null && nmspc.Length > 0)
				{
					fullName = nmspc + ":";
				}
				fullName = (fullName == null) ? tag : fullName + tag;
			}
			return fullName;
		}
	}
}
