/*
 * Keeps the refactoring plugins, and the dialog types that edit their parameters, behind one
 * shared instance returned by getInstance. Register with a plugin stores it with an order string.
 * The other Register maps a parameters type's full name to a dialog type inside an assembly.
 * createRefactoringDialog finds a dialog for a parameters object, and getRefactoringList returns
 * the plugins sorted by their order strings.
 */
using System;
using System.Reflection;
using System.Collections;
using com.elrevia.refactoring.api;
using com.elrevia.refactoring.service;
using com.elrevia.refactoring.service.ui;

namespace Elrevia.Together.Refactoring.Platform
{
	/// <summary>
	/// Registers dialogs and plugins.
	/// </summary>
	public class PluginRegistrator : RefactoringManager, RefactoringDialogFactory
	{
		private static PluginRegistrator instance;
		private ArrayList plugins = new ArrayList();
		private IDictionary weights = new Hashtable();
		private IDictionary dialogs = new Hashtable();

		private class DialogInfo
		{
			private String _dialogTypeName;
			private Assembly _assembly;
			public DialogInfo(Assembly Assembly, string DialogTypeName) 
			{
				_assembly = Assembly;
				_dialogTypeName = DialogTypeName;
			}

			public Assembly Assembly
			{
				get
				{
					return _assembly;
				}
			}

			public string DialogTypeName
			{
				get
				{
					return _dialogTypeName;
				}
			}
		}

		private PluginRegistrator()
		{
		}
		public static PluginRegistrator getInstance()
		{
			if ( instance == null )
				instance = new PluginRegistrator();
			return instance;
		}

		public void Register( IRefactoring plugin, string order )
		{
			plugins.Add(plugin);
			// Weights are keyed by the plugin object, so registering the same plugin twice adds a
			// second list entry but keeps only the latest order string.
			weights[plugin] = order;
		}

		public void Register( Type refactoringParametersType, System.Reflection.Assembly assembly, Type dialogType )
		{
			dialogs[refactoringParametersType.FullName] = new DialogInfo(assembly, dialogType.FullName);
		}
		public RefactoringDialog createRefactoringDialog( RefactoringParameters parameters )
		{
			Type type = parameters.GetType();
			// Walks from the runtime type up through its base types, so a dialog registered for a
			// base parameters type also serves subclasses. If creating the instance throws, for
			// example because the object is not a RefactoringDialog, the error is logged and the
			// next base type is tried.
			while ( type != null )
			{
				DialogInfo dlgInfo = (DialogInfo)dialogs[type.FullName];
				if(dlgInfo != null)
				{
					try
					{
						return (RefactoringDialog)dlgInfo.Assembly.CreateInstance(dlgInfo.DialogTypeName);
					}
					catch (Exception e)
					{
						Logger.getLogger().severe(e);
					}
				}
				type = type.BaseType;
			}
			return null;
		}

		/// <summary>
		/// Gets all registered plugins sorted by execution order.
		/// </summary>
		public IRefactoring[] getRegisteredPlugins()
		{
			IRefactoring[] pluginsArray = (IRefactoring[])plugins.ToArray(typeof(IRefactoring));

			string[] weightsArray = new string[pluginsArray.Length];
			for (int i = 0; i < pluginsArray.Length ; i++)
			{
				weightsArray[i] = (string)weights[pluginsArray[i]];
			}
			// Sorts the order strings as text, not as numbers: orders "10" and "9" put the "10"
			// plugin first.
			Array.Sort(weightsArray, pluginsArray);

			return pluginsArray;
		}

		public override IRefactoring[] getRefactoringList()
		{
			return getRegisteredPlugins();
		}
	}
}
