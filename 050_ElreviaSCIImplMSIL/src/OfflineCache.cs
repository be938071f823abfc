/*
 * Saves and restores a cache of library elements together with its namespace table. It also
 * provides big-endian helpers for raw integers, longs and length-prefixed UTF-8 strings. Serialize
 * and DeSerialize use BinaryFormatter on a two-element array, so both rely on the same order:
 * elements first, namespaces second. Every object reachable from the cache must be serializable
 * for the write to succeed.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;
using System.Text;

namespace Elrevia.SCI.Impl.MSIL
{
  class OfflineCache
  {
    internal void Serialize( Stream stream, QualifiedObjectCache elements, Hashtable namespaces )
    {
      object[] objects = new object[] { elements, namespaces };

      IFormatter serializer = new BinaryFormatter();

      serializer.Serialize( stream, objects );
    }

    internal void DeSerialize( Stream stream, out QualifiedObjectCache elements, out Hashtable namespaces )
    {
      IFormatter serializer = new BinaryFormatter();

      object[] objects = (object[])serializer.Deserialize( stream );
      elements = (QualifiedObjectCache)objects[ 0 ];
      namespaces = (Hashtable)objects[ 1 ];
    }

    private int Int_Read( Stream readStream )
    {
      byte[] data = new byte[ 4 ];

      readStream.Read( data, 0, 4 );
      // Bytes are read most significant first, so 01 02 03 04 gives 0x01020304; a first byte of
      // 0x80 or more gives a negative value.
      int r = ( data[ 0 ] << 24 ) | ( data[ 1 ] << 16 ) | ( data[ 2 ] << 8 ) | ( data[ 3 ] );

      return r;
    }

    private void Int_Write( Stream writeStream, int data )
    {
      byte[] writedata = new byte[ 4 ];

      // Stores the lowest byte last, mirroring Int_Read, so 0x01020304 is written as 01 02 03 04.
      writedata[ 3 ] = (byte)data;
      data >>= 8;
      writedata[ 2 ] = (byte)data;
      data >>= 8;
      writedata[ 1 ] = (byte)data;
      data >>= 8;
      writedata[ 0 ] = (byte)data;
      writeStream.Write( writedata, 0, 4 );
    }

    internal long Long_Read( Stream readStream )
    {
      long r = Int_Read( readStream );
      // The high word is moved into bits 32 to 63 before the low word is merged in.
      r <<= 32;
      long l = Int_Read( readStream );
      // The low half is masked because Int_Read sign-extends. A low word of 0xFFFFFFFF reads as -1
      // and would otherwise set all of the high 32 bits.
      r |= ( l & 0xFFFFFFFF );

      return r;
    }

    internal void Long_Write( Stream writeStream, long data )
    {
      // Writes the high word first and then the low word, matching the order Long_Read expects.
      Int_Write( writeStream, (int)( data >> 32 ) );
      Int_Write( writeStream, (int)data );
    }

    internal String String_Read( Stream readStream )
    {
      // Strings are stored as a 4-byte byte count followed by that many UTF-8 bytes. The count is
      // in bytes, not characters, so é is stored with a count of 2.
      int count = Int_Read( readStream );
      byte[] array = new byte[ count ];
      readStream.Read( array, 0, count );
      int charCount = Encoding.UTF8.GetDecoder().GetCharCount( array, 0, count );
      char[] charArray = new char[ charCount ];
      Encoding.UTF8.GetDecoder().GetChars( array, 0, count, charArray, 0 );
      String r = new String( charArray );

      return r;
    }

    internal void String_Write( Stream writeStream, String data )
    {
      char[] charArray = data.ToCharArray();
      // Flush is true so the encoder keeps no pending state between calls. A null string throws on
      // ToCharArray.
      int count = Encoding.UTF8.GetEncoder().GetByteCount( charArray, 0, charArray.Length, true );
      byte[] array = new byte[ count ];
      Encoding.UTF8.GetEncoder().GetBytes( charArray, 0, charArray.Length, array, 0, true );
      Int_Write( writeStream, count );
      writeStream.Write( array, 0, count );
    }
  }
}
