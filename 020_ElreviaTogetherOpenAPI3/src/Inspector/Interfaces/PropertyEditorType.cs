namespace Elrevia.Together.OpenAPI3.Inspector
{
	/// <summary>The kind of editor a property is edited with.</summary>
	public enum PropertyEditorType
	{
		Editable,
		EDITOR_SIMPLE = Editable,
		Combo,
		Modal,
		External = Modal,
		EXTERNAL = Modal,
		PET_EXTERNAL = Modal,
		PROPERTY_EDITOR_EXTERNAL = Modal,
		EXTERNAL_MODAL_DIALOG = Modal,
		EDITOR_DIALOG = Modal,
		EditorWithButton = Modal,
	}
}
