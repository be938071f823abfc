using System;
using System.Text;


namespace Elrevia.Delphi
{
  [System.Serializable]
  public class ParseError : Exception
  {
    public ParseError( string Message ) : base( Message )
    {
    }
  }

  // This is like currentLexState but for the parser: source pointer
  // and line number and what not.


  public struct Location
  {
    public Location( string filename, int col, int line )
    {
      this.Filename = filename;
      this.Column = col;
      this.Line = line;
    }
    public string Filename;
    public int Column;
    public int Line;
  }

  /* GetNext calls StringPieces.KillMultibyteChars, making all bytes of the
   * input stream with values >= 128 to be treated as regular characters
   * (no special handling: e.g. utf-8 byte sequences don't stand for one character).
  */
  [System.Serializable]
  public class StringPieces : ISourceProvider
  {
    private string text;
    private string filename;
    private string original_text;

    public StringPieces( string filename, string text )
    {
      this.text = text;
      this.original_text = text;
      this.filename = filename;
    }

    public static void KillMultibyteChars(SourcePiece p) {
      KillMultibyteChars( ref p );
    }

    private static void KillMultibyteChars(ref SourcePiece p) {
      // This method codifies an input stream that comes from file, so that
      // bytes with value >= 128 are treated as regular characters.
      // An input that contains multibyte characters is considered as
      // plain 8-bit: code >= 128 means ordinary char (pascal letter)
      byte[] str = p.text;
      int len = p.length;
      int j = 0;
      // The buffer must hold at least length + 1 bytes, because a zero terminator is written here
      // and again after compaction.
      str[ len ] = 0;
      for ( int i = 0; i < len; i++ ) {
        byte chr = str[ i ];
        if ( chr >= 128 ) {
          // Reading i + 1 and i + 2 depends on the terminator and on the buffer being
          // over-allocated, so a lead byte near the end reads zeros or spare bytes rather than
          // past the array.
          if ( chr == 227 && str[ i + 1 ] == 128 && str[ i + 2 ] == 128 ) {
            // this is an "ideographic space", we'll handle it as
            // "regular whitespace" anyway
            chr = 210;
          } else {
            // Check for UTF-8 sequence...
            if ( ( chr & 224 ) == 192 ) { // 110xxxxx -- 2-byte UTF-8 sequence
              // Skipping the continuation bytes collapses a whole sequence to one output byte, so
              // the output is never longer than the input and j never passes i.
              i++;
            } else if ( ( chr & 240 ) == 224 ) { // 1110xxxx -- 3-byte UTF-8 sequence
              i += 2;
            } else if ( ( chr & 248 ) == 240 ) { // 11110xxx -- 4-byte UTF-8 sequence
              i += 3;
            } else if ( ( chr & 252 ) == 248 ) { // 111110xx -- 5-byte UTF-8 sequence (Is it legal UTF-8?)
              i += 4;
            } else if ( ( chr & 254 ) == 252 ) { // 1111110x -- 6-byte UTF-8 sequence (Is it legal UTF-8?)
              i += 5;
            }

            // Check for non-UTF8 characters...
            chr = ( chr >= 194 && chr <= 253 ) ? (byte)209 : (byte)129;
          }
        }
        str[ j++ ] = chr;
      }
      str[ j ] = 0;
      p.length = j;
    }

    #region ISourceProvider

    SourcePiece ISourceProvider.GetNext()
    {
      SourcePiece piece = new SourcePiece();
      piece.offset = 0;
      if ( text != null ) {
        // we need more bytes for UTF-8 encoding
        piece.text = new byte[ text.Length * 3 + 1 ];
        piece.length = Encoding.UTF8.GetBytes( text, 0, text.Length, piece.text, 0 );
        KillMultibyteChars( ref piece );
        // this will serve as "no more code" indicator
        text = null;
      } else { // all code was fetched...
        // An empty piece of length 1 over a zeroed two-byte array tells the parser that there is
        // no more input.
        piece.text = new byte[ 2 ];
        piece.length = 1;
      }
      return piece;
    }

    /// <summary>
    /// -1 is returned because this text comes from a string and has no file key.
    /// </summary>
    int ISourceProvider.FilenameKey
    {
      get { return -1; }
    }

    string ISourceProvider.Filename
    {
      get { return filename; }
    }

    string ISourceProvider.Text
    {
      get
      {
        return this.original_text;
      }
    }
    #endregion
  }
}
