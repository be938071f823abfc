/*
 * Holds an extension type and group name that are fixed at construction and exposed read-only. The
 * constructor is protected, so instances come only through subclasses such as action providers.
 */
using System;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.OpenAPI3.ModuleManager.Basics
{
	/// <summary>Base class for an extension provider.
	/// </summary>
	public class ExtensionProvider : IExtensionProvider
	{
		private string myType;
		private string myGroup;

		protected ExtensionProvider(string type, string group)
		{
			myType = type;
			myGroup = group;
		}

		public string Type
		{
			get { return myType; }
		}

		public string GroupName
		{
			get { return myGroup; }
		}
	}
}
