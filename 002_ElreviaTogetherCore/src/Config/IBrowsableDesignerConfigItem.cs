/*
 * Declares a designer configuration item with what is needed to browse and edit it: type,
 * converter, category levels, display text, read-only and browsable flags, default value and
 * reset. A separate site interface is told when an item's value changes.
 */
using Elrevia.Together.OpenAPI3.Config;
using System;
using System.ComponentModel;

namespace Elrevia.Together.Core.Config
{
	internal interface IBrowsableDesignerConfigItem : IDesignerConfigItem
	{
		TypeConverter Converter {get; }
		bool NeedToSave {get; set;}

		Type Type {get; }
		string Category { get; }
		string[] Levels { get; }
		string SubCategory { get; }
		string DisplayName { get; }
		string Description { get; }
		bool IsReadOnly {get; }
		bool IsBrowsable {get; }

		Object DefaultValue { get; }
		bool CanResetValue();
		void Reset();

	}
	
	internal interface IBrowsableDesignerConfigItemSite
	{
		void ItemValueChanged(IBrowsableDesignerConfigItem Item);
	}

}
