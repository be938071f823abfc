namespace Elrevia.Delphi
{
	#region SourcePiece structure
	/// <summary>
	/// Data structure to hold characters.
	/// </summary>
	public struct SourcePiece
	{
		/// <summary>
		/// Bytes are ANSI, so a byte count and a character count agree only for single-byte code
		/// pages.
		/// </summary>
		public byte[] text;   // ANSI text represented in byte.
		/// <summary>
		/// Offset counts Unicode characters from the start of the source, not bytes.
		/// </summary>
		public int    offset; // starting unicode character.
		public int    length; // length of this piece.
	}
	#endregion
}
