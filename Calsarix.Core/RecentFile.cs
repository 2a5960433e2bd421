/*
 * Holds what the application remembers about one recently opened file, including its format and
 * last map view.
 */
namespace Calsarix.Core
{
    using System;
	using Calsarix.Contracts;
    using Calsarix.Library.Navigation;

    class RecentFile : IRecentFile
	{
		public DateTime LastOpen { get; set; }

		public string FileName { get; set; }

		public string Format { get; set; }

		public Wgs84 LastCoordinates { get; set; }

		public byte LastZoomLevel { get; set; }
	}
}
