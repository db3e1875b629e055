// Stand-in for SevenZipSharp's SevenZipExtractor (namespace SevenZip). SevenZipSharp is served by
// no package registry and drives Windows' native 7z.dll. This stand-in was written from its callers
// (002 SwiftCleanse/Updates/HttpDownloader.cs and LocalDownLoader.cs), with only the members they
// call: the constructor, ExtractArchive and Dispose. The extraction itself is handed on to
// SharpCompress.
//
// The callers hand it the downloaded ".7z" and ".exe" files. A ".7z" is opened directly. An ".exe"
// is taken to be a self-extracting archive: a program with a 7z archive appended, which is found by
// its signature header (checked by its CRC) and opened from there. Any other archive kind that
// SharpCompress recognises at the start of the file (zip, tar, rar, gzip) is opened as well. A file
// that holds no archive makes the constructor throw InvalidDataException.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SharpCompress.Archives;
using SharpCompress.Archives.SevenZip;
using SharpCompress.Common;
using SharpCompress.Readers;

namespace SevenZip
{
    public sealed class SevenZipExtractor : IDisposable
    {
        private static readonly byte[] SevenZipSignature = { (byte)'7', (byte)'z', 0xBC, 0xAF, 0x27, 0x1C };
        private const int SignatureHeaderSize = 32;

        private readonly string _archivePath;
        private FileStream _file;
        private Stream _archiveStream;
        private IArchive _archive;

        /// <summary>Opens the archive (a .7z, or a self-extracting .exe with a 7z archive inside).</summary>
        public SevenZipExtractor(string archivePath)
        {
            if (archivePath == null)
                throw new ArgumentNullException(nameof(archivePath));
            _archivePath = archivePath;
            _file = new FileStream(archivePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            try
            {
                Open();
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        /// <summary>Extracts every entry into the directory (created if missing), keeping the
        /// archive's folders and overwriting files that are already there.</summary>
        public void ExtractArchive(string directory)
        {
            if (_archive == null)
                throw new ObjectDisposedException(nameof(SevenZipExtractor));
            if (string.IsNullOrEmpty(directory))
                throw new ArgumentException("No directory to extract to was given.", nameof(directory));

            string root = Path.GetFullPath(directory);
            Directory.CreateDirectory(root);

            // 7z (and every solid archive) is read front to back in one pass; decoding a solid block
            // once per entry would be quadratic.
            if (_archive.Type == ArchiveType.SevenZip || _archive.IsSolid)
            {
                using (IReader reader = _archive.ExtractAllEntries())
                {
                    while (reader.MoveToNextEntry())
                    {
                        IEntry entry = reader.Entry;
                        Extract(root, entry, () => reader.OpenEntryStream());
                    }
                }
            }
            else
            {
                foreach (IArchiveEntry entry in _archive.Entries)
                {
                    Extract(root, entry, () => entry.OpenEntryStream());
                }
            }
        }

        public void Dispose()
        {
            if (_archive != null)
            {
                _archive.Dispose();
                _archive = null;
            }
            if (_archiveStream != null && _archiveStream != _file)
                _archiveStream.Dispose();
            _archiveStream = null;
            if (_file != null)
            {
                _file.Dispose();
                _file = null;
            }
        }

        private void Open()
        {
            var options = new ReaderOptions { LeaveStreamOpen = true };

            // An archive that starts at the beginning of the file.
            _file.Position = 0;
            if (SevenZipArchive.IsSevenZipFile(_file))
            {
                _file.Position = 0;
                _archiveStream = _file;
                _archive = SevenZipArchive.Open(_file, options);
                return;
            }
            try
            {
                _file.Position = 0;
                _archive = ArchiveFactory.Open(_file, options);
                _archiveStream = _file;
                return;
            }
            catch (InvalidOperationException)
            {
                // Not an archive from its first byte; look for an appended 7z archive below.
            }

            // A self-extracting archive: a program followed by a 7z archive.
            foreach (long offset in FindSevenZipHeaders(_file))
            {
                var part = new OffsetStream(_file, offset);
                try
                {
                    var archive = SevenZipArchive.Open(part, options);
                    archive.Entries.Count(); // reads the archive's header now, so a bad one fails here
                    _archiveStream = part;
                    _archive = archive;
                    return;
                }
                catch (Exception)
                {
                    part.Dispose();
                }
            }

            throw new InvalidDataException("No archive that can be extracted was found in " + _archivePath + ".");
        }

        /// <summary>Offsets of 7z signature headers whose start-header CRC holds, in file order.</summary>
        private static IEnumerable<long> FindSevenZipHeaders(FileStream file)
        {
            long length = file.Length;
            const int chunk = 1 << 20;
            var buffer = new byte[chunk + SevenZipSignature.Length - 1];
            long chunkStart = 0;
            while (chunkStart < length)
            {
                file.Position = chunkStart;
                int read = ReadFully(file, buffer, 0, (int)Math.Min(buffer.Length, length - chunkStart));
                for (int i = 0; i + SevenZipSignature.Length <= read; i++)
                {
                    if (buffer[i] != SevenZipSignature[0] || !Matches(buffer, i))
                        continue;
                    long offset = chunkStart + i;
                    if (IsValidSignatureHeader(file, offset, length))
                        yield return offset;
                }
                chunkStart += chunk;
            }
        }

        private static bool Matches(byte[] buffer, int at)
        {
            for (int k = 0; k < SevenZipSignature.Length; k++)
                if (buffer[at + k] != SevenZipSignature[k])
                    return false;
            return true;
        }

        /// <summary>The 32-byte signature header: signature, version, the CRC of the next 20 bytes,
        /// then where the archive's own header lies (which must be inside the file).</summary>
        private static bool IsValidSignatureHeader(FileStream file, long offset, long length)
        {
            if (offset + SignatureHeaderSize > length)
                return false;
            var header = new byte[SignatureHeaderSize];
            file.Position = offset;
            if (ReadFully(file, header, 0, header.Length) != header.Length)
                return false;
            if (header[6] != 0)
                return false;
            uint storedCrc = BitConverter.ToUInt32(header, 8);
            if (Crc32(header, 12, 20) != storedCrc)
                return false;
            ulong nextHeaderOffset = BitConverter.ToUInt64(header, 12);
            ulong nextHeaderSize = BitConverter.ToUInt64(header, 20);
            ulong room = (ulong)(length - offset - SignatureHeaderSize);
            return nextHeaderOffset <= room && nextHeaderSize <= room - nextHeaderOffset;
        }

        private static int ReadFully(Stream stream, byte[] buffer, int offset, int count)
        {
            int total = 0;
            while (total < count)
            {
                int n = stream.Read(buffer, offset + total, count - total);
                if (n <= 0)
                    break;
                total += n;
            }
            return total;
        }

        private static uint[] _crcTable;

        private static uint Crc32(byte[] data, int offset, int count)
        {
            if (_crcTable == null)
            {
                var table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }
                _crcTable = table;
            }
            uint crc = 0xFFFFFFFFu;
            for (int i = offset; i < offset + count; i++)
                crc = _crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }

        /// <summary>Writes one entry below root. Names written with either slash are taken apart into
        /// folders (archives made on Windows use '\'); a name that would land outside root is
        /// refused.</summary>
        private static void Extract(string root, IEntry entry, Func<Stream> open)
        {
            string key = entry.Key;
            if (string.IsNullOrEmpty(key))
                return;
            string[] parts = key.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                return;
            string target = Path.GetFullPath(Path.Combine(root, Path.Combine(parts)));
            string rootWithSeparator = root.EndsWith(Path.DirectorySeparatorChar.ToString()) ? root : root + Path.DirectorySeparatorChar;
            if (!target.StartsWith(rootWithSeparator, StringComparison.Ordinal))
                throw new InvalidDataException("The archive entry '" + key + "' would be written outside " + root + ".");

            if (entry.IsDirectory)
            {
                Directory.CreateDirectory(target);
                return;
            }

            Directory.CreateDirectory(Path.GetDirectoryName(target));
            if (File.Exists(target))
                File.SetAttributes(target, FileAttributes.Normal);
            using (Stream source = open())
            using (var destination = new FileStream(target, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                source.CopyTo(destination);
            }
            if (entry.LastModifiedTime.HasValue)
            {
                try
                {
                    File.SetLastWriteTime(target, entry.LastModifiedTime.Value);
                }
                catch (Exception)
                {
                    // The time is a nicety; the file is written.
                }
            }
        }

        /// <summary>A read-only view of a stream from an offset to its end, so that an archive
        /// appended to a program reads as if it started at 0.</summary>
        private sealed class OffsetStream : Stream
        {
            private readonly Stream _inner;
            private readonly long _offset;
            private long _position;

            public OffsetStream(Stream inner, long offset)
            {
                _inner = inner;
                _offset = offset;
            }

            public override bool CanRead => true;
            public override bool CanSeek => true;
            public override bool CanWrite => false;
            public override long Length => _inner.Length - _offset;

            public override long Position
            {
                get => _position;
                set
                {
                    if (value < 0)
                        throw new ArgumentOutOfRangeException(nameof(value));
                    _position = value;
                }
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                long left = Length - _position;
                if (left <= 0)
                    return 0;
                if (count > left)
                    count = (int)left;
                _inner.Position = _offset + _position;
                int n = _inner.Read(buffer, offset, count);
                _position += n;
                return n;
            }

            public override long Seek(long offset, SeekOrigin origin)
            {
                switch (origin)
                {
                    case SeekOrigin.Begin: Position = offset; break;
                    case SeekOrigin.Current: Position = _position + offset; break;
                    default: Position = Length + offset; break;
                }
                return _position;
            }

            public override void Flush()
            {
            }

            public override void SetLength(long value) => throw new NotSupportedException();
            public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();
        }
    }
}
