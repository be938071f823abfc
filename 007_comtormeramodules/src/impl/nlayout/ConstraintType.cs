namespace com.tormera.modules.impl.nlayout
{
	/// <summary>
	/// Vertex constraint flags the engine reads beyond those of VertexConstraints.
	/// </summary>
	public struct ConstraintType
	{
		/// <summary>
		/// Set on a vertex whose box may grow to take in its children.
		/// </summary>
		public const int RESIZE_TO_FIT_CHILDREN = 256;
	}
}
