namespace Elrevia.Together.XMIExchange.Registry
{
	/// <summary>Provides access to the XMIRegistry.</summary>
	/// <includefile file="ItemDescriptor.inc"/>
	public class XMIRegistryAccess
	{
		/// <summary>The single instance of the registry.</summary>
		private static XMIRegistryAccess myInstance;
		/// <summary>The XMIRegistry.</summary>
		private XMIRegistry myRegistry;

		/// <summary>Returns the instance of the registry.</summary>
		/// <returns>A registry. If registry wasn't registred earlier, new instance is created.</returns>
		public static XMIRegistryAccess get_Instance()
		{
			// myInstance is assigned in the constructor, so only the first call creates an
			// instance and later calls return it.
			if (myInstance != null)
			{
				return myInstance;
			}
			return new XMIRegistryAccess();
		}


		/// <summary>Constructor hidden for singleton.</summary>
		private XMIRegistryAccess()
		{
			// The instance is published before its registry is created.
			myInstance = this;
			myRegistry = new XMIRegistry();
		}


		/// <summary> Returns the XMIHandler wich suites to the tag.</summary>
		/// <param name="f_tag">The tag name.</param>
		/// <returns>A handler for the tag.</returns>
		public virtual Elrevia.Together.XMIExchange.handlers.XMLParserHandler getHandler(System.String f_tag)
		{
			return myRegistry.getHandler(f_tag);
		}

		/// <summary> Returns the XMIHandler wich suites to the tag.</summary>
		/// <param name="tag">The tag name.</param>
		/// <param name="nmspc">The namespace of tag.</param>
		/// <returns>A handler for the tag.</returns>
		public virtual Elrevia.Together.XMIExchange.handlers.XMLParserHandler getHandler(System.String nmspc, System.String tag)
		{
			return myRegistry.getHandler(nmspc, tag);
		}

		/// <summary> Returns the XMIHandler wich suites to the tag inside the parent tag.</summary>
		/// <param name="p_tag">The name of the parent tag.</param>
		/// <param name="p_nmspc">The namespace of the parent tag.</param>
		/// <param name="nmspc">The namespace of tag.</param>
		/// <param name="tag">The tag name.</param>
		/// <returns>A handler for the tag.</returns>
		public virtual Elrevia.Together.XMIExchange.handlers.XMLParserHandler getHandler(System.String p_nmspc, System.String p_tag, System.String nmspc, System.String tag)
		{
			return myRegistry.getHandler(p_nmspc, p_tag, nmspc, tag);
		}


		/// <summary>Registers new handlers.</summary>
		/// <param name="descriptors">Array of registry items.</param>
		public virtual void registerHandlers(Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider.IRegistryItemDescriptor[] descriptors)
		{
			// A null array is ignored. Each descriptor is registered on its own, and a rejected
			// one is dropped without notice.
			if (descriptors != null)
			{
				for (int i = 0;i < descriptors.Length;i++)
				{
					Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider.IRegistryItemDescriptor descr = descriptors[i];
					myRegistry.registerHandler(descr);
				}
			}
		}


		/// <summary> Returns IXMIElementCreator wich creates element type of element.getRegClass for 
		/// import pass pass for model which defined for lang.</summary>
		/// <param name="element">The element to create.</param>
		/// <param name="parent">The element parent.</param>
		/// <param name="lang">The language.</param>
		/// <param name="pass">The import pass.</param>
		/// <returns>The desired creator or null.</returns>
		public virtual IXMIElementCreator getCreator(System.String pass, Elrevia.Together.XMIExchange.elements.XMIElement element, Elrevia.Together.XMIExchange.elements.XMIElement parent, System.String lang)
		{
			// element must not be null. A null parent turns into a null parent regClass.
			return getCreator(pass, element.getRegClass(), ((parent == null) ? null : parent.getRegClass()), lang);
		}


		/// <summary> Returns IXMIElementCreator wich creates element with type 
		/// <code>elementRegClass</code> for model which defined for <code>lang</code> in import pass with 
		/// <code>pass</code>.</summary>
		/// <param name="elementRegClass">The type of element to be created.</param>
		/// <param name="parentRegClass">The type of the parent element .</param>
		/// <param name="lang">The language and version of the model structure being imported.</param>
		/// <param name="pass">The import pass.</param>
		/// <returns>The desired creator of null.</returns>
		public virtual IXMIElementCreator getCreator(System.String pass, System.String elementRegClass, System.String parentRegClass, System.String lang)
		{
			// Precondition: an XMIElementInfo must be registered for elementRegClass, or
			// getCategory throws NullReferenceException.
			System.String category = getCategory(elementRegClass);
			return (IXMIElementCreator)myRegistry.getCreator(pass, category, elementRegClass, parentRegClass, lang);
		}

		/// <summary> Returns the IXMIElementCreator wich creates element with <code>elementRegClass</code> 
		/// and parent element with <code>parentRegClass</code> for import pass 
		/// <code>pass</code> for model for <code>lang</code> for category is <code>category</code>.</summary>
		/// <param name="category">The category of creator.</param>
		/// <param name="elementRegClass">The type of the element to be created.</param>
		/// <param name="parentRegClass">The type of the parent element.</param>
		/// <param name="lang">The language and version of the model structure being imported.</param>
		/// <param name="pass">The import pass.</param>
		/// <returns>The desired creator or null.</returns>
		public virtual IXMIElementCreator getCreator(System.String pass, System.String category, System.String elementRegClass, System.String parentRegClass, System.String lang)
		{
			// The caller supplies the category, so no XMIElementInfo lookup happens here.
			return (IXMIElementCreator)myRegistry.getCreator(pass, category, elementRegClass, parentRegClass, lang);
		}


		/// <summary>Registers new creators.</summary>
		/// <param name="descriptors">Array of registry items.</param>
		public virtual void registerCreators(Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider.IRegistryItemDescriptor[] descriptors)
		{
			if (descriptors != null)
			{
				for (int i = 0;i < descriptors.Length;i++)
				{
					Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider.IRegistryItemDescriptor descr = descriptors[i];
					myRegistry.registerCreator(descr);
				}
			}
		}


		/// <summary>Registers new updaters.</summary>
		/// <param name="descriptors">Array of registry items.</param>
		public virtual void registerUpdaters(Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider.IRegistryItemDescriptor[] descriptors)
		{
			if (descriptors != null)
			{
				for (int i = 0;i < descriptors.Length;i++)
				{
					Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider.IRegistryItemDescriptor descr = descriptors[i];
					myRegistry.registerUpdater(descr);
				}
			}
		}


		/// <summary> Returns the IXMIElementUpdater wich updates XMIElement element with parent element 
		/// <code>parent</code> for import pass <code>pass</code> forf model for <code>lang</code>.</summary>
		/// <param name="pass">The import pass.</param>
		/// <param name="element">The element to be updated.</param>
		/// <param name="parent">The parent element.</param>
		/// <param name="lang">The language and version of the structure being imported.</param>
		/// <returns>The desired updater or null.</returns>
		public virtual IXMIElementUpdater getUpdater(System.String pass, Elrevia.Together.XMIExchange.elements.XMIElement element, Elrevia.Together.XMIExchange.elements.XMIElement parent, System.String lang)
		{
			// element must not be null. A null parent turns into a null parent regClass.
			return myRegistry.getUpdater(pass, element.getRegClass(), ((parent == null) ? null : parent.getRegClass()), lang);
		}

		/// <summary> Returns the IXMIElementUpdaters wich updates XMIElement element with parent element 
		/// <code>parent</code> for import pass <code>pass</code> forf model for <code>lang</code>.</summary>
		/// <param name="pass">The import pass.</param>
		/// <param name="element">The element to be updated.</param>
		/// <param name="parent">The parent element.</param>
		/// <param name="lang">The language and version of the structure being imported.</param>
		/// <returns>The desired updaters or null.</returns>
		public virtual IXMIElementUpdater[] getUpdaters(System.String pass, Elrevia.Together.XMIExchange.elements.XMIElement element, Elrevia.Together.XMIExchange.elements.XMIElement parent, System.String lang)
		{
			// The returned array is null when no updater matches.
			return myRegistry.getUpdaters(pass, element.getRegClass(), ((parent == null) ? null : parent.getRegClass()), lang);
		}


		/// <summary> Register new XMIElementInfoExtensionProvider </summary>
		/// <param name="descriptors">Array of the descriptors.</param>
		public virtual void registerXMIElementInfo(Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider.IRegistryItemDescriptor[] descriptors)
		{
			if (descriptors != null)
			{
				for (int i = 0;i < descriptors.Length;i++)
				{
					Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider.IRegistryItemDescriptor descr = descriptors[i];
					myRegistry.registerXMIElementInfo(descr);
				}
			}
		}


		/// <summary>Returns the category of XMIElement with regClass xmiRegClass.</summary>
		/// <param name="xmiRegClass">The regClass of the XMIElement.</param>
		/// <returns>The category.</returns>
		public virtual System.String getCategory(System.String xmiRegClass)
		{
			// getXMIElementInfo returns null for an unregistered regClass, and the call on it then
			// throws NullReferenceException.
			return myRegistry.getXMIElementInfo(xmiRegClass).TheCategory();
		}


		/// <summary> Returns the XMIElement for the model element.</summary>
		/// <param name="writer">The writer of the export.</param>
		/// <param name="element">The model element.</param>
		/// <param name="diagram">The diagram holding the element or null.</param>
		/// <returns>The desired XMIElement.</returns>
		public virtual Elrevia.Together.XMIExchange.elements.XMIElement getXMIElement(Elrevia.Together.XMIExchange.util.XMLWriter writer, Elrevia.Together.OpenAPI3.Model.Elements.Entity element, Elrevia.Together.XMIExchange.elements.XMIDiagram diagram)
		{
			// The lookup key is the element's metaclass, the diagram type (null without a
			// diagram), and the current export version and language.
			System.String elementT = element.getUniqueName().getMetaclass();
			System.String diagramT = (diagram == null) ? null : diagram.getDiagramType();
			System.String version = Elrevia.Together.XMIExchange.util.XMI11Export.getVersion();
			System.String lang = Elrevia.Together.XMIExchange.util.XMI11Export.getLanguage();
			TmpXMIElementProvider provider = myRegistry.getXMIElement(elementT, diagramT, version, lang);
			Elrevia.Together.XMIExchange.util.Diagnostic.print("\tTmpXMIElementProvider for " + elementT + " = " + provider);
			if (provider != null)
			{
				// null is returned when no provider matches this combination.
				return provider.getXMIElement(writer, element, diagram);
			}
			return null;
		}


		/// <summary>Registers the XMIElements.</summary>
		/// <param name="descriptors">Array of the descriptors.</param>
		public virtual void registerXMIElement(Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider.IRegistryItemDescriptor[] descriptors)
		{
			// A null array is ignored. Descriptors are registered in array order.
			if (descriptors != null)
			{
				for (int i = 0;i < descriptors.Length;i++)
				{
					Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider.IRegistryItemDescriptor descr = descriptors[i];
					myRegistry.registerXMIElement(descr);
				}
			}
		}
	}
}
