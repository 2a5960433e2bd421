using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using System.ComponentModel;
using System.IO;
using System.Linq;

using Calsarix.Contracts;
using Calsarix.Library;
using Calsarix.Library.Navigation;
using Calsarix.Library.Style;

#pragma warning disable 3008, 3009

namespace Calsarix.Osm
{
   /// <summary>
   /// OSM map extension
   /// </summary>
   [Export(typeof(IExtension))]
   public class OsmExtension : IExtension
   {
      [Import]
      private IRenderService renderService = null;

      [Import]
      private IApplicationService applicationService = null;

      [Import]
      private IDialogService dialogService = null;

      /// <summary>
      /// Style file name
      /// </summary>
      public const string DefaultStyle = "touristStyle.xml";

      /// <summary>
      /// The greatest zoom level supported in OSM format
      /// </summary>
      public const byte MaxZoomLevel = 18;

      // Default string to render on the background until the map is loaded
      private const string LoadingMapString = "Loading map...";

      // the size of the Bing map tile (tiles are sqare)
      private const int TileSize = 256;

      // BinaryFile object
      private BinaryFile binaryFile;

      // Map tiles on certain zoom (indexed as (tile location << 5) + zoomLevel)
      private Dictionary<long, uint> partialIndex;

      // Style elements
      private StyleDocument<Attribute> styleDocument;

      /// <summary>
      /// This method will execute as soon as the extension is loaded
      /// </summary>
      public void Initialize()
      {
      }

      /// <summary>
      /// This method will execute as soon as the extension is unloaded (generally, when app closes)
      /// </summary>
      public void Unload()
      {
      }

      [Export("OsmOpenMapHandler", typeof(Action<string>))]
      public void OpenMap(string filePath)
      {
         // Reading the file and the style runs on a worker thread so the caller is not blocked.
         // The fields are set there and read only after RunWorkerCompleted.
         BackgroundWorker actionWorker = new BackgroundWorker();
         actionWorker.DoWork += (sender, e) => {
            binaryFile = new BinaryFile(filePath);
            partialIndex = binaryFile.ReadIndex();

            string styleFilePath = Path.Combine(
               applicationService.ApplicationRoot,  Path.Combine("Style", DefaultStyle));
            styleDocument = new StyleDocument<Attribute>(styleFilePath);
         };

         // Any exception thrown in DoWork arrives here through e.Error, not at RunWorkerAsync.
         actionWorker.RunWorkerCompleted += workerCompleted;
         actionWorker.RunWorkerAsync();
      }

      private void workerCompleted(object sender, RunWorkerCompletedEventArgs e)
      {
         // On error the message is shown and setMapArea is skipped, so no handler is attached for
         // a map that failed to load.
         if (e.Error != null)
            dialogService.ShowErrorDialog(e.Error.Message);
         else {
            this.setMapArea();
         }
      }

      // Measures current height and width of a screen
      // and decides which map tiles to render
      private void setMapArea()
      {
         // Each successful open adds one handler and CloseMap removes one, so opens and closes
         // must pair up or loadData runs more than once per change.
         renderService.ProjectionAreaChanged += new ProjectionAreaChangedEventHandler(RenderService_ProjectionAreaChanged);

         // If map is newly opened, set some default location and zoom level
         if(renderService.ZoomLevel <= 0)
         {
            // A default values to render the initial map
            renderService.ZoomLevel = 12;
            // center of the screen
            float latDelta = binaryFile.Header.MaxLatitude - binaryFile.Header.MinLatitude;
            float lonDelta = binaryFile.Header.MaxLongitude - binaryFile.Header.MinLongitude;
            // Centre of the file's bounds, e.g. latitudes 50 to 52 give 51.
            float currentMapLat = binaryFile.Header.MinLatitude + latDelta / 2;
            float currentMapLon = binaryFile.Header.MinLongitude + lonDelta / 2;

            // Longitude is passed first, latitude second.
            renderService.MapCenter = new Wgs84(currentMapLon, currentMapLat);
         }
         else
            this.loadData();
      }

      [Export("OsmCloseMapHandler", typeof(Action))]
      public void CloseMap()
      {
         // Release file for other extensions to read or write
         this.binaryFile.Dispose();
         this.partialIndex = null;
         this.styleDocument = null;
         // A new delegate instance still removes the one added in setMapArea, because delegates
         // compare equal by target and method.
         renderService.ProjectionAreaChanged -= new ProjectionAreaChangedEventHandler(RenderService_ProjectionAreaChanged);
      }


      // Get map data from the current projection area and represent it on a map
      private void loadData()
      {
         // a temporary collection to keep the most recent versions of osm primitives
         HashSet<uint> renderedObjectIds = new HashSet<uint>();

         HashSet<long> tileKeys;
         MapTile topLeftTile;
         int horizontalNumberOfTiles;
         int verticalNumberOfTiles;
         // Getting the list of needed tiles
         this.getQuadKeys(out tileKeys, out topLeftTile, out horizontalNumberOfTiles, out verticalNumberOfTiles);

#region rendering code
         // The region covers whole tiles, e.g. 5 tiles give 1280 px, so it can be larger than the
         // visible area.
         int screenWidth = horizontalNumberOfTiles * TileSize;
         int screenHeight = verticalNumberOfTiles * TileSize;
         // The origin is the top-left tile's pixel corner, e.g. tile X = 3 gives 768.
         renderService.RenderOpen(topLeftTile.X * TileSize, topLeftTile.Y * TileSize, screenWidth, screenHeight);

         // Going through all the needed tiles
         foreach (long quadKey in tileKeys) 
         {
            // Tiles with no index entry hold no data and are skipped.
            if(this.partialIndex.ContainsKey(quadKey))
            {
               TileBlock block = binaryFile.ReadTile(this.partialIndex[quadKey]);
               // Draw all the ways on this tile
               for(int elementIndex = 0; elementIndex < block.Ways.Count; elementIndex++)
               {
                  // Ways and nodes share one id set, so an object stored in several tiles is drawn
                  // once per load. A node whose id equals an already drawn way's id is skipped
                  // too.
                  if(renderedObjectIds.Add(block.Ways[elementIndex].Id))
                  {
                     // Determine the style properties of ways's background/line
                     StyleSheet styleSheet = styleDocument.GetStyle(block.Ways[elementIndex].Attributes);
                     // A way's text stays empty when it has no style, no text template, or the
                     // zoom is below the template's MinZoom.
                     string wayText = string.Empty;

                     // if text annotation style exist and visible
                     if(styleSheet != null && styleSheet.TextTemplate != null && styleSheet.TextTemplate.MinZoom <= renderService.ZoomLevel)
                     {
                        var wayName = styleSheet.TextTemplate.TagToUse;
                        wayText = AttributeHelper.GetValue(wayName,block.Ways[elementIndex].Attributes);
                     }
                     // styleSheet may be null here for ways. Only nodes get a fallback style.
                     renderService.RenderObject(
                           block.Ways[elementIndex].Id, block.Ways[elementIndex].Nodes, styleSheet, wayText);
                  }
               }
               // Draw all the nodes on this tile
               for(int elementIndex = 0; elementIndex < block.Nodes.Count; elementIndex++)
               {
                  if(renderedObjectIds.Add(block.Nodes[elementIndex].Id))
                  {
                     StyleSheet styleSheet = styleDocument.GetStyle(block.Nodes[elementIndex].Attributes);
                     // A node with no matching style takes the style of a fixed attribute, so
                     // styleSheet is used below without a null check.
                     if(styleSheet == null)
                        // add default node style if there is no appropriate information in xml
                        styleSheet = styleDocument.GetStyle(new Attribute(43, (byte)12));
                     string nodeText = string.Empty;
                     // Unlike way labels, node labels are not filtered by TextTemplate.MinZoom.
                     if(styleSheet.TextTemplate != null)
                     {
                        var nodeName = styleSheet.TextTemplate.TagToUse;
                        nodeText = AttributeHelper.GetValue(nodeName,block.Nodes[elementIndex].Attributes);
                     }
                     renderService.RenderObject(
                           block.Nodes[elementIndex].Id, block.Nodes[elementIndex].Coordinates, styleSheet, nodeText);
                  }
               }
            }
         }
         // Must pair with RenderOpen above.
         renderService.RenderClose();
#endregion
      }

      // Returns a set of quad keys for the current projection area
      // and some other information
      private void getQuadKeys(out HashSet<long> quadKeys, out MapTile topLeftTile, 
                               out int horizontalNumberOfTiles, out int verticalNumberOfTiles)
      {
         quadKeys = new HashSet<long>();
         topLeftTile = TileSystem.ScreenPointToTile(renderService.ProjectionArea.TopLeft);
         // Rounded up, e.g. a width of 1000 gives 3.9 and so 4 tiles.
         horizontalNumberOfTiles = (int)Math.Ceiling(renderService.ProjectionArea.Width / (double)TileSize);
         verticalNumberOfTiles = (int)Math.Ceiling(renderService.ProjectionArea.Height / (double)TileSize);

         // This is the width the counted tiles cover from the area's left edge. For example, tile
         // X = 3, 4 tiles and Left = 900 give 768 + 1024 - 900 = 892. That is less than a width of
         // 1000, so a fifth column is added.
         double correctionH = (topLeftTile.X) * TileSize + horizontalNumberOfTiles * TileSize - renderService.ProjectionArea.Left;
         double correctionV = (topLeftTile.Y) * TileSize + verticalNumberOfTiles * TileSize - renderService.ProjectionArea.Top;

         if(correctionH < renderService.ProjectionArea.Width)
            horizontalNumberOfTiles++;
         if (correctionV < renderService.ProjectionArea.Height)
            verticalNumberOfTiles++;

         // Columns i and rows j start at the top-left tile at the current zoom. The set drops any
         // repeated key.
         for (int i = 0; i < horizontalNumberOfTiles; i++)
            for (int j = 0; j < verticalNumberOfTiles; j++)
            {
               MapTile currentTile = new MapTile(topLeftTile.X + i, topLeftTile.Y + j, renderService.ZoomLevel);

               // loadData visits tiles in HashSet order, not row or column order.
               quadKeys.Add(TileSystem.ConvertToQuadKey(currentTile));
            }
      }

      // Update the rendered data when user zooms in or out, or simply moves map
      void RenderService_ProjectionAreaChanged(object sender, MapEventArgs e)
      {
         this.loadData();
      }
   }

   // Provides with different tags convertion to string
   internal static class AttributeHelper
   {
      // split attributes into key-value pairs 
      public static string GetValue(string key, List<Attribute> attributes)
      {
         string value = string.Empty;
         foreach(var attr in attributes)
         {
            // Each attribute's ToString is split on '='. The first attribute whose key matches
            // wins, and an empty string is returned when none does.
            string[] result = attr.ToString().Split('=');
            if(result[0] == key) {
               // Only the text between the first and second '=' is returned.
               value = result[1];
               break;
            }
         }
         return value;
      }
   }
}

namespace Calsarix.OsmAddin
{
   /// <summary>
   /// osmb/osm file format handler
   /// </summary>
   [Export(typeof(IFileFormatHandler))]
   public class OsmFormatHandler : IFileFormatHandler
   {
      public string FormatName {get; set;}
      public string[] FormatExtensions {get; set;}
      public string CurrentlyOpened {get; set;}
      public bool IsMapFormat {get; set;}
      /// <summary>
      /// These contract names must match the exports on OsmExtension.OpenMap and CloseMap exactly,
      /// or the imports are not satisfied.
      /// </summary>
      [Import("OsmOpenMapHandler", typeof(Action<string>))]
      public Action<string> Open {get; set;}
      [Import("OsmCloseMapHandler", typeof(Action))]
      public Action Close {get; set;}
 
      public OsmFormatHandler()
      {
         this.FormatName = "OSM binary format";
         this.FormatExtensions = new string[] { ".osmb" };
         this.IsMapFormat = true;
      }
   }
}
