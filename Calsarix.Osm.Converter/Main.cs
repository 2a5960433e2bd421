/*
 * Starts GTK, shows the conversion window and ends the program's main loop when it closes.
 */
using System;
using Gtk;

namespace Calsarix.Osm.Converter
{
	class MainClass
	{
		public static void Main (string[] args)
		{
			Application.Init ();
			ConvertWindow win = new ConvertWindow ();
			win.Show ();
			win.DeleteEvent += (o, a) => Application.Quit ();
			Application.Run ();
		}
	}
}
