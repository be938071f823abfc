/*
 * Hands out per-assembly resource providers for the current IDE culture and keeps three registries
 * that map model descriptions to localized strings and images. Resource extensions are read only
 * when an EXTENSION_PROVIDER CHANGED notification arrives. Each extension's assembly then gets a
 * provider, and its string and image descriptors are registered into the matching registrator.
 * GetStringResource picks a registry by section name, while the image methods build a description
 * of an element and query the image registry. Dispose ends the notification subscription.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider;
using System;
using System.Reflection;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Notify;
using Elrevia.Together.OpenAPI3.ModuleManager;
using System.Drawing;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.CoreResources;
using Elrevia.Together.InternalAPI.Registrator;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Elrevia.Together.InternalAPI.IDEInterop;
using System.Globalization;

namespace Elrevia.Together.Core.Resources
{
	public class ResourceManager : INotificationListener, IDisposable, Elrevia.Together.OpenAPI3.Resources.IResManager
	{
		#region Data members

		private AssembliesCache m_AssembliesCache;
		private Assembly m_coreAssembly;

		/// <summary>Не меняется. Приоритет у получения строки локализации (ресурса) по сущности (по ее метаклассу).</summary>
		protected OrderedPriorityRegistrator myMetaStringResourceRegistrator;
		/// <summary>Не меняется. Приоритет у получения строки локализации (ресурса) по сущности и имени ее свойства</summary>
		protected ComposedSingleOrderedRegistrator myPropStringResourceRegistrator;
		/// <summary>
		/// Image registry, keyed first by image type and then by the element description.
		/// </summary>
		protected ComposedSingleOrderedRegistrator myImageResourceRegistrator;

		#endregion

		#region ctor/dispose

		public ResourceManager()
		{
			m_coreAssembly = typeof ( AssemblyDetector ).Assembly;
			m_AssembliesCache = new AssembliesCache();
			
			// The subscription is made before any extension is loaded, and the registries stay
			// empty until a CHANGED notification reaches Notify.
			NotificationDispatcher.Instance.SubscribeToCategory ( EVENT_CATEGORY.EXTENSION_PROVIDER, this );

			IValueComparator stringValueComparator = ValueComparatorAccess.getStringComparator();
			IValueComparator metaFieldValueComparator = ValueComparatorAccess.getMetaFieldComparator();
			IValueComparator elementPropertyComparator = ValueComparatorAccess.getElementPropertyComparator();

			// The meta registrator compares with one comparator, the property registrator with two
			// and the image registrator with four, in the order listed here.
			myMetaStringResourceRegistrator = new OrderedPriorityRegistrator ( new IValueComparator[]{ metaFieldValueComparator } );
			myPropStringResourceRegistrator = new ComposedSingleOrderedRegistrator ( new IValueComparator[] {
											   metaFieldValueComparator, stringValueComparator } );
			myImageResourceRegistrator = new ComposedSingleOrderedRegistrator ( new IValueComparator[]
															 {
																metaFieldValueComparator,
																stringValueComparator,
																elementPropertyComparator,
																stringValueComparator
															 } );
		}

		public void Notify ( Elrevia.Together.OpenAPI3.Notify.NotificationEventArgs Args )
		{
			if ( Args.Category != EVENT_CATEGORY.EXTENSION_PROVIDER )
			{
				return;
			}
			// Any message other than CHANGED is ignored. A CHANGED message reloads every loaded
			// resource extension and registers its descriptors again.
			if ( ( EXTENSION_PROVIDER_EVENTS ) Args.Message != EXTENSION_PROVIDER_EVENTS.CHANGED )
			{
				return;
			}
			loadResourceExtensionProviders();
		}

		public string Id => GetType().FullName;

		public void Dispose()
		{
			NotificationDispatcher.Instance.UnsubscribeToCategory ( EVENT_CATEGORY.EXTENSION_PROVIDER, this );
		}

		#endregion

		#region Public Members

		public IResProvider CoreResourceProvider()
		{
			return GetAssemblyResourceProvider ( m_coreAssembly );
		}

		public IResProvider AssemblyResourceProvider ( Assembly objAssembly )
		{
			return GetAssemblyResourceProvider ( objAssembly );
		}

		public IResProvider CallerResourceProvider()
		{
			// GetCallingAssembly is evaluated inside this method, so it yields the assembly of the
			// code that called CallerResourceProvider.
			return GetAssemblyResourceProvider ( Assembly.GetCallingAssembly() );
		}

		public IResourceData GetImageResourceData ( String imgType, Element element )
		{
			object[] adescrs = getImageResourceDescription ( element );
			// The registry item is cast back to ResourceData; null passes through when no image is
			// registered for the type and description.
			return ( ResourceData ) getImageResourceData ( imgType, adescrs );
		}

		public Bitmap GetImageResource ( string imgType, Elrevia.Together.OpenAPI3.Model.Elements.Element element )
		{
			object[] adescrs = getImageResourceDescription ( element );
			return GetImageResource ( imgType, adescrs );
		}

		public Bitmap GetImageResource ( string imgType, params Object[] data )
		{
			Bitmap result = null;
			// data is the element description, in the shape built by getImageResourceDescription;
			// the result is null when nothing matches.
			var rd = ( ResourceData ) getImageResourceData ( imgType, data );
			if ( rd != null )
			{
				result = rd.BitmapResource;
			}
			return result;
		}

		private object[] getImageResourceDescription ( Element element )
		{
			// A Reference is resolved to the entity it points to; any other element is taken as an
			// Entity.
			Entity entity = element is Reference ? ( ( Reference ) element ).getEntity() : element as Entity;
			Element projectElement = ModelSearchHelper.FindParentByMetaclass ( entity, "Project", true );
			// profile stays null when the entity has no enclosing element of metaclass "Project".
			string profile = null;
			if ( projectElement != null )
			{
				profile = projectElement.getPropertyValue ( "$profile" );
			}
			// The description has four items in this order: the metaclass registration class, the
			// "$language" property, the entity itself and the project profile.
			object[] adescrs = { entity.getMetaInfo().TheRegistrationClass, entity.getPropertyValue ( "$language" ), entity,
							   profile };
			return adescrs;
		}

		/// <summary>Метод обеспечивает совместимость с вызывающими. </summary>
		/// <param name="resType">Определяет разделы в реестре локализаций и разрешает с помощью которых Ресурс ищется.
		/// Ресурсы, как и объекты для которых они предназначены, являются элементами модели.
		/// Поддерживаемые разделы: "MetaclassName", "PropertyName", которые являются константами в InternalAPI Registrator.</param>
		/// <param name="data">Определяет Структуру и Содержимое раздела в реестре локализаций с которых ресурс ищется.
		/// Тип набора элементов этого параметра поддерживается методами найдёнными по значению 'sType' параметра.</param>
		public string GetStringResource ( string resType, params object[] data )
		{
			// An unknown resType yields null, just as a description with no registered string
			// does.
			ResourceData resourceData = null;
			switch ( resType )
			{
				case "MetaclassName":
					resourceData = getMetaStringResource ( data );
					break;
				case "PropertyName":
					resourceData = getPropStringResource ( data );
					break;
			}
			return resourceData != null ? resourceData.StringResource : null;
		}

		#endregion

		#region private  string resource provider manager

		private void loadResourceExtensionProviders()
		{
			// A null enumerator ends the load with nothing registered.
			var extensionEnumerator = Elrevia.Together.OpenAPI3.ModuleManager.ExtensionManagerAccess.Manager.GetLoadedExtensions ( "Module.ExtType.Resource" );
			if ( extensionEnumerator == null )
			{
				return;
			}
			while ( extensionEnumerator.MoveNext() )
			{
				// Extensions that are not IResourceExtensionProvider are skipped.
				var resourceExtProv = extensionEnumerator.Current as IResourceExtensionProvider;
				if ( resourceExtProv != null )
				{
					// The string and image entries of one extension share the provider of its
					// assembly, so their keys resolve against that assembly's resources.
					IResProvider resprovider = GetAssemblyResourceProvider ( resourceExtProv.Assembly );
					IRegistryItemDescriptor[] rds = resourceExtProv.StringResources;
					if ( rds != null )
					{
						for ( int j = 0; j < rds.Length; j++ )
						{
							this.RegisterStringResource ( resprovider, rds[j] );
						}
					}
					rds = resourceExtProv.ImageResources;
					if ( rds != null )
					{
						for ( int j = 0; j < rds.Length; j++ )
						{
							this.RegisterImageResource ( resprovider, rds[j] );
						}
					}
				}
			}
		}

		private bool RegisterStringResource ( IResProvider resProvider, IRegistryItemDescriptor descr )
		{
			bool result = false;
			// Descriptor 0 names the section; a null, non-string or unknown section registers
			// nothing and returns false.
			string section = descr.getDescriptor ( 0 ) as string;
			if ( section == null )
			{
				return result;
			}
			switch ( section )
			{
				case "MetaclassName":
					result = RegisterMetaStringResource ( resProvider, descr );
					break;
				case "PropertyName":
					result = RegisterPropStringResource ( resProvider, descr );
					break;
			}
			return result;
		}

		#region Обработка секции раздела реестра локализации "MetaclassName"

		private bool RegisterMetaStringResource ( IResProvider resProvider, IRegistryItemDescriptor descr )
		{
			if ( descr == null )
			{
				return false;
			}
			// RegistryItem is the resource key, and the ResourceData pairs it with the provider
			// that reads it.
			var rd = new ResourceData ( resProvider, ( string ) descr.RegistryItem );
			// The descriptors from index 1 on form the registration key.
			return myMetaStringResourceRegistrator.registerItem ( ( Object[] ) descr.getDescriptors ( 1 ), rd );
		}

		private ResourceData getMetaStringResource ( params Object[] descr )
		{
			var resource = myMetaStringResourceRegistrator.getRegistryItem ( descr, true );
			var resourceData = resource as ResourceData;
			return resourceData;
		}

		#endregion

		#region Обработка секции раздела реестра локализаций "PropertyName"

		private bool RegisterPropStringResource ( IResProvider resProvider, IRegistryItemDescriptor descr )
		{
			// Descriptor 1 is required because it forms the first key group on its own.
			if ( descr == null || descr.getDescriptor ( 1 ) == null )
			{
				return false;
			}
			var rd = new ResourceData ( resProvider, ( string ) descr.RegistryItem );
			// Descriptor 1 alone forms the first key group and getDescriptors(2) forms the second,
			// matching how getPropStringResource splits data into its first item and the rest.
			return myPropStringResourceRegistrator.registerItem ( new[] { descr.getDescriptor ( 1 ) },
															( Object[] ) descr.getDescriptors ( 2 ), rd );
		}

		private ResourceData getPropStringResource ( params Object[] descr )
		{
			// data must hold at least one item. Item 0 is the first key group and the rest is
			// copied into tail, so {M, "name"} becomes {M} and {"name"}.
			Object[] tail = new Object[descr.Length - 1];
			for ( int i = 1; i < descr.Length; i++ )
			{
				tail[i - 1] = descr[i];
			}
			var resourceData = myPropStringResourceRegistrator.getRegistryItem ( new Object[] { descr[0] }, tail )
												as ResourceData;
			return resourceData;
		}

		#endregion


		private bool RegisterImageResource ( IResProvider resProvider, IRegistryItemDescriptor descr )
		{
			// Descriptor 0 is the image type and becomes the first key group; the remaining
			// descriptors describe the element.
			if ( descr == null || descr.getDescriptor ( 0 ) == null )
			{
				return false;
			}
			var rd = new ResourceData ( resProvider, ( string ) descr.RegistryItem );
			return myImageResourceRegistrator.registerItem ( new[] { descr.getDescriptor ( 0 ) },
													   ( Object[] ) descr.getDescriptors ( 1 ), rd );
		}

		private Object getImageResourceData ( String type, params Object[] descr )
		{
			var resourceData = myImageResourceRegistrator.getRegistryItem ( new Object[] { type }, descr )
												as ResourceData;
			if ( resourceData != null )
			{
				return resourceData;
			}
			return null;
		}

		#endregion

		#region resource provider properties

		internal CultureInfo CurrentCulture
		{
			get
			{
				// The culture is read from the IDE service on every access rather than stored
				// here.
				var ideService = ( IIdeService ) ServiceProvider.Instance.GetService ( typeof ( IIdeService ) );
				return ideService.CurrentCulture;
			}

			set
			{
				var ideService = ( IIdeService ) ServiceProvider.Instance.GetService ( typeof ( IIdeService ) );
				ideService.CurrentCulture = value;
				// A ResProviderImpl fixes its culture at construction. Clearing the cache lets
				// later GetAssemblyResourceProvider calls obtain providers for the new culture.
				m_AssembliesCache.ClearCache();
			}
		}

		#endregion

		#region IResourceManager implementation

		/// <summary>
		/// Метод вернёт поставщика ресурсов для сборки
		/// </summary>
		/// <param name="objAssembly">Сборка для которой будет поставлен провайдер.</param>
		/// <returns> Вернёт провайдер ресурсов, или null если сборка не поставляет ресурсов</returns>
		internal IResProvider GetAssemblyResourceProvider ( Assembly objAssembly )
		{
			IResProvider provider = null;
			if ( objAssembly != null )
			{
				// CurrentCulture is read on each call and passed to the cache together with the
				// assembly.
				provider = m_AssembliesCache.GetResourceProvider ( objAssembly, CurrentCulture );
			}
			return provider;
		}

		#endregion
	}
}
