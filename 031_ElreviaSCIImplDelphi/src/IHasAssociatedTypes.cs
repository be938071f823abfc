namespace Elrevia.SCI.Impl.Delphi
{
	#region IHasAssociatedTypes interface identify object containing type definition that should be changed according with user's changes
	/// <summary>
	/// Interface that identify object containing type definition that should be changed according with user's changes
	/// </summary>
	internal interface IHasAssociatedTypes
	{
		/// <summary>
		/// This method must be called when user perform a change in the scientist view of its associated type
		/// </summary>
		/// <returns>An object that identify the changed text</returns>
		object BeforeTypeChange();
		/// <summary>
		/// This method is called after the main object's type descrition is changed
		/// </summary>
		/// <param name="link">A link previously obtained with BeforeTypeChange</param>
		/// <param name="newText">The new text action should perform on as changed action</param>
		void AdjustTypeText(object link, string newText);

		/// <summary>
		/// Change the object name and every object such as a method impl name.
		/// and return true if .pas file (implementation) must be saved,
		/// </summary>
		bool SetReferenceName(SciElement element, Common.INode obj, string newName, Common.IUpdaterProvider up);

		/// <summary>
		/// Enumerates all the methods implementation referenced by the passed element
		/// </summary>
		System.Collections.Generic.IEnumerable<SciReference> GetReferenceLinkedTo();
	}
	#endregion
}
