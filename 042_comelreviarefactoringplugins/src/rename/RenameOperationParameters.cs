using System.Collections.Generic;
using Elrevia.SCI;

namespace com.elrevia.refactoring.plugins.rename
{
	/// <summary>
	/// Renaming an operation, with or without the other operations of its class that have
	/// its name (its overloads).
	/// </summary>
	public class RenameOperationParameters : RenameMemberParameters
	{
		private bool renameOverloads;

		public RenameOperationParameters(SciMethod operation) : base(operation)
		{
		}

		public virtual SciMethod Operation
		{
			get
			{
				return (SciMethod)ElementToRename;
			}
		}

		public virtual bool RenameOverloads
		{
			set
			{
				renameOverloads = value;
			}
		}

		public virtual bool shouldRenameOverloads()
		{
			return renameOverloads;
		}

		public virtual bool canRenameOverolads()
		{
			return Overloads.Count > 0;
		}

		/// <summary>
		/// The other methods of the operation's class with its name.
		/// </summary>
		public virtual IList<SciMethod> Overloads
		{
			get
			{
				List<SciMethod> overloads = new List<SciMethod>();
				SciClass cls = Operation.ContainingClass;
				if (cls != null && cls.Methods != null)
				{
					foreach (SciMethod method in cls.Methods)
					{
						if (method != Operation && method.Name == Operation.Name)
							overloads.Add(method);
					}
				}
				return overloads;
			}
		}
	}
}
