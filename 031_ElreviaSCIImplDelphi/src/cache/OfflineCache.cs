/*
 * Stores parsed Delphi compilation units in a stream and reads them back. The layout is a
 * big-endian 4-byte count, then for each file an 8-byte timestamp, a UTF-8 path with a 4-byte byte
 * length, an 8-byte payload size and the BinaryFormatter-serialized node. Deserialize returns a
 * table keyed by file name, emptied when any file on disk is newer than its stored timestamp.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using VFS;

namespace Elrevia.SCI.Impl.Delphi.cache
{
    internal class OfflineCache
    {
        Stream stream;
        public OfflineCache(Stream stream)
        {
            this.stream = stream;
        }


        /// <summary>
        /// Prefers the platform file's own positive timestamp, otherwise the disk file's UTC write
        /// time as a FILETIME value. It returns -2 if that lookup throws; any later disk time
        /// exceeds -2, so such an entry reads as stale.
        /// </summary>
        private long getTimeStamp(PlatformFile pf)
        {
            if (pf.TimeStamp > 0)
            {
                return pf.TimeStamp;
            }
            try
            {
                FileInfo fi = new FileInfo(pf.FullName);
                return fi.LastWriteTimeUtc.ToFileTime();
            }
            catch (Exception)
            {
                return -2L;
            }
        }

        internal void Serialize(ICollection files)
        {
            BinaryFormatter bf = new BinaryFormatter();
            // One MemoryStream is reused for every file. It is rewound before each node and only
            // the bytes up to Position are written, so leftovers from a longer earlier node are
            // never copied; GetBuffer avoids copying the data.
            MemoryStream ms = new MemoryStream();
            int cnt = files.Count;

            Int_Write(stream, cnt);

            foreach (DelphiSourceFile file in files)
            {
                long time = getTimeStamp(file.platformFile);
                string path = file.platformFile.FullName;

                ms.Seek(0, SeekOrigin.Begin);
                Elrevia.SCI.Impl.Common.IFileUpdater updater = file.GetUpdater();
                bf.Serialize(ms, ((NewParserHelper.DelphiNodeWraper)updater.CompilationUnitNode).node);
  
                long size = ms.Position;
                byte[] buffer = ms.GetBuffer();

                Long_Write(stream, time);
                String_Write(stream, path);
                Long_Write(stream, size);
                stream.Write(buffer, 0, (int)size);
            }
        }

        internal Hashtable Deserialize()
        {
            Hashtable files = new Hashtable();
            if (stream == null)
            {
                return files;
            }
            IFormatter formatter = new BinaryFormatter();

            try
            {
                int cnt = Int_Read(stream);
                for (int i = 0; i < cnt; i++)
                {
                    long time = Long_Read(stream);
                    string path = String_Read(stream);
                    FileInfo fi = new FileInfo(path);
                    // Only the file name is kept as the key, so two files with the same name in
                    // different folders share one entry, and the later one wins.
                    path = fi.Name;
                    long fileTime = fi.LastWriteTimeUtc.ToFileTime();
                    long bytes2read = Long_Read(stream);
                    object node = formatter.Deserialize(stream);
                    // One stale file discards the whole cache, including entries not yet read.
                    if (fileTime > time)
                    {
                        files.Clear();
                        return files;
                    }
                    files[path] = node;
                }
            }
            catch (Exception)
            {
            }
            // A read error ends the loop but keeps the entries already read.
            return files;
        }

        private int Int_Read(Stream readStream)
        {
            byte[] buffer = new byte[4];
            readStream.Read(buffer, 0, 4);
            // Big-endian: bytes 00 00 01 02 give 258.
            return (buffer[0] << 24) | (buffer[1] << 16) | (buffer[2] << 8) | (buffer[3] << 0);
        }

        private void Int_Write(Stream writeStream, int data)
        {
            byte[] buffer = new byte[4];
            buffer[3] = (byte)data;
            data >>= 8;
            buffer[2] = (byte)data;
            data >>= 8;
            buffer[1] = (byte)data;
            data >>= 8;
            buffer[0] = (byte)data;
            writeStream.Write(buffer, 0, 4);
        }

        private long Long_Read(Stream readStream)
        {
            long high = Int_Read(readStream);
            high <<= 32;
            long low = Int_Read(readStream);
            // Masks the low word so its sign bit does not spread: a low int of -1 would otherwise
            // set all 64 bits.
            high |= low & 0xFFFFFFFF;
            return high;
        }

        private void Long_Write(Stream writeStream, long data)
        {
            Int_Write(writeStream, (int)(data >> 32));
            Int_Write(writeStream, (int)data);
        }

        private string String_Read(Stream readStream)
        {
            int length = Int_Read(readStream);
            byte[] bytes = new byte[length];
            readStream.Read(bytes, 0, length);
            int charCount = Encoding.UTF8.GetDecoder().GetCharCount(bytes, 0, length);
            char[] chars = new char[charCount];
            Encoding.UTF8.GetDecoder().GetChars(bytes, 0, length, chars, 0);
            return new string(chars);
        }

        private void String_Write(Stream writeStream, string data)
        {
            char[] buffer = data.ToCharArray();
            // The length prefix counts UTF-8 bytes, not characters: 'é' writes length 2.
            int count = Encoding.UTF8.GetEncoder().GetByteCount(buffer, 0, buffer.Length, true);
            byte[] bytes = new byte[count];
            Encoding.UTF8.GetEncoder().GetBytes(buffer, 0, buffer.Length, bytes, 0, true);
            Int_Write(writeStream, count);
            writeStream.Write(bytes, 0, count);
        }
    }
}
