/*
 * Subclasses register actions, action infos and action groups through the protected Add methods.
 * Each list is exposed as a new array copy, under the extension type "Module.ExtType.Action" and
 * the group name given at construction.
 */
using System;
using System.Collections;
using System.Reflection;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider;
using Elrevia.Together.OpenAPI3.Resources;
using ResManager = Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

namespace Elrevia.Together.OpenAPI3.ModuleManager.Basics
{
	/// <summary>Action extension provider implementation simplifies adding actions to application.
	/// </summary>
	public class ActionExtensionProvider : ExtensionProvider, IActionExtensionProvider
	{
		#region fields

		private IList m_Actions = new ArrayList();
		private IList m_ActionInfos = new ArrayList();
		private IList m_ActionGroups = new ArrayList();

		#endregion

		public ActionExtensionProvider(string groupName) : base("Module.ExtType.Action", groupName)
		{
		}

		#region IActionExtensionProvider Members

		public IAction[] Actions
		{
			get
			{
				// Each getter copies into a new array, so callers cannot change the stored lists.
				// Items keep the order they were added in, duplicates included.
				IAction[] ret = new IAction[m_Actions.Count];
				m_Actions.CopyTo(ret, 0);
				return ret;
			}
		}

		public IActionInfo[] ActionInfos
		{
			get
			{
				IActionInfo[] ret = new IActionInfo[m_ActionInfos.Count];
				m_ActionInfos.CopyTo(ret, 0);
				return ret;
			}
		}

		public IActionGroup[] ActionGroups
		{
			get
			{
				IActionGroup[] ret = new IActionGroup[m_ActionGroups.Count];
				m_ActionGroups.CopyTo(ret, 0);
				return ret;
			}
		}

		#endregion

		protected void AddAction(IAction action)
		{
			m_Actions.Add(action);
		}

		protected void AddActionInfo(IActionInfo actionInfo)
		{
			m_ActionInfos.Add(actionInfo);
		}

		protected void AddActionGroup(IActionGroup actionGroup)
		{
			m_ActionGroups.Add(actionGroup);
		}

		/// <summary>Gets the resource provider which can be used to load the resource for this module.</summary>
		/// <value>The resource provider.</value>
		protected static IResProvider ResProvider
		{
			// GetCallingAssembly returns the assembly of the code reading this property, so a
			// subclass in another module loads that module's resources rather than this
			// assembly's.
			get { return ResManager.ResManager.AssemblyResourceProvider(Assembly.GetCallingAssembly()); }
		}
	}
}
