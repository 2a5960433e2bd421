namespace Calsarix.Library
{
    using System;

    /// <summary>
    /// Structure for map tile coordinates.
    /// </summary>
    public struct MapTile : IComparable<MapTile>
    {
        int x;

        public int X
        {
            get { return x; }
            set { x = value; }
        }

        int y;

        public int Y
        {
            get { return y; }
            set { y = value; }
        }

        byte levelOfDetail;

        public byte LevelOfDetail
        {
            get { return levelOfDetail; }
            set { levelOfDetail = value; }
        }

        /// <summary>
        /// Initializes a new instance of the MapTile struct.
        /// </summary>
        /// <param name="x">X coordinate.</param>
        /// <param name="y">Y coordinate.</param>
        public MapTile(int x, int y)
        {
            // The two-argument constructor leaves the level of detail at 0.
            this.levelOfDetail = 0;
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Initializes a new instance of the MapTile struct.
        /// </summary>
        /// <param name="x">X coordinate.</param>
        /// <param name="y">Y coordinate.</param>
        /// <param name="levelOfDetail">Level of detail.</param>
        public MapTile(int x, int y, byte levelOfDetail)
        {
            this.levelOfDetail = levelOfDetail;
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Overrides method ToString.
        /// </summary>
        /// <returns>Tile coordinates.</returns>
        public override string ToString()
        {
            // LevelOfDetail is not included in the text, so tiles at different levels print the
            // same.
            return string.Format("Tile: {0}, {1}", X, Y);
        }

        #region IComparable<MapTile> Members

        /// <summary>
        /// Implementation of comparing operator.
        /// </summary>
        /// <param name="other">Tile for comparison.</param>
        /// <returns>1, -1 or 0 according result of comparing by X or Y value.</returns>
        public int CompareTo(MapTile other)
        {
            // Orders by Y first, then by X, so sorting gives row-major order: (5, 1) sorts before
            // (0, 2), and (0, 2) before (1, 2). LevelOfDetail is ignored, so (3, 4) at level 2 and
            // (3, 4) at level 7 compare equal.
            if (Y < other.Y) return -1;
            else if (Y > other.Y) return 1;
            else
            {
                if (X < other.X) return -1;
                else if (X > other.X) return 1;
                else return 0;
            }
        }
        #endregion
    }
}
