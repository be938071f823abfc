/*
 * Saves and loads a cache of BinaryFormatter-serialized source files. The stream holds a 4-byte
 * file count, then one record per file: an 8-byte timestamp, a length-prefixed UTF-8 full name, an
 * 8-byte payload length and the payload. When loading, a payload is deserialized only if its name
 * maps to a platform file whose timestamp still matches; otherwise it is skipped by seeking past
 * it. All integers are stored big-endian, and any exception silently ends the current operation.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using VFS;
using Elrevia.SCI.Impl.Common.Source;
using System.Runtime.Serialization.Formatters.Binary;

namespace Elrevia.SCI.Impl.Common.Source
{
  internal class OfflineCache
  {
    /// <summary>
    /// A null stream writes nothing. If an exception occurs, writing stops and the stream keeps
    /// whatever was already written.
    /// </summary>
    internal void Serealize( Stream stream, ICollection files )
    {
      if ( stream == null )
        return;

      try
      {
        IFormatter formatter = new BinaryFormatter();
        // One buffer is reused for every file. Rewinding it and reading Position after Serialize
        // gives that file's payload length, and bytes left over from an earlier, longer file lie
        // beyond that length and are never copied.
        MemoryStream mem = new MemoryStream();
        // write files number
        int filesCount = files.Count;
        Int_Write( stream, filesCount );

        // write files
        foreach ( SourceFile file in files )
        {
          // The timestamp is stored so that loading can detect whether the file has changed since
          // it was cached.
          long filetimestamp = file.platformFile.TimeStamp;
          string fullname = file.platformFile.FullName;
          mem.Seek( 0, SeekOrigin.Begin );
          formatter.Serialize( mem, file );
          long end = mem.Position;
          byte[] buf = mem.GetBuffer();
          Long_Write( stream, filetimestamp );
          String_Write( stream, fullname );
          Long_Write( stream, end );
          stream.Write( buf, 0, ( int ) end );
        }
      }
      catch ( Exception )
      {
      }
    }

    /// <summary>
    /// Returns a map from full name to deserialized object, holding everything read before any
    /// exception. Hashtable.Add throws on a repeated name, which also ends the loop.
    /// </summary>
    internal Hashtable Deserialize( Stream stream, Hashtable fullNameToPF)
    {
      Hashtable res = new Hashtable();
      if ( stream == null )
        return res;

      IFormatter formatter = new BinaryFormatter();
      try
      {
        int filesCount = Int_Read( stream );
        for ( int i = 0; i < filesCount; i++ )
        {
          // read files
          long filetimestamp = Long_Read( stream );
          string filename = String_Read( stream );
          long length = Long_Read( stream );

          // Hashtable's indexer yields null for an unknown name, so records for unknown files are
          // skipped.
          PlatformFile pfile = ( PlatformFile ) fullNameToPF[filename];
          if ( pfile != null && pfile.TimeStamp == filetimestamp )
          {
            // Reading continues from wherever the formatter leaves the stream, so the stored
            // length is not used on this path.
            object obj = formatter.Deserialize( stream );
            res.Add( filename, obj );
          }
          else
          {
            // Skipping requires a seekable stream.
            stream.Seek( length, SeekOrigin.Current );
          }
        }
      }
      catch ( Exception )
      {
      }
      return res;
    }

    /// <summary>
    /// Big-endian: the bytes 00 00 01 02 give (1 &lt;&lt; 8) | 2 = 258.
    /// </summary>
    private int Int_Read( Stream readStream )
    {
      byte[] tmpBytes = new byte[4];
      readStream.Read( tmpBytes, 0, 4 );
      int iResult;
      iResult = tmpBytes[0];
      iResult <<= 8;
      iResult |= tmpBytes[1];
      iResult <<= 8;
      iResult |= tmpBytes[2];
      iResult <<= 8;
      iResult |= tmpBytes[3];
      return iResult;
    }

    /// <summary>
    /// The inverse of Int_Read, writing the most significant byte first, so 258 becomes 00 00 01
    /// 02.
    /// </summary>
    private void Int_Write( Stream writeStream, int data )
    {
      byte[] tmpBytes = new byte[4];
      tmpBytes[3] = ( byte ) data;
      data >>= 8;
      tmpBytes[2] = ( byte ) data;
      data >>= 8;
      tmpBytes[1] = ( byte ) data;
      data >>= 8;
      tmpBytes[0] = ( byte ) data;
      writeStream.Write( tmpBytes, 0, 4 );
    }

    /// <summary>
    /// The low half is masked because a negative int sign-extends when widened. Without the mask,
    /// low bytes FF FF FF FF would overwrite the high half; with it, high 1 and those low bytes
    /// give 0x1FFFFFFFF.
    /// </summary>
    private long Long_Read( Stream readStream )
    {
      long lresult;
      lresult = Int_Read( readStream );
      lresult <<= 32;
      long lowPart = Int_Read( readStream );
      lresult |= lowPart & 0xFFFFFFFF;
      return lresult;
    }

    /// <summary>
    /// Writes the high 32 bits first, then the low 32, matching Long_Read.
    /// </summary>
    private void Long_Write( Stream writeStream, long data )
    {
      Int_Write( writeStream, ( int ) ( data >> 32 ) );
      Int_Write( writeStream, ( int ) ( data ) );
    }

    /// <summary>
    /// Reads a 4-byte byte count, then that many UTF-8 bytes, and decodes them into characters.
    /// </summary>
    private string String_Read( Stream readStream )
    {
      int len = Int_Read( readStream );
      byte[] bytes = new byte[len];
      readStream.Read( bytes, 0, len );
      int charCount = System.Text.Encoding.UTF8.GetDecoder().GetCharCount( bytes, 0, len );
      var chars = new char[charCount];
      System.Text.Encoding.UTF8.GetDecoder().GetChars( bytes, 0, len, chars, 0 );
      return new string( chars );
    }

    /// <summary>
    /// The prefix is the UTF-8 byte count rather than the character count, so "é" writes a prefix
    /// of 2 followed by two bytes.
    /// </summary>
    private void String_Write( Stream writeStream, string data )
    {
      char[] chars = data.ToCharArray();
      int byteCount = System.Text.Encoding.UTF8.GetEncoder().GetByteCount( chars, 0, chars.Length, true );
      byte[] bytes = new byte[byteCount];
      System.Text.Encoding.UTF8.GetEncoder().GetBytes( chars, 0, chars.Length, bytes, 0, true );
      Int_Write( writeStream, byteCount );
      writeStream.Write( bytes, 0, byteCount );
    }

  }
}
