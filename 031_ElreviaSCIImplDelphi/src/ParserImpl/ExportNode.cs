namespace Elrevia.SCI.Impl.Delphi.ParserImpl
{
	/// <summary>
	/// Exports clause entry; exportedName is set after construction and may stay null.
	/// </summary>
	internal class ExportNode : Node
	{
		internal Node exportedName;
		internal Node exportedMethodName;
		internal Node exportedFormalArgs;

		internal ExportNode(Node exportedMethodName,Node exportedFormalArgs)
			: base (Kind.Export)
		{
			this.exportedMethodName  = exportedMethodName;
			this.exportedFormalArgs = exportedFormalArgs;
		}

		/// <summary>
		/// Visits the method name and arguments before the exported name.
		/// </summary>
		internal override void VisitChildren(Visitor visitor)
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
