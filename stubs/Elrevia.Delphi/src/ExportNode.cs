namespace Elrevia.Delphi
{
	/// <summary>
	/// Exports clause entry; exportedName is set after construction and may stay null.
	/// </summary>
	[System.Serializable]
	public class ExportNode : Node
	{
		public Node exportedName;
		public Node exportedMethodName;
		public Node exportedFormalArgs;

		public ExportNode(Node exportedMethodName,Node exportedFormalArgs)
			: base (Kind.Export)
		{
			this.exportedMethodName  = exportedMethodName;
			this.exportedFormalArgs = exportedFormalArgs;
		}

		/// <summary>
		/// Visits the method name and arguments before the exported name.
		/// </summary>
		public override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);

			if (exportedMethodName != null)
				visitor(exportedMethodName);

			if (exportedFormalArgs != null)
				visitor(exportedFormalArgs);

			if (exportedName != null)
				visitor(exportedName);

		}

	}
}
