namespace Elrevia.Together.DrawingSurface
{
	/// <summary>
	/// Interface for association with class DrawingSurface.ResizeHandle
	/// </summary>
	public interface IResizeHandle: IHandle
	{
		/// <summary>
		/// Tells whether the drag actually changed the size.
		/// </summary>
		bool SizeChanged
		{
			get;
		}

		/// <summary>
		/// Applies the bounds computed during the resize to the owner shape.
		/// </summary>
		void setNewBounds();
	}
}
