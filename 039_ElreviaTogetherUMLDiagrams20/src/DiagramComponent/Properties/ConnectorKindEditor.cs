namespace Elrevia.Together.UMLDiagrams20.DiagramComponent.Properties
{
	using Elrevia.Together.OpenAPI3.Inspector.Basics;
	using Elrevia.Together.OpenAPI3.Resources;

	/// <summary>
	/// This class provides customized editor with combo look.
	/// It provides a list of connector kinds for the user to choose from.
	/// </summary>
	internal class ConnectorKindEditor : ComboBoxEditor
	{
        /// <summary>Constructor of the editor.</summary>
        public ConnectorKindEditor()
            : base("$property.connector20.kind_editor", true)
		{
		}

		/// <see cref="ComboBoxEditor.GetData()"/>
		protected override string[,] GetData()
		{
			// Each row holds a stored value and its display resource key; the stored values must
			// match the "@kind" strings checked in ConnectorRegPropertyPerformer.
			string[,] data = new string[2,2];
			data[0,0] = "assembly";
			data[0,1] = "connector_kind_assembly";
			data[1,0] = "delegation";
			data[1,1] = "connector_kind_delegation";
			return data;
		}

		/// <see cref="ComboBoxEditor.GetResourceProvider()"/>
		protected override IResProvider GetResourceProvider()
		{
			return ResourcesAccess.ResManager.CallerResourceProvider();
		}

	}
}
