using System;

namespace Elrevia.Together.OpenAPI3.Inspector
{
	/// <summary>How the inspector shows and edits a property.</summary>
	[Flags]
	public enum PropertyAttributes
	{
		Editable = 0,
		DEFAULT = Editable,
		Null = Editable,
		String = Editable,
		ValueList = 0x1,
		ExtendedEditor = 0x2,
		ExclusiveValues = 0x4,
		Revertable = 0x8,
		Hidden = 0x10,
		Invisible = Hidden,
		INVISIBLE = Hidden,
		Private = Hidden,
		ReadOnly = 0x20,
		READONLY = ReadOnly,
		READ_ONLY = ReadOnly,
		readOnly = ReadOnly,
		Multiline = 0x40,
		HideHint = 0x80,
		EnabledExpression = 0x100,
	}
}
