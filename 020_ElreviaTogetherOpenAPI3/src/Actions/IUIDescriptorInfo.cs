namespace Elrevia.Together.OpenAPI3.Actions {
	/// <summary>
	/// <p>
	/// UIDescriptorInfo defines UIDescriptors in separated files. UIDescriptorLanguage can be used for
	/// two different purposes: for action definition or for selecting actions by context.
	/// Different types of UIDescriptorInfo should be used for these purposes.
	/// </p>
	/// <p>
	/// When UIDescriptorInfo are used for action definition, it can contain only UIDescriptor
	/// that must be unique in one action and priority.
	/// </p>
	/// <p>
	/// When UIDescriptorInfos are used for selecting actions by context then
	/// each UIDescriptorInfo must includes one unique context condition
	/// (diagram, subject language and subject metaclass) and unique priority.
	/// </p>
	/// </summary>
	public interface IUIDescriptorInfo {
		/// <summary>
		/// Gets a value that specifies the type of a UIDescriptorInfo object. This property may have one
		/// of the following values: DescriptorInfoType.PriorityOnly or DescriptorInfoType.Descriptor.
		/// </summary>
		DescriptorInfoType InfoType {get;}
		
		/// <summary>
		/// Gets the UIDescriptor providing the UI characteristics.
		/// </summary>
		IActionUIDescriptorEx UIDescriptor {get;}
		
		/// <summary>
		/// Gets the priority of an action description.
		/// </summary>
		int Priority {get;}
		
		/// <summary>
		/// Gets the use area for an action.
		/// </summary>
		ActionUseArea UseArea {get;}

		/// <summary>
		/// Gets metaclass for which the UIDescriptor is defined.
		/// </summary>
		string Metaclass {get;}
	}
}
