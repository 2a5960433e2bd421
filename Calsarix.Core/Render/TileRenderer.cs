/*
 * Draws one map tile into an offscreen bitmap and then paints that bitmap onto a control. A pass
 * begins with RenderOpen, which stores the tile origin, size and zoom and clears the queued
 * elements. The Render methods then queue ids with coordinates, style and text, skipping ids
 * already queued in the pass. RenderClose replaces the bitmap, draws the queued elements onto it
 * and refreshes the control, and RenderBuffer copies the finished bitmap onto whatever Graphics
 * the caller paints with. Coordinates become tile pixels by projecting to screen pixels at the
 * stored zoom and subtracting the tile's top-left corner.
 */
namespace Calsarix.Core.Render
{
    using Calsarix.Library;
    using Calsarix.Library.Geometry;
    using Calsarix.Library.Navigation;
    using Calsarix.Library.Style;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Windows.Forms;

    class TileRenderer
    {
        #region Property
        /// <summary>
        /// Holds the result of the last RenderClose; it is null until the first pass has finished,
        /// and each later pass disposes the old bitmap and replaces it.
        /// </summary>
        public Bitmap Buffer
        {
            get { return backBuffer; }
        }
        #endregion
        #region Field
        /// <summary>
        /// Zoom, top-left corner and tile size are set by RenderOpen; every coordinate conversion
        /// and the bitmap size in the next RenderClose read them.
        /// </summary>
        byte zoomLevel;
        int topLeftX;
        int topLeftY;
        public int tileWidth;
        public int tileHeight;

        /// <summary>
        /// Graphics of the bitmap being drawn; it is assigned and disposed inside draw, so the
        /// quality setters and the draw helpers act on it only during that call.
        /// </summary>
        Graphics drawingArea;
        Bitmap backBuffer;

        /// <summary>
        /// Ids queued since the last RenderOpen; HashSet.Add returns false for a repeat, which
        /// keeps an element requested more than once in a pass from being drawn twice.
        /// </summary>
        HashSet<uint> renderedElements;
        Control mapControl;

        /// <summary>
        /// Elements queued for the current pass, sorted just before drawing.
        /// </summary>
        RenderCollection renderLayers = new RenderCollection();
        #endregion

        public TileRenderer(Control mapControl)
        {
            this.mapControl = mapControl;
            renderedElements = new HashSet<uint>();
        }

        /// <summary>
        /// Must be called before queuing elements: clearing both collections here starts an empty
        /// pass, and the stored values decide the pixel mapping used later.
        /// </summary>
        public void RenderOpen(int topLeftX, int topLeftY, int tileWidth, int tileHeight, byte zoomLevel)
        {
            renderedElements.Clear();
            this.topLeftX = topLeftX;
            this.topLeftY = topLeftY;
            this.tileWidth = tileWidth;
            this.tileHeight = tileHeight;
            this.zoomLevel = zoomLevel;
            renderLayers.Clear();
        }
        public void RenderClose(int offsetX, int offsetY)
        {
            // The bitmap is rebuilt at the current tile size before drawing, so a size change
            // between passes needs no extra step.
            createBackBuffer();
            draw();
            mapControl.InvokeIfRequired(m => { m.Refresh(); });
        }
        public void RenderBuffer(Graphics graphics, int offsetX, int offsetY)
        {
            if (backBuffer != null)
            {
                // Draws at the bitmap's pixel size with no scaling; nothing is drawn before the
                // first pass completes.
                graphics.DrawImageUnscaled(backBuffer, offsetX, offsetY);
            }
        }
        public void RenderBuffer(Graphics graphics, int offsetX, int offsetY, float scale)
        {
            if (scale == 1f) RenderBuffer(graphics, offsetX, offsetY);
            if (backBuffer != null)
            {
                // The scaled size is the bitmap size times scale, e.g. a 256 by 256 bitmap at
                // scale 1.5 is drawn as 384 by 384 starting at the offset.
                float newWidth = backBuffer.Width * scale;
                float newHeight = backBuffer.Height * scale;
                graphics.DrawImage(backBuffer, offsetX, offsetY, newWidth, newHeight);
            }
        }
        public void Render(uint id, List<Wgs84> points, StyleSheet style, string text)
        {
            // Only the first request for an id in a pass is kept; later calls with the same id are
            // ignored even if their points or style differ.
            if (renderedElements.Add(id)) renderLayers.Add(id, points, style, text);
        }
        public void SetHighSpeed()
        {
            // Favours speed over smoothness for the Graphics of the pass in progress; the page
            // unit stays pixels so pen widths keep meaning pixels.
            drawingArea.SmoothingMode = SmoothingMode.HighSpeed;
            drawingArea.PixelOffsetMode = PixelOffsetMode.HighSpeed;
            drawingArea.CompositingQuality = CompositingQuality.HighSpeed;
            drawingArea.PageUnit = GraphicsUnit.Pixel;
        }
        public void SetHighQuality()
        {
            // Antialiased drawing, which draw selects at the start of each pass.
            drawingArea.SmoothingMode = SmoothingMode.AntiAlias;
            drawingArea.PixelOffsetMode = PixelOffsetMode.Default;
            drawingArea.CompositingQuality = CompositingQuality.Default;
            drawingArea.PageUnit = GraphicsUnit.Pixel;
        }

        internal void Render(uint id, Wgs84 coordinates, StyleSheet style, string text)
        {
            // A single coordinate is wrapped in a one-item list so points and lines share the same
            // queue.
            if (renderedElements.Add(id)) renderLayers.Add(id, new List<Wgs84>() { coordinates }, style, text);
        }

        internal void RenderDynamic(uint id, Wgs84 coordinates, StyleSheet style, string text)
        {
            if (renderedElements.Add(id)) renderLayers.Add(id, new List<Wgs84>() { coordinates }, style, text);
        }

        void createBackBuffer()
        {
            if (backBuffer != null) backBuffer.Dispose();
            // 32 bits per pixel with premultiplied alpha, sized from the tile width and height
            // given to RenderOpen.
            backBuffer = new Bitmap(tileWidth, tileHeight, PixelFormat.Format32bppPArgb);
        }
        void draw()
        {
            using (drawingArea = Graphics.FromImage(backBuffer))
            {
                // The comparer decides the drawing order; each element drawn later paints over
                // those drawn before it.
                renderLayers.Sort(new RenderCollectionComparer());
                SetHighQuality();
                // The background fill comes before any element so it never covers them.
                drawBackground();
                for (int i = 0; i < renderLayers.Count; i++)
                {
                    // Elements without a style are sent to drawPolyline, whose no-style branch
                    // draws a thin gray line; the Target switch below needs a style to read.
                    if (renderLayers[i].Style == null)
                    {
                            drawPolyline(renderLayers[i], renderLayers[i].IsCasing);
                            continue;
                    }
                    // Targets other than way, node and area are not drawn.
                    switch (renderLayers[i].Style.Target)
                    {
                        case MapElement.Way:
                            // IsCasing picks between the border stroke and the line itself for the
                            // same way.
                            drawPolyline(renderLayers[i], renderLayers[i].IsCasing);
                            break;
                        case MapElement.Node:
                            drawNode(renderLayers[i]);
                            break;
                        case MapElement.Area:
                            drawPolygon(renderLayers[i]);
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Draw node symbol and text
        /// </summary>
        /// <param name="renderPair"></param>
        private void drawNode(RenderPair renderPair)
        {
            //draw text
            if (!string.IsNullOrEmpty(renderPair.Text) && renderPair.Style.TextTemplate != null)
            {
                // Text and symbol both sit at the first point; the text is drawn first, so the
                // symbol covers it where they overlap.
                drawText(renderPair.Text, wgs84ToPoint(renderPair.Points[0]), renderPair.Style);
            }
            //draw symbol
            if (renderPair.Style.SymbolTemplate != null)
            {
                PointF[] symbol = SymbolFactory.Create(renderPair.Style.SymbolTemplate.Type, wgs84ToPoint(renderPair.Points[0]), renderPair.Style.SymbolTemplate.Size);
                using (Pen borderStyle = new Pen(renderPair.Style.SymbolTemplate.Color, 1))
                {
                    // A null result from SymbolFactory leads to a filled circle of the template
                    // size instead of a shape outline.
                    if (symbol == null)
                    {
                        //draw circle
                        drawCircle(borderStyle, renderPair.Style.SymbolTemplate.BackgroundColor, wgs84ToPoint(renderPair.Points[0]), renderPair.Style.SymbolTemplate.Size);
                    }
                    else
                        drawGeometry(borderStyle, symbol, renderPair.Style.SymbolTemplate.BackgroundColor);
                }
            }
        }
        private void drawText(string text, PointF position, StyleSheet style)
        {
            using (StringFormat sf = StringFormat.GenericTypographic)
            using (Pen outlinePen = new Pen(Color.White, 2))
            {
                using (FontFamily fontFamily = new FontFamily("Segoe UI"))
                using (Font font = new Font(fontFamily, style.TextTemplate.FontSize, System.Drawing.FontStyle.Bold, GraphicsUnit.Pixel))
                {
                    // Centres the text on the position, e.g. a measured text of 40 by 12 at (100,
                    // 50) starts at (80, 44).
                    SizeF textSize = drawingArea.MeasureString(text, font);
                    PointF textCenter = new PointF(position.X - textSize.Width / 2, position.Y - textSize.Height / 2);
                    using (GraphicsPath graphPath = new GraphicsPath())
                    {
                        // The text is first traced as a path and stroked with a 2 pixel white pen,
                        // giving a white outline around each glyph.
                        graphPath.AddString(text, font.FontFamily, (int)System.Drawing.FontStyle.Bold, font.Size, textCenter, sf);
                        drawingArea.DrawPath(outlinePen, graphPath);
                    }

                    // The filled text is then drawn over that outline, one pixel lower than the
                    // path.
                    textCenter = new PointF(position.X - textSize.Width / 2, position.Y + 1 - textSize.Height / 2);
                    drawingArea.DrawString(text, font, style.TextTemplate.Color, textCenter, sf);
                }
            }
        }
        private void drawPolyline(RenderPair renderPair, bool isCasing)
        {
            if (isCasing)
            {
                // The casing width comes from the style for the current zoom; a zero width means
                // no casing at this zoom, and nothing is drawn.
                double casingWidth = StyleHelper.GetWidth(renderPair.Style.PolylineTemplate.Casing, zoomLevel);
                if (casingWidth == 0d) return;
                using (Pen borderStyle = createPen(renderPair.Style.PolylineTemplate.BorderColor, (float)casingWidth))
                {
                    drawGeometry(borderStyle, renderPair.Points);
                }
            }
            else if (renderPair.Style != null)
            {
                // The same rule holds for the line itself: a zero width skips it, and the style's
                // dash array, if present, becomes the pen's dash pattern.
                double width = StyleHelper.GetWidth(renderPair.Style.PolylineTemplate.Width, zoomLevel);
                if (width == 0d) return;
                using (Pen style = createPen(renderPair.Style.PolylineTemplate.Color, (float)width, renderPair.Style.PolylineTemplate.Dashes))
                {
                    drawGeometry(style, renderPair.Points);
                }
            }
            else
            {
                //daw unnoun line(only polyline no style)
                using (Pen style = new Pen(Brushes.Gray, 0.8f))
                {
                    drawGeometry(style, renderPair.Points);
                }
            }
        }
        private void drawPolygon(RenderPair renderPair)
        {
            if (renderPair.Style != null)
            {
                // The border width comes from the style for the current zoom, and the polygon is
                // filled with the template color before its border is drawn.
                double borderWidth = StyleHelper.GetWidth(renderPair.Style.PolygonTemplate.BorderWidth, zoomLevel);
                using (Pen style = createPen(renderPair.Style.PolygonTemplate.BorderColor, (float)borderWidth))
                {
                    drawGeometry(style, renderPair.Points, renderPair.Style.PolygonTemplate.Color);
                }
            }
            else
            {
                //draw unnound polygon(no style)
                drawGeometry(new Pen(Brushes.Gray, 0.8f), renderPair.Points, null);
            }
        }
        private void drawBackground()
        {
            drawingArea.Clear(StyleHelper.CreateColor("#efefda"));
        }

        private Pen createPen(Brush brush, float thickness)
        {
            return createPen(brush, thickness, null);
        }
        private Pen createPen(Brush brush, float thickness, float[] dashes)
        {
            // A null brush gives a null pen, which the polygon and circle helpers treat as no
            // outline.
            if (brush == null) return null;
            // Round joins keep wide lines from showing sharp spikes at corners.
            Pen result = new Pen(brush)
            {
                Width = thickness,
                LineJoin = LineJoin.Round
            };
            if (dashes != null) result.DashPattern = dashes;
            return result;
        }
        private void drawGeometry(Pen strokePen, List<Wgs84> coordinates, Brush fillColor)
        {
            // Converts every coordinate except the last one, e.g. five stored coordinates give a
            // four-corner polygon; DrawPolygon closes the shape back to the first point itself.
            PointF[] points = new PointF[coordinates.Count - 1];
            for (int i = 0; i < coordinates.Count - 1; i++)
            {
                points[i] = wgs84ToPoint(coordinates[i]);
            }
            drawGeometry(strokePen, points, fillColor);
        }
        private void drawGeometry(Pen strokePen, PointF[] points, Brush fillColor)
        {
            // Fewer than three corners cannot form an area, so nothing is filled or outlined.
            if (points.Length < 3) return;
            if (fillColor != null)
                drawingArea.FillPolygon(fillColor, points);
            if (strokePen != null)
                drawingArea.DrawPolygon(strokePen, points);
        }
        private void drawGeometry(Pen pen, List<Wgs84> coordinates)
        {
            // At low zoom only every n-th coordinate is kept: every fifth at zoom 8 or below,
            // every fourth at 9, every third at 10, and all of them above 10.
            int skipAtOnce = 1;
            if (zoomLevel <= 8) skipAtOnce = 5;
            else if (zoomLevel <= 9) skipAtOnce = 4;
            else if (zoomLevel <= 10) skipAtOnce = 3;

            PointF[] points;
            // The kept count is Count divided by the step, rounded up; e.g. 12 coordinates at zoom
            // 8 give 3 points, taken from coordinates 0, 5 and 11. With no more coordinates than
            // the step, only the first and last are used.
            if (coordinates.Count > skipAtOnce)
                points = new PointF[(int)Math.Ceiling((double)coordinates.Count / (double)skipAtOnce)];
            else
                points = new PointF[2];
            if (points.Length < 2) return;
            for (int i = 0; i < points.Length - 1; i++)
            {
                points[i] = wgs84ToPoint(coordinates[i * skipAtOnce]);
            }
            // The last slot takes the final coordinate, so the line still ends where the way ends
            // even when the step skips it.
            points[points.Length - 1] = wgs84ToPoint(coordinates[coordinates.Count - 1]);
            drawGeometry(pen, points);
        }
        private void drawGeometry(Pen pen, PointF[] points)
        {
            // DrawLines needs at least two points.
            if (points.Length > 1)
                drawingArea.DrawLines(pen, points);
        }

        private void drawCircle(Pen pen, Brush fillColor, PointF center, float diameter)
        {
            // The circle is centred on the point by moving its bounding box up and left by half
            // the diameter.
            if (fillColor != null)
                drawingArea.FillEllipse(fillColor, center.X - diameter / 2, center.Y - diameter / 2, diameter, diameter);
            if (pen != null)
                drawingArea.DrawEllipse(pen, center.X - diameter / 2, center.Y - diameter / 2, diameter, diameter);
        }
        
        private PointF wgs84ToPoint(Wgs84 coordinates)
        {
            // Projects to screen pixels at the pass zoom and subtracts the tile's top-left corner,
            // e.g. screen (1300, 900) with top-left (1024, 768) becomes (276, 132) inside the
            // tile.
            Calsarix.Library.Geometry.Point point = TileSystem.Wgs84ToScreenPoint(coordinates, zoomLevel);
            PointF result = new PointF((float)point.X - topLeftX, (float)point.Y - topLeftY);
            return result;
        }
    }
}
