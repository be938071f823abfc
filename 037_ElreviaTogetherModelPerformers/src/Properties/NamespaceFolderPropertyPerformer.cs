/*
 * Serves the "$namespaceFolder" property of namespace elements from the shared folder cache. A
 * missing folder is estimated and then stored through SetValue, so it persists to project
 * configuration. Values written by callers are turned into paths relative to the project root. The
 * cache is cleared when the performer is built and whenever a project is opened.
 */
using System;
using System.Collections;
using System.IO;

using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.OpenAPI3.Notify;
using Elrevia.Together.OpenAPI3.SCI;

namespace Elrevia.Together.ModelPerformers.Properties{
	/// <summary>
	/// Performer class  to handle notification about update of the '$namespaceFolder' property of the 'package' element.
	/// </summary>
	public class NamespaceFolderPropertyPerformer : PropertyPerformer, INotificationListener {

		private static ArrayList ourPropertySet =
			new ArrayList();
		
		static NamespaceFolderPropertyPerformer() {
			ourPropertySet.Add("$namespaceFolder");
		}

		public NamespaceFolderPropertyPerformer() : base("$namespaceFolder") {
			resetFolderCache();
			// Because of this subscription, every later PROJECT_OPENED event in the GENERAL
			// category clears the cache, so folders are reloaded from configuration.
			NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.GENERAL,  this);
		}
		
		public void Notify(NotificationEventArgs args) {
			EVENT_CATEGORY category=args.Category;
			
			switch  (category)
			{
				case EVENT_CATEGORY.GENERAL:
					SUPPORT_EVENTS message = (SUPPORT_EVENTS) args.Message;
					if (message == SUPPORT_EVENTS.PROJECT_OPENED)
					{
						resetFolderCache();
					}
					break;
				default:
					break;
			}
		}

		public string Id {
			get {
				return GetHashCode().ToString();
			}
		}

		protected override string GetValue(Element element, string propName) {
			string uin = element.getUniqueName().getUin();

			NamespaceFolderCache instance = NamespaceFolderCache.Instance;
			string path = instance.getFolder(uin);
			// Library-import namespaces are not estimated, so they yield null when nothing is
			// cached.
			if (path == null && (!element.hasProperty("$libraryImport")))
			{
				//estimate value
				path = NamespaceFolderThrall.estimateFolderForNamespace((Entity) element);
				//set estimated value
				SetValue(element, propName, path, null);
			}
			return path;
		}

		// Check if the property can be set with the proper performer
		protected override bool CanSetValue(Element element, string propName, string propValue, Element template) {			
			MetaInfo metaInfo = ModelAccess.getInstance().getMetaInfo(ModelSearchHelper.GetEntity(element));
			// Only elements whose metaclass family is "mf:Namespace" accept the property.
			if (metaInfo.TheMetaFamily == "mf:Namespace") {				
				return true;
			}
		return false;
		}
		
		protected override Property SetValue(Element element, string propName, string propValue, Element template) {
			string uin = element.getUniqueName().getUin();
			//Convert absolute path to relative
			if (propValue.IndexOf(Path.VolumeSeparatorChar) != -1)
			{
				string project;
				UniqueNameUtil.convertUin2Qualified(uin, out project);
				// A value containing the volume separator is treated as absolute. With root
				// "C:\Proj\", the value "C:\Proj\src\ns" becomes "src\ns". A path outside the root
				// returns null, and nothing is stored.
				string projectRoot = NamespaceFolderCache.Instance.getProjectRoot(project);
				if (propValue.StartsWith(projectRoot))
				{
					//but do not change if outside project dir
					propValue = propValue.Substring(projectRoot.Length);
				}
				else
				{
					return null;
				}
					
			}
			// Stores the value in the cache and also writes it to project configuration.
			NamespaceFolderCache.Instance.setFolder(uin, propValue);
			return new PropertyAdapter(propName,propValue,element);
		}
	
		protected override PropertyEnumeration Properties(Element element, string propName) {
			// The enumeration holds exactly one property. Its value comes from GetValue, so
			// reading it may trigger estimation.
			return EnumerationConverter.CreatePropertyEnumeration(new ArrayList{new PropertyAdapter("$namespaceFolder",GetValue(element,"$namespaceFolder"), element)});
		}

		private void resetFolderCache()
		{
			NamespaceFolderCache.Instance.reset();
		}
	}
}
