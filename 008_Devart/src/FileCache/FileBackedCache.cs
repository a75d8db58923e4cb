/*
 * Stores text records in an append-only cache backed by a package file with two parts: a data part
 * holding a 16-byte GUID header followed by records, and an offsets part holding one 8-byte start
 * position per record. Initialize must be called before any other member; it either creates the
 * file with a fresh GUID or reopens an existing one and loads every stored offset into memory.
 * Append and ReadRecord go through a static lock shared by all instances, and MarkFlushed hides
 * records already handed on, so indexes and pending counts cover only later ones. Dispose closes
 * the streams and deletes the temporary directory or a file this instance created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using Devart;
using Devart.Shell;
using Devart.Shell.Utils;
using Devart.Shell.Common.Utils;
using CacheExceptions;

namespace FileCache
{
  internal sealed class FileBackedCache : IDisposable
  {
    private Stream bucketDataFile;
    private Stream bucketOffsetsFile;
    private Package package;
    string fileName;
    bool isTemporary;

    /// <summary>
    /// In-memory copy of every record's start position in the data part, in append order, mirroring
    /// the offsets part.
    /// </summary>
    List<Int64> offsets;
    /// <summary>
    /// Number of leading offsets hidden by MarkFlushed; ReadRecord indexes and GetPendingCount both
    /// start after them.
    /// </summary>
    int skipped;
    Guid guid;
    bool isNew;

    /// <summary>
    /// Static, so a single lock serializes file access across all FileBackedCache instances, not
    /// just within one.
    /// </summary>
    static object syncRoot = new object();
    public Guid GetCacheId()
    {
      return guid;
    }
    private void SetCacheId(Guid value)
    {
      guid = value;
    }
    public FileBackedCache(string pathToTheFile)
    {
      fileName = pathToTheFile;
      // A null or empty path makes the cache temporary: CreateFileDirectory then generates a path
      // in a new temp directory, and Dispose removes that directory.
      isTemporary = string.IsNullOrEmpty(pathToTheFile);
    }
    public void Initialize(bool isCreateNew)
    {
      // The list and counter are reset before opening, so ReadOffset loads a reopened file's
      // offsets into a fresh list.
      this.offsets = new List<Int64>();
      this.skipped = 0;
      this.InitializeDataFile(isCreateNew);
    }
    public int GetPendingCount()
    {
      // For example, 7 stored offsets with skipped at 5 gives 2 pending.
      return offsets.Count - skipped;
    }
    public bool GetCreatedFile()
    {
      return isNew;
    }
    public void SetCreatedFile(bool value)
    {
      isNew = value;
    }
    public void Append(CacheRecord statement)
    {
      Guard.ArgumentNotNull(statement, "data");
      lock (syncRoot)
      {
        try
        {
          // Seeks to the end first because ReadRecord leaves the position wherever its last read
          // stopped; the current length becomes this record's offset.
          bucketDataFile.Seek(bucketDataFile.Length, SeekOrigin.Begin);
          Int64 offset = bucketDataFile.Length;

          // Record layout is the flag bytes, a 4-byte length, then the UTF-8 text; ReadRecord
          // expects exactly one flag byte. Text "ab" written at offset 16 takes 1+4+2 = 7 bytes,
          // so the next record starts at 23.
          byte[] IsMessageBytes = BitConverter.GetBytes(statement.IsMessage);
          bucketDataFile.Write(IsMessageBytes, 0, IsMessageBytes.Length);

          byte[] textData = System.Text.Encoding.UTF8.GetBytes(statement.Text);
          byte[] textLengthData = BitConverter.GetBytes(textData.Length);
          bucketDataFile.Write(textLengthData, 0, textLengthData.Length);
          bucketDataFile.Write(textData, 0, textData.Length);

          // The offset is added only after the data writes succeed, so a failed write adds no
          // offset entry.
          this.WriteOffset(offset);
        }
        catch (Exception ex)
        {
          throw new CacheException("An error occurred while adding a record to the cache file.", ex);
        }
      }
    }
    public CacheRecord ReadRecord(int index)
    {
      lock (syncRoot)
      {
        try
        {
          // The index is relative to the first unflushed record: with skipped at 5, index 0 reads
          // offsets[5]. An out-of-range index surfaces as a CacheException wrapping the list's
          // exception.
          Int64 offset = offsets[skipped + index];
          bucketDataFile.Seek(offset, SeekOrigin.Begin);

          byte[] isMessageData = new byte[1];
          ReadFully(bucketDataFile, isMessageData, 1);
          bool bIsMessage = BitConverter.ToBoolean(isMessageData, 0);

          byte[] textLengthData = new byte[4];
          // The fixed 4-byte read matches the Int32 length that Append writes ahead of the text.
          ReadFully(bucketDataFile, textLengthData, 4);
          Int32 textLength = BitConverter.ToInt32(textLengthData, 0);

          byte[] textData = new byte[textLength];
          ReadFully(bucketDataFile, textData, textLength);

          CacheRecord res = new CacheRecord(System.Text.Encoding.UTF8.GetString(textData), bIsMessage);
          return res;
        }
        catch (Exception ex)
        {
          throw new CacheException("An error occurred while reading record from the file cache.", ex);
        }
      }
    }
    /// <summary>
    /// Writes the records appended so far to the file; until then the package holds them in memory.
    /// </summary>
    public void Flush()
    {
      lock (syncRoot)
        package.Flush();
    }
    public void MarkFlushed()
    {
      // Records stay in the file and in the offsets list; they are only hidden from indexing and
      // from the pending count.
      skipped = offsets.Count;
    }
    /// <summary>
    /// Loops because Stream.Read may return fewer bytes than requested. A zero or negative result
    /// means the data ended early and becomes an EndOfStreamException, which callers wrap in a
    /// CacheException.
    /// </summary>
    private static void ReadFully(Stream stream, byte[] buffer, int count)
    {
      int total = 0;
      while (total < count)
      {
        int read = stream.Read(buffer, total, count - total);
        if (read <= 0)
          throw new EndOfStreamException();
        total += read;
      }
    }
    private void WriteFileHeader()
    {
      try
      {
        lock (syncRoot)
        {
          // Each new file gets a fresh GUID as its id, and its 16 bytes are the first content of
          // the data part, so the first record's offset is 16.
          SetCacheId(System.Guid.NewGuid());
          byte[] arrayguid = GetCacheId().ToByteArray();
          bucketDataFile.Write(arrayguid, 0, arrayguid.Length);
        }
      }
      catch (Exception ex)
      {
        throw new CacheException("An error occurred while writing cache file header.", ex);
      }
    }
    private void ReadFileHeader()
    {
      try
      {
        lock (syncRoot)
        {
          // The header sits at position 0, ahead of all records. The offsets were already read
          // during part discovery, so this only sets the cache id.
          bucketDataFile.Seek(0, SeekOrigin.Begin);
          byte[] array = new byte[16];
          ReadFully(bucketDataFile, array, 16);
          SetCacheId(new Guid(array));
        }
      }
      catch (Exception ex)
      {
        throw new CacheException("An error occurred while reading cache file header.", ex);
      }
    }
    private void WriteOffset(Int64 offset)
    {
      try
      {
        byte[] offsetData = BitConverter.GetBytes(offset);
        // Each offset takes 8 bytes in the offsets part, so ReadOffset can rebuild the list by
        // reading 8-byte chunks up to the end.
        bucketOffsetsFile.Write(offsetData, 0, offsetData.Length);

        offsets.Add(offset);
      }
      catch (Exception ex)
      {
        throw new CacheException("An error occurred while writing the offsets data.", ex);
      }
    }
    private void ReadOffset(Stream fileStream)
    {
      try
      {
        byte[] offsetData = new byte[8];
        // Reads until the position reaches the length; a trailing chunk shorter than 8 bytes
        // throws and aborts initialization.
        while (fileStream.Position < fileStream.Length)
        {
          ReadFully(fileStream, offsetData, 8);
          Int64 offset = BitConverter.ToInt64(offsetData, 0);
          offsets.Add(offset);
        }
      }
      catch (Exception ex)
      {
        throw new CacheException("An error occurred while reading the offsets data.", ex);
      }
    }
    private void InitializeDataFile(bool isCreateNew)
    {
      try
      {
        // Runs first so that a temporary cache has its generated fileName before Package.Open uses
        // it.
        CreateFileDirectory();
        if (isCreateNew)
        {
          package = Package.Open(fileName, FileMode.Create, FileAccess.ReadWrite);

          // The data and offsets parts carry these names so that reopening can find them by
          // substring match on their URIs.
          Uri dataFileuri = PackUriHelper.CreatePartUri(new Uri("dataFile", UriKind.Relative));
          PackagePart dataPart = package.CreatePart(dataFileuri, System.Net.Mime.MediaTypeNames.Text.Plain, CompressionOption.Normal);
          bucketDataFile = dataPart.GetStream();
          package.CreateRelationship(dataPart.Uri, TargetMode.Internal, "dataFile");

          Uri offsetFileUri = PackUriHelper.CreatePartUri(new Uri("offsetsFile", UriKind.Relative));
          PackagePart offsetsPart = package.CreatePart(offsetFileUri,System.Net.Mime.MediaTypeNames.Text.Plain, CompressionOption.Normal);
          bucketOffsetsFile = offsetsPart.GetStream();
          package.CreateRelationship(offsetsPart.Uri, TargetMode.Internal, "offsetsFile");

          WriteFileHeader();
          SetCreatedFile(true);
        }
        else
        {
          package = Package.Open(fileName, FileMode.Open, FileAccess.ReadWrite);

          // Parts are matched by whether their URI contains the name; if a part is absent, its
          // stream stays null.
          foreach (PackagePart part in package.GetParts())
          {
            if (part.Uri.OriginalString.Contains("dataFile"))
            {
              bucketDataFile = part.GetStream();
            }
            else if(part.Uri.OriginalString.Contains("offsetsFile"))
            {
              bucketOffsetsFile = part.GetStream();
              ReadOffset(bucketOffsetsFile);
            }
          }
          ReadFileHeader();
          SetCreatedFile(false);
        }
      }
      catch (Exception ex)
      {
        // On failure the streams and package are closed and fileName is cleared, so a later
        // Dispose returns without closing or deleting anything.
        Uninitialize();
        fileName = null;
        throw new CacheException("An error occurred while creating the cache file.", ex);
      }
    }
    private void CreateFileDirectory()
    {
      string folderName;
      if (isTemporary)
      {
        folderName = FileUtils.GenerateTempDirectoryPath();
        // The temporary file name is a new GUID in its 32-digit form, placed inside the generated
        // directory.
        fileName = System.IO.Path.Combine(folderName, System.Guid.NewGuid().ToString("N") + ".pdtf");
      }
      else
      {
        folderName = Path.GetDirectoryName(fileName);
      }

      if (!Directory.Exists(folderName))
      {
        FileUtils.CreateFolder(folderName, false);
      }
    }
    private void Uninitialize()
    {
      if (bucketDataFile != null)
      {
        bucketDataFile.Close();
        bucketDataFile.Dispose();
        bucketDataFile = null;
      }
      if (bucketOffsetsFile != null)
      {
        bucketOffsetsFile.Close();
        bucketOffsetsFile.Dispose();
        bucketOffsetsFile = null;
      }
      if (package != null)
      {
        package.Close();
        package = null;
      }
    }
    #region IDisposable Members

    public void Dispose()
    {
      // Returns early when initialization failed or a temporary cache was never initialized, since
      // neither case leaves a file name set.
      if (string.IsNullOrEmpty(fileName))
        return;

      try
      {
        Uninitialize();

        // Deletes only a temporary cache's directory or a file this instance created; an existing
        // file that was reopened is kept.
        if (isTemporary)
        {
          FileUtils.DeleteTemporaryDirectory(Path.GetDirectoryName(fileName));
        }
        else if (GetCreatedFile())
        {
          File.Delete(fileName);
        }
      }
      catch (Exception ex)
      {
        // Cleanup failures are traced instead of thrown, so Dispose itself does not raise.
        ServiceManager.TraceException(this, ex);
      }
    }

    #endregion
  }
}
