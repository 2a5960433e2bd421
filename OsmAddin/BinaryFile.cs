namespace Calsarix.Osm
{
   using System;
   using System.IO;
   using System.Collections.Generic;
   using System.Globalization;
   using System.Text;
   using Calsarix.Library;
   using Calsarix.Library.Navigation;

#pragma warning disable 660, 661

// Points out in what part of the file starting point is located
// Minimize the number of seek operations
public enum FileBeginning{Header = 0, Index, Data, EndOfFile, WayOffset, NumberOfWays};

/// <summary>
/// Value-type of Osm value tags
/// </summary>
internal struct TagValue
{
   public string Name
   {
      get { return this.name; }
      set { this.name = value; }
   }
   public byte MinimalZoomLevel
   {
      get { return this.minZoomLevel; }
      set { this.minZoomLevel = value; }
   }

   private string name;
   private byte minZoomLevel;

   public TagValue(string name, byte zoomLevel)
   {
      this.name = name;
      this.minZoomLevel = zoomLevel;
   }
}

/// <summary>
/// A class that represents the whole content of .osm file
/// and provide acess to it
/// </summary>
public class BinaryFile : IDisposable
{
   // Coordinate representation: Latitude = 589564378 / CoordinatesIntOffset
   private const float CoordinatesIntOffset = 1e6f; 

   // Buffer size for writing to the binary file (50 Mb)
   private const int BufferSize = 52428800;

   /// <summary>
   /// Offsets in the file are stored as uint, so a file longer than uint.MaxValue bytes could not
   /// be addressed.
   /// </summary>
   private const uint MaxFileSize = uint.MaxValue; // 4 Gb

   /// <summary>
   /// This is the width of every length prefix and every stored offset.
   /// </summary>
   private const byte OffsetSize = 4;

   /// <summary>
   /// Two version bytes plus seven four-byte ints (four bounds and three counts) give the 30 bytes
   /// written by WriteHeader.
   /// </summary>
   private const int HeaderSize = 30; // in bytes

   // Standart data members of BinaryReader or BinaryWriter object
   private Stream fileStream;
   private BinaryReader binaryReader;
   private BinaryWriter binaryWriter;

   private bool isDisposed = false;
   /// <summary>
   /// The size includes its own 4-byte prefix. It stays zero until ReadIndex or Write(index) sets
   /// it, and Data positions depend on it.
   /// </summary>
   private int indexSize = 0;
   /// <summary>
   /// This is relative to the data section; object offsets below it are nodes.
   /// </summary>
   private uint wayStartOffset = 0;
   /// <summary>
   /// Ways already read are cached here by offset. The cache is never emptied, so it grows with
   /// every distinct way read.
   /// </summary>
   private Dictionary<uint, OsmWay> wayBuffer = new Dictionary<uint, OsmWay>();
   private OsmbHeader header;

   public OsmbHeader Header
   {
      get
      {
         return this.header;
      }
      private set
      {
         this.header = value;
      }
   }

   public BinaryFile(string filePath) : this(filePath, FileAccess.Read)
   {
   }

   /// <summary>
   /// The file layout is a 30-byte header, then the index block, then a 4-byte way start offset,
   /// then node records and finally way records.
   /// </summary>
   public BinaryFile(string filePath, FileAccess fileAccess)
   {
      switch(fileAccess)
      {
      case FileAccess.Read:
         this.fileStream = File.Open(filePath, FileMode.Open, fileAccess, FileShare.Read);
         if (this.fileStream.Length > MaxFileSize)
         {
            this.fileStream.Close();
            throw new FileLoadException("File is too large for reading");
         }
         this.binaryReader = new BinaryReader(this.fileStream);
         this.readHeader();
         break;

      case FileAccess.Write:
         // Create truncates an existing file, so there is no header to read.
         this.fileStream = File.Open(filePath, FileMode.Create, fileAccess);
         this.binaryWriter = new BinaryWriter(this.fileStream);
         break;

      case FileAccess.ReadWrite:
         this.fileStream = File.Open(filePath, FileMode.OpenOrCreate, fileAccess, FileShare.Read);
         if (this.fileStream.Length > MaxFileSize)
         {
            this.fileStream.Close();
            throw new FileLoadException("File is too large for reading");
         }
         this.binaryReader = new BinaryReader(this.fileStream);
         this.binaryWriter = new BinaryWriter(this.fileStream);
         // a file that was just created has no header yet
         if (this.fileStream.Length > 0)
            this.readHeader();
         break;
      }
   }

   /// <summary>
   /// Sets the file position to the desired location
   /// </summary>
   public void SetPosition(FileBeginning origin)
   {
      // Data and WayOffset depend on indexSize, so they are only right once the index has been
      // read or written.
      switch(origin)
      {
      case FileBeginning.Header:
         this.fileStream.Seek(0, SeekOrigin.Begin);
         break;

      case FileBeginning.Index:
         this.fileStream.Seek(HeaderSize, SeekOrigin.Begin);
         break;

      case FileBeginning.Data:
         this.fileStream.Seek(HeaderSize + this.indexSize, SeekOrigin.Begin);
         break;

      case FileBeginning.EndOfFile:
         this.fileStream.Seek(0, SeekOrigin.End);
         break;

      // the ways begin after the last node, and never over the offset of the first way
      case FileBeginning.NumberOfWays:
         this.fileStream.Seek(Math.Max(this.fileStream.Length, HeaderSize + this.indexSize + OffsetSize), SeekOrigin.Begin);
         break;

      // the nodes begin after the offset of the first way
      case FileBeginning.WayOffset:
         this.fileStream.Seek(HeaderSize + this.indexSize + OffsetSize, SeekOrigin.Begin);
         break;
      }
   }

   // in case if map reading - reads additional properties from the binay
   private void readAdditionalInformation()
   {
      // The position is restored so the caller keeps reading the index right after its size
      // prefix.
      long currentReadingPosition = this.fileStream.Position;
      this.fileStream.Seek(HeaderSize + this.indexSize, SeekOrigin.Begin);
      // offset where ways storing begins
      this.wayStartOffset = this.binaryReader.ReadUInt32();

      this.fileStream.Seek(currentReadingPosition, SeekOrigin.Begin);
   }

   /// <summary>
   /// Collect Node information from OsmNode object and write
   /// it to the file at the current position [size|id|lat|long|tags]
   /// </summary>
   public uint Write(OsmNode node)
   {
      // A node record is an int size, uint id, int longitude, int latitude and the attributes;
      // size counts everything after the prefix. The returned offset is relative to the data
      // section: a record at byte 530 with indexSize 100 returns 400.
      long startPosition = this.fileStream.Position;
      // temporary value, will write real one after processing everything else
      binaryWriter.Write((int)0);
      binaryWriter.Write(node.Id);
      binaryWriter.Write(getIntCoordinates(node.Coordinates.Longitude));
      binaryWriter.Write(getIntCoordinates(node.Coordinates.Latitude));
      writeAttributes(node.Attributes);

      // Calculate length and write it to pre-last 4 bytes
      int size = (int)(fileStream.Position - startPosition - OffsetSize);
      // After the prefix is rewritten the stream is 4 bytes past startPosition, so seeking size
      // forward lands at the record end.
      fileStream.Seek(startPosition, SeekOrigin.Begin);
      binaryWriter.Write(size);
      fileStream.Seek(size, SeekOrigin.Current);

      // dropping out header and index size
      return (uint)(startPosition - HeaderSize - this.indexSize);
   }

   public void WriteWayStartOffset()
   {
      long currentWritingPosition = this.fileStream.Position;
      // The 4 bytes at the data section start receive the current position relative to that start,
      // so call this just before the first way is written.
      fileStream.Seek(HeaderSize + this.indexSize, SeekOrigin.Begin);
      // dropping out header and index size
      binaryWriter.Write((uint)(currentWritingPosition - HeaderSize - this.indexSize));
      fileStream.Seek(currentWritingPosition, SeekOrigin.Begin);
   }

   /// <summary>
   /// Collect Way information from OsmNode object and write
   /// it to the file at the current position [count|id|coordinates list|tags]
   /// </summary>
   public uint Write(OsmWay way)
   {
      // A way record is an int size, uint id, uint node count, the first node as two ints, then a
      // short pair for each further node, then the attributes.
      long startPosition = this.fileStream.Position;
      // temporary value, will write real one after processing everything else
      binaryWriter.Write((int)0);
      binaryWriter.Write(way.Id);
      // This is remembered so the count can be patched when wide gaps add extra delta nodes.
      long nodeCountOffset = fileStream.Position;
      // HARDCODE: starting node shouldn't have minZoomLevel set
      binaryWriter.Write(way.NodeCount);
      binaryWriter.Write(this.getIntCoordinates(way.Nodes[0].Longitude));
      binaryWriter.Write(this.getIntCoordinates(way.Nodes[0].Latitude));

      // For example, 3 nodes whose second gap needs 3 delta pairs store a count of 1 + 1 + 3 = 5.
      uint firstNodeCount = writeNodesDifferences(way);
      // means that some nodes were used to write a big difference
      checkNodeCountAfterDividingDifferences(way.NodeCount, firstNodeCount, nodeCountOffset);

      writeAttributes(way.Attributes);

      // Calculate length and write it to pre-last 4 bytes
      int size = (int)(fileStream.Position - startPosition - OffsetSize);
      fileStream.Seek(startPosition, SeekOrigin.Begin);
      binaryWriter.Write(size);
      fileStream.Seek(size, SeekOrigin.Current);

      // dropping out header and index size
      return (uint)(startPosition - HeaderSize - this.indexSize);
   }

   /// <summary>
   /// Each attribute is a byte key, then either a byte value or, for keys 0xC0 and above, a byte
   /// length followed by UTF-8 bytes.
   /// </summary>
   private void writeAttributes(List<Attribute> attributes)
   {
      // Number of tags
      binaryWriter.Write((byte)attributes.Count);
      foreach(Attribute attributeValue in attributes)
      {
         binaryWriter.Write(attributeValue.Key);
         // map has different attribute types
         if (attributeValue.Key >= 0xC0)
         {
            // The value is cast to string, so such keys need string values; the other keys need
            // boxed byte values.
            byte[] stringBytes = Encoding.UTF8.GetBytes((string)attributeValue.Value);
            int stringSize = stringBytes.Length;
            if (stringSize > 255) {
               // cut before the character that does not fit whole
               stringSize = 255;
               // UTF-8 continuation bytes match 10xxxxxx. Stepping back until the byte at
               // stringSize is not one keeps a multi-byte character from being split.
               while ((stringBytes[stringSize] & 0xC0) == 0x80)
                  stringSize--;
            }
            binaryWriter.Write((byte)stringSize);
            binaryWriter.Write(stringBytes, 0, stringSize);
         } else
            binaryWriter.Write((byte)attributeValue.Value);
      }
   }

   // Take number of significant bits of first count value
   // and write them at a specified file position
   private void checkNodeCountAfterDividingDifferences(uint oldCount, uint newCount, long nodeCountOffset)
   {
      // There is nothing to patch when no gap was split.
      if (oldCount == newCount)
         return;

      if(oldCount > newCount)
         throw new ArgumentException("The newCount is less then oldCount");

      // remember current position in file
      long restorePosition = this.fileStream.Position;
      this.fileStream.Seek(nodeCountOffset, SeekOrigin.Begin);

      this.binaryWriter.Write(newCount);

      // now restore position...
      this.fileStream.Seek(restorePosition, SeekOrigin.Begin);
   }

   // Write short difference values between consecutive nodes
   private uint writeNodesDifferences(OsmWay way)
   {
      int nodeCount = 1;// starting node wasn't counted in loop
      // Each gap is stored in whole units of 1e-6 degree as two shorts, longitude first.
      for(int iterator = 1; iterator < way.Nodes.Count; iterator++)
      {
         int lonDifference = getIntDifference(way.Nodes[iterator - 1].Longitude, way.Nodes[iterator].Longitude);
         int latDifference = getIntDifference(way.Nodes[iterator - 1].Latitude, way.Nodes[iterator].Latitude);

         // check if this difference is not fit well in 2 bytes
         if(Math.Abs(lonDifference) > short.MaxValue || Math.Abs(latDifference) > short.MaxValue)
         {
            // write down this difference in as much numbers as fits
            int newNodes = divideAndWriteNodeDifferences(lonDifference, latDifference);
            // A split gap adds ratio nodes instead of one.
            nodeCount += newNodes;
         } else
         {
            binaryWriter.Write((short)lonDifference);
            binaryWriter.Write((short)latDifference);
            nodeCount++;
         }
      }
      return (uint)(nodeCount);
   }

   /// <summary>
   /// A gap too wide for a short is split into ratio equal steps, with the remainder on the last.
   /// For example, 70000 and 10 give ratio 3, steps of 23333 and 3, and a last step of 23334 and 4.
   /// </summary>
   private int divideAndWriteNodeDifferences(int lonDifference, int latDifference)
   {
      // determine in which coordinate bigger difference occured
      int biggerValue = (Math.Abs(lonDifference) > Math.Abs(latDifference))
         ? lonDifference
         : latDifference;
      // divider to know how much new nodes we gonna write
      int ratio = (int)Math.Ceiling(Math.Abs((double)biggerValue)/short.MaxValue);

      // new derivative nodes
      short lonChanges = (short)(lonDifference/ratio);
      short latChanges = (short)(latDifference/ratio);

      for(int nodeIndex = 1; nodeIndex <= ratio; nodeIndex++)
      {
         // add the insufficient part for the last node
         if(nodeIndex == ratio)
         {
            // Truncating division leaves up to ratio-1 units. Adding them to the last step makes
            // the steps sum exactly to the gap.
            short a = (short)(lonDifference - ratio*lonChanges);
            short b = (short)(latDifference - ratio*latChanges);
            lonChanges += a;
            latChanges += b;
         }

         binaryWriter.Write(lonChanges);
         binaryWriter.Write(latChanges);
      }
      // ratio is a current number of nodes written
      return ratio;
   }

   /// <summary>
   /// Write binary header of .osm file
   /// </summary>
   public void WriteHeader(byte majorVersion, byte minorVersion, float minLat, 
                           float minLon, float maxLat, float maxLon, 
                           int nodeCount, int wayCount, int relationCount)
   {
      // This overwrites the first 30 bytes. Latitude is written before longitude here, the
      // opposite of node records.
      this.SetPosition(FileBeginning.Header);

      binaryWriter.Write(majorVersion);
      binaryWriter.Write(minorVersion);
      binaryWriter.Write((int)(minLat * CoordinatesIntOffset));
      binaryWriter.Write((int)(minLon * CoordinatesIntOffset));
      binaryWriter.Write((int)(maxLat * CoordinatesIntOffset));
      binaryWriter.Write((int)(maxLon * CoordinatesIntOffset));
      binaryWriter.Write(nodeCount);
      binaryWriter.Write(wayCount);
      binaryWriter.Write(relationCount);
   }

   /// <summary>
   /// Write partial index (index+offsets to 16*16 map tile)
   /// </summary>
   public void Write(Dictionary<long, List<uint>> index)
   {
      // The index at byte 30 is an int size (which counts itself), an int tile count, then for
      // each tile a long key, an int count and that many uint offsets.
      this.SetPosition(FileBeginning.Index);
      // index node start
      long indexNodePosition = this.fileStream.Position;
      binaryWriter.Write((int)0);

      binaryWriter.Write(index.Count);

      foreach(var indexPair in index)
      {
         // index of particular map tile and zoomLevel
         binaryWriter.Write(indexPair.Key);
         binaryWriter.Write(indexPair.Value.Count);

         for(int offsetIterator = 0; offsetIterator < indexPair.Value.Count; offsetIterator++)
         {
            // write every node or way offset associated with 
            binaryWriter.Write(indexPair.Value[offsetIterator]);
         }
      }
      // The size is measured from the prefix, so indexSize includes its own 4 bytes.
      this.indexSize = (int)(this.fileStream.Position - indexNodePosition);
      this.fileStream.Seek(indexNodePosition, SeekOrigin.Begin);
      binaryWriter.Write(this.indexSize);
      // After the prefix is rewritten the stream is 4 bytes past its start, so this returns to the
      // index end.
      this.fileStream.Seek(indexSize-OffsetSize, SeekOrigin.Current);
   }

   public void Write(byte[] buffer)
   {
      binaryWriter.Write(buffer);
   }

   /// <summary>
   /// Save this file index for fast search in future file reads.
   /// </summary>
   public Dictionary<long, uint> ReadIndex()
   {
      // Each quad key maps to the absolute file position of that tile's offset count, which is
      // what ReadTile expects.
      Dictionary<long,uint> index = new Dictionary<long,uint>();

      int bufferFromBinaryFileIndex = 0;

      this.SetPosition(FileBeginning.Index);
      this.indexSize = this.binaryReader.ReadInt32();
      // A negative or oversized length is rejected before it is used to allocate.
      this.checkLength(this.indexSize, this.fileStream.Length - this.fileStream.Position);

      // This needs indexSize, so it must come after the prefix is read.
      this.readAdditionalInformation();

      // read entire index node into memory
      byte[] fileBuffer = this.binaryReader.ReadBytes(this.indexSize);

      // Number of tiles index
      int indexCount = BitConverter.ToInt32(fileBuffer, bufferFromBinaryFileIndex);
      bufferFromBinaryFileIndex += 4;

      for(int iterator = 0; iterator < indexCount; iterator++)
      {
         // read quad key
         long quadKey = BitConverter.ToInt64(fileBuffer, bufferFromBinaryFileIndex);
         bufferFromBinaryFileIndex += 8;

         // the starting offset of tile is absolut within the file
         // so we annotate it here and forget about all changes
         uint tileOffset = (uint)(HeaderSize + 4 + bufferFromBinaryFileIndex);
         // Number of offsets associated with this quadKey
         int tileOffsetCount = BitConverter.ToInt32(fileBuffer, bufferFromBinaryFileIndex);
         bufferFromBinaryFileIndex += 4;
         // This guards the skip below against a count that runs past the buffer.
         this.checkLength((long)tileOffsetCount * 4, fileBuffer.Length - bufferFromBinaryFileIndex);

         index.Add(quadKey, tileOffset);

         // jump to the next index quad key position
         bufferFromBinaryFileIndex += tileOffsetCount * 4;
      }
      return index;
   }

   public TileBlock ReadTile(uint indexNodeOffset)
   {
      TileBlock block = new TileBlock();

      // indexNodeOffset is absolute, unlike the data-relative object offsets read next.
      this.fileStream.Seek(indexNodeOffset, SeekOrigin.Begin);

      int objectCount = this.binaryReader.ReadInt32();
      // A tile block is an int count followed by that many uint offsets.
      this.checkLength((long)objectCount * OffsetSize, this.fileStream.Length - this.fileStream.Position);
      byte[] buffer = this.binaryReader.ReadBytes(objectCount*OffsetSize);

      for(int i = 0; i < buffer.Length; i += OffsetSize)
      {
         // get offset to a current OSM primitive
         uint objectOffset = BitConverter.ToUInt32(buffer, i);

         // way objects are placed after nodes
         if (objectOffset < this.wayStartOffset)
            block.Nodes.Add(this.readNode(objectOffset));
         else {
            // the ways in tiles can come at least from 2 subsequent offsets
            // so we use caching to decrease first read
            if(this.wayBuffer.ContainsKey(objectOffset))
               block.Ways.Add(this.wayBuffer[objectOffset]);
            else {
               OsmWay way = this.readWay(objectOffset);
               this.wayBuffer.Add(objectOffset, way);
               block.Ways.Add(way);
            }
         }
      }

      return block;
   }

   private OsmNode readNode(uint offset)
   {
      OsmNode node = new OsmNode();

      // Object offsets are relative to the data section start.
      this.fileStream.Seek(HeaderSize + this.indexSize + offset, SeekOrigin.Begin);

      int size = this.binaryReader.ReadInt32();
      this.checkLength(size, this.fileStream.Length - this.fileStream.Position);
      // read entire OsmNode element
      byte[] nodeBuffer = this.binaryReader.ReadBytes(size);
      int bufferIndex = 0;

      node.Id = BitConverter.ToUInt32(nodeBuffer, bufferIndex);
      bufferIndex += 4;
      float longitude = this.getWgs84Coordinates(BitConverter.ToInt32(nodeBuffer, bufferIndex));
      bufferIndex += 4;
      float latitude = this.getWgs84Coordinates(BitConverter.ToInt32(nodeBuffer, bufferIndex));
      bufferIndex += 4;
      node.Coordinates = new Wgs84(longitude, latitude);
      node.Attributes = readAttributes(nodeBuffer, ref bufferIndex);
      return node;
   }

   private OsmWay readWay(uint offset)
   {
      OsmWay way = new OsmWay();

      this.fileStream.Seek(HeaderSize + this.indexSize + offset, SeekOrigin.Begin);

      int size = this.binaryReader.ReadInt32();
      this.checkLength(size, this.fileStream.Length - this.fileStream.Position);
      // read entire OsmWay element
      byte[] wayBuffer = this.binaryReader.ReadBytes(size);
      int bufferIndex = 0;

      way.Id = BitConverter.ToUInt32(wayBuffer, bufferIndex);
      bufferIndex += 4;
      readWayNodes(way, wayBuffer, ref bufferIndex);
      way.Attributes = readAttributes(wayBuffer, ref bufferIndex);
      return way;
   }

   private void readWayNodes(OsmWay way, byte[] wayBuffer, ref int bufferIndex)
   {
      // get nodes count ahead at this breakpoint
      uint wayNodeCount = BitConverter.ToUInt32(wayBuffer, bufferIndex);
      bufferIndex += 4;
      // Each node after the first takes 4 bytes and the first takes 8, so at least count*4 bytes
      // must remain.
      this.checkLength((long)wayNodeCount * 4, wayBuffer.Length - bufferIndex);
      way.Nodes = new List<Wgs84>((int)wayNodeCount);

      // Capacity equals the stored count because the list was created with it; a count of 0 reads
      // no nodes.
      for(int nodeCount = 0; nodeCount < way.Nodes.Capacity; nodeCount++)
      {
         float longitude, latitude;

         // first node is written as it is
         if (nodeCount == 0) {
            longitude = this.getWgs84Coordinates(BitConverter.ToInt32(wayBuffer, bufferIndex));
            bufferIndex += 4;
            latitude = this.getWgs84Coordinates(BitConverter.ToInt32(wayBuffer, bufferIndex));
            bufferIndex += 4;
         } else
         {
            // next nodes are differences between previous and current
            longitude = this.getWgs84FromDifference(way.Nodes[nodeCount-1].Longitude, BitConverter.ToInt16(wayBuffer, bufferIndex));
            bufferIndex += 2;
            latitude = this.getWgs84FromDifference(way.Nodes[nodeCount-1].Latitude, BitConverter.ToInt16(wayBuffer, bufferIndex));
            bufferIndex += 2;
         }

         way.Nodes.Add(new Wgs84(longitude, latitude));
      }
   }

   // a length read from the file has to fit into the data that is left
   private void checkLength(long length, long available)
   {
      // The length is also capped at int.MaxValue because it is then used for int-sized reads and
      // array sizes.
      if (length < 0 || length > Math.Min(available, int.MaxValue))
         throw new FileFormatException("Map file data is corrupted.");
   }

   private List<Attribute> readAttributes(byte[] buffer, ref int bufferIndex)
   {
      // This mirrors writeAttributes.
      byte attrCount = buffer[bufferIndex];
      bufferIndex += 1;

      List<Attribute> attributes = new List<Attribute>();

      for(int attrValueIterator = 0; attrValueIterator < attrCount; attrValueIterator++)
      {
         object attributeValue = null;
         byte attributeKey = buffer[bufferIndex];
         bufferIndex += 1;
         // if key attribute
         if (attributeKey >= 0xC0) {
            byte attributeLength = buffer[bufferIndex];
            bufferIndex += 1;
            attributeValue = Encoding.UTF8.GetString(buffer, bufferIndex, attributeLength);
            bufferIndex += attributeLength;
         } else {
            attributeValue = buffer[bufferIndex];
            bufferIndex += 1;
         }
         // Key 0 is read with its value but not kept.
         if(attributeKey > 0x00)
            attributes.Add(new Attribute(attributeKey, attributeValue));
      }
      return attributes;
   }

   private void readHeader()
   {
      // Header HARDCODE
      this.SetPosition(FileBeginning.Header);
      this.Header = new OsmbHeader();
      // The major and minor bytes are joined as text, so 0 and 5 become 0.5. Only major 0 passes
      // the check below.
      string osmbVersion = string.Format("{0}.{1}", binaryReader.ReadByte(), binaryReader.ReadByte());
      // Invariant culture makes the dot parse as a decimal point whatever the locale.
      this.Header.OsmbVersion = float.Parse(osmbVersion, NumberFormatInfo.InvariantInfo);
      if (this.Header.OsmbVersion >= 1 || this.Header.OsmbVersion < 0)
      {
         this.fileStream.Close();
         throw (new FileFormatException("Version of binary format is not correct. Please update your map."));
      }
      // The order matches WriteHeader, with latitude before longitude.
      this.Header.MinLatitude = this.binaryReader.ReadInt32() / CoordinatesIntOffset;
      this.Header.MinLongitude = this.binaryReader.ReadInt32() / CoordinatesIntOffset;
      this.Header.MaxLatitude = this.binaryReader.ReadInt32() / CoordinatesIntOffset;
      this.Header.MaxLongitude = this.binaryReader.ReadInt32() / CoordinatesIntOffset;
      this.Header.NodeCount = binaryReader.ReadInt32();
      this.Header.WayCount = binaryReader.ReadInt32();
      this.Header.RelationCount = binaryReader.ReadInt32();
   }

   // HARDCODE: this method needed while osm offset is 32 bit, not 64.
   /// <summary>
   /// Reads about 50 Mb from the binary file
   /// </summary>
   public byte[] ReadBigBlock()
   {
      // The full 50 MB is allocated on each call. It returns null at end of stream and a trimmed
      // copy for a short read.
      byte[] buffer = new byte[BufferSize];

      int totalBytesRead = this.binaryReader.Read(buffer, 0, BufferSize);

      if (totalBytesRead == 0)
         return null;
      else if(totalBytesRead < BufferSize)
      {
         byte[] newBuffer = new byte[totalBytesRead];
         Array.Copy(buffer, newBuffer, totalBytesRead);
         return newBuffer;
      } else
         return buffer;
   }

   // convertes int based latitude or longitude value into WGS84 representation
   private float getWgs84FromDifference(float previousCoordinates, short difference)
   {
      // actual difference
      int valueDelta = this.getIntCoordinates(previousCoordinates);
      // This works in integer units so the stored delta applies exactly to the previous value. For
      // example, 24.5 with delta 12 gives 24500012 / 1e6.
      return getWgs84Coordinates(valueDelta + difference);
   }

   private int getIntDifference(double firstCoordinates, double secondCoordinates)
   {
      int firstIntValue = this.getIntCoordinates(firstCoordinates);
      int secondIntValue = this.getIntCoordinates(secondCoordinates);
      // The result is positive when the second coordinate is larger.
      return secondIntValue - firstIntValue;
   }

   private float getWgs84Coordinates(int coordinates)
   {
      return (float)Math.Round(coordinates/(double)CoordinatesIntOffset, 9);
   }

   private int getIntCoordinates(double coordinates)
   {
      // This truncates toward zero, so 24.5000009 becomes 24500000.
      int longitude = (int)(coordinates * CoordinatesIntOffset);
      return longitude;
   }
   #region yes-yes-yes!!
#region IDisposable Members

   public void Dispose()
   {
      this.Dispose(true);
      GC.SuppressFinalize(this);
   }

   protected virtual void Dispose(bool disposing)
   {
      if (!this.isDisposed)
      {
         if (disposing) {
         }
         // release unmanaged resources
         if (this.fileStream != null)
            this.fileStream.Close();

         if (this.binaryReader != null)
            this.binaryReader.Close();

         if (this.binaryWriter != null)
            this.binaryWriter.Close();

         this.isDisposed = true;
      }
   }

   ~BinaryFile()
   {
      Dispose(false);
   }
#endregion
#endregion
}

/// <summary>
/// A class that contains a list of OSM primitives
/// and renderig associated informaion 
/// </summary>
public class TileBlock
{
   public List<OsmWay> Ways
   {
      get { return this.ways; }
      set { this.ways = value; }
   }

   public List<OsmNode> Nodes
   {
      get { return this.nodes; }
      set { this.nodes = value; }
   }

   public List<object> Relationships
   {
      get {return this.relationships; }
      set { this.relationships = value; }
   }

   private List<OsmWay> ways;
   private List<OsmNode> nodes;
   private List<object> relationships;

   /// <summary>
   /// Relationships is left null.
   /// </summary>
   public TileBlock()
   {
      this.Ways = new List<OsmWay>();
      this.Nodes = new List<OsmNode>();
   }
}
}
