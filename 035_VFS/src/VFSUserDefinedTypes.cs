using System;

namespace VFS
{
	/// <summary>
	/// Shared string constants; the symbol kind values are passed as the symbolKind argument of
	/// PlatformProject.NotifyRename.
	/// </summary>
	public class Constants
	{
		public const string MSCORELIB        = "mscorlib";                    // .NET core library
		public const string MSVBCORELIB      = "Microsoft.VisualBasic";       // VB core library

		/// <summary>
		/// Changing these values changes what the host receives in rename notifications.
		/// </summary>
		public const string SymKindType   = "SY_TYPE";                        // Symbol kind for types
		public const string SymKindVar    = "SY_VAR";                         // Symbol kind for variables
		public const string SymKindField  = "SY_FIELD";                       // Symbol kind for fields
		public const string SymKindMethod = "SY_METHOD";                      // Symbol kind for methods
	}

    /// <summary>
    /// Carries a message only; there is no inner exception constructor.
    /// </summary>
    public class VFSCanNotException : Exception
    {
        public VFSCanNotException(string message) : base(message) { }
    }
    /// <summary>
    /// Has no message or file name, so callers must know the path themselves.
    /// </summary>
    public class VFSFileAlreadyExistsException : Exception
    {
        public VFSFileAlreadyExistsException() { }
    }
}
