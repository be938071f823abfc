/*
 * Describes a named settings store whose items can be enumerated or fetched by name through Items.
 * New typed items can be created, optionally in a category, items can be deleted by name, and the
 * store can be saved.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Elrevia.Together.OpenAPI3.Config
{
	///<exclude/>
	public interface IDesignerConfig:IEnumerable<IDesignerConfigItem>, IEnumerable
	{
		string FullName {get;}
		IDesignerConfigItemCollection Items {get;}
		void Save ();
		IDesignerConfigItem CreateItem (string Name, Type Type, object Value);
		IDesignerConfigItem CreateItem (string Name, Type Type, object Value, string Category);
		void DeleteItem (string Name);
	}
}
