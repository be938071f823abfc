/*
 * Common shape that PlatformFile and PlatformProject both extend; Kind tells which one an instance
 * is.
 */
using System.IO;


namespace VFS
{
	/// <summary>
	/// Uppercase names are aliases sharing values, so EK_FILE == File holds.
	/// </summary>
	public enum EntityKind {Project, File, PROJECT = Project, EK_PROJECT = Project, FILE = File, EK_FILE = File}

    public interface PlatformEntity
    {
        PlatformProject	  Project      { get; }
		EntityKind        Kind         { get; }
		string            Name         { get; set; }
		PlatformEntity    Parent       { get; }
        string            FullName     { get; }
        string            OldContent   { get; }
    }

}
