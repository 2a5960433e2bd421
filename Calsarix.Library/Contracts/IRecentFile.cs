namespace Calsarix.Library.Contracts
{
	using System;

	/// <summary>
	/// Represents a recently opened file.
	/// </summary>
    public interface IRecentFile
    {
		/// <summary>
		/// Gets or sets the last time that the file was opened.
		/// </summary>
		DateTime LastOpen { get; set; }

		/// <summary>
		/// Gets or sets the path of the file.
		/// </summary>
		string FileName { get; set; }

		/// <summary>
		/// Gets or sets the application handler of file.
		/// </summary>
        string Format { get; set; }

        /// <summary>
        /// Gets or sets the last coordinates in Wgs84 coordinate system.
        /// </summary>
        Wgs84 LastCoordinates { get; set; }

        /// <summary>
        /// Gets or sets the last zoom level of the map.
        /// </summary>
        byte LastZoomLevel { get; set; }
    }
}
