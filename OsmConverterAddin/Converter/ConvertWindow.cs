/*
 * A GTK window that converts a chosen OSM XML file into the binary format by driving a Converter.
 * Build creates and packs the widgets, and the constructor then wires the two buttons. Convert
 * creates a fresh Converter, initializes it with both chosen paths and starts the conversion in
 * the background. Progress and completion callbacks arrive from that background work and are sent
 * to the GTK main loop before they touch widgets. The converter field is shared by both handlers,
 * so Cancel acts only on the run that Convert last started.
 */
using System;
using Gtk;

namespace Calsarix.Osm.Converter
{
	public class ConvertWindow : Gtk.Window
	{
		private Gtk.VBox vbox1;
		private Gtk.Label statusLabel;
		private Gtk.VPaned vpaned4;
		private Gtk.VBox vbox2;
		private Gtk.Label sourceLabel;
		private Gtk.FileChooserButton sourceFileChooserButton;
		private Gtk.Label destinationLabel;
		private Gtk.FileChooserButton destinationFileChooserButton;
		private Gtk.ProgressBar convertProgressBar;
		private Gtk.HBox hbox1;
		private Gtk.Button convertButton;
		private Gtk.Button cancelButton;

		/// <summary>
		/// Builds the widget tree from the top down: the status label, a pane holding the source
		/// label and chooser, the destination label and chooser, the progress bar and the button
		/// row. Each BoxChild position fixes the order within its box.
		/// </summary>
		protected virtual void Build ()
		{
			Stetic.Gui.Initialize (this);
			// Widget Calsarix.Osm.Converter.ConvertWindow
			this.Name = "Calsarix.Osm.Converter.ConvertWindow";
			this.Title = Mono.Unix.Catalog.GetString ("ConvertWindow");
			this.WindowPosition = Gtk.WindowPosition.CenterOnParent;
			this.BorderWidth = ((uint)(9));
			// Container child Calsarix.Osm.Converter.ConvertWindow.Gtk.Container+ContainerChild
			this.vbox1 = new Gtk.VBox ();
			this.vbox1.Name = "vbox1";
			this.vbox1.Spacing = 6;
			// Container child vbox1.Gtk.Box+BoxChild
			this.statusLabel = new Gtk.Label ();
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Xalign = 0F;
			this.statusLabel.LabelProp = Mono.Unix.Catalog.GetString ("label1");
			this.vbox1.Add (this.statusLabel);
			// The box indexer returns the packing record for a child; Expand and Fill set to false
			// keep the label at its natural height.
			Gtk.Box.BoxChild w1 = ((Gtk.Box.BoxChild)(this.vbox1 [this.statusLabel]));
			w1.Position = 0;
			w1.Expand = false;
			w1.Fill = false;
			// Container child vbox1.Gtk.Box+BoxChild
			this.vpaned4 = new Gtk.VPaned ();
			this.vpaned4.CanFocus = true;
			this.vpaned4.Name = "vpaned4";
			this.vpaned4.Position = 23;
			// Container child vpaned4.Gtk.Paned+PanedChild
			this.vbox2 = new Gtk.VBox ();
			this.vbox2.Name = "vbox2";
			this.vbox2.Spacing = 6;
			// Container child vbox2.Gtk.Box+BoxChild
			this.sourceLabel = new Gtk.Label ();
			this.sourceLabel.Name = "sourceLabel";
			this.sourceLabel.Xalign = 0F;
			this.sourceLabel.LabelProp = Mono.Unix.Catalog.GetString ("label3");
			this.vbox2.Add (this.sourceLabel);
			Gtk.Box.BoxChild w2 = ((Gtk.Box.BoxChild)(this.vbox2 [this.sourceLabel]));
			w2.Position = 0;
			w2.Expand = false;
			w2.Fill = false;
			// Container child vbox2.Gtk.Box+BoxChild
			this.sourceFileChooserButton = new Gtk.FileChooserButton (Mono.Unix.Catalog.GetString ("Select A File"), Gtk.FileChooserAction.Open);
			this.sourceFileChooserButton.Name = "sourceFileChooserButton";
			this.vbox2.Add (this.sourceFileChooserButton);
			Gtk.Box.BoxChild w3 = ((Gtk.Box.BoxChild)(this.vbox2 [this.sourceFileChooserButton]));
			w3.Position = 1;
			w3.Expand = false;
			w3.Fill = false;
			this.vpaned4.Add (this.vbox2);
			// Only the position is changed here, so the pane keeps the expand and fill that Add
			// gives by default and takes the window's spare height.
			this.vbox1.Add (this.vpaned4);
			Gtk.Box.BoxChild w5 = ((Gtk.Box.BoxChild)(this.vbox1 [this.vpaned4]));
			w5.Position = 1;
			// Container child vbox1.Gtk.Box+BoxChild
			this.destinationLabel = new Gtk.Label ();
			this.destinationLabel.Name = "destinationLabel";
			this.destinationLabel.Xalign = 0F;
			this.destinationLabel.LabelProp = Mono.Unix.Catalog.GetString ("label1");
			this.vbox1.Add (this.destinationLabel);
			Gtk.Box.BoxChild w6 = ((Gtk.Box.BoxChild)(this.vbox1 [this.destinationLabel]));
			w6.Position = 2;
			w6.Expand = false;
			w6.Fill = false;
			// Container child vbox1.Gtk.Box+BoxChild
			this.destinationFileChooserButton = new Gtk.FileChooserButton (Mono.Unix.Catalog.GetString ("Select A File"), Gtk.FileChooserAction.Open);
			this.destinationFileChooserButton.Name = "destinationFileChooserButton";
			this.vbox1.Add (this.destinationFileChooserButton);
			Gtk.Box.BoxChild w7 = ((Gtk.Box.BoxChild)(this.vbox1 [this.destinationFileChooserButton]));
			w7.Position = 3;
			w7.Expand = false;
			w7.Fill = false;
			// Container child vbox1.Gtk.Box+BoxChild
			this.convertProgressBar = new Gtk.ProgressBar ();
			this.convertProgressBar.Name = "convertProgressBar";
			this.vbox1.Add (this.convertProgressBar);
			Gtk.Box.BoxChild w8 = ((Gtk.Box.BoxChild)(this.vbox1 [this.convertProgressBar]));
			w8.Position = 4;
			w8.Expand = false;
			w8.Fill = false;
			w8.Padding = ((uint)(5));
			// Container child vbox1.Gtk.Box+BoxChild
			this.hbox1 = new Gtk.HBox ();
			this.hbox1.Name = "hbox1";
			this.hbox1.Spacing = 6;
			// Container child hbox1.Gtk.Box+BoxChild
			this.convertButton = new Gtk.Button ();
			this.convertButton.CanFocus = true;
			this.convertButton.Name = "convertButton";
			this.convertButton.UseUnderline = true;
			this.convertButton.BorderWidth = ((uint)(2));
			this.convertButton.Label = Mono.Unix.Catalog.GetString ("Convert");
			this.hbox1.Add (this.convertButton);
			Gtk.Box.BoxChild w9 = ((Gtk.Box.BoxChild)(this.hbox1 [this.convertButton]));
			w9.Position = 0;
			w9.Expand = false;
			w9.Fill = false;
			// Container child hbox1.Gtk.Box+BoxChild
			this.cancelButton = new Gtk.Button ();
			this.cancelButton.CanFocus = true;
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.UseUnderline = true;
			this.cancelButton.BorderWidth = ((uint)(2));
			this.cancelButton.Label = Mono.Unix.Catalog.GetString ("Cancel");
			this.hbox1.Add (this.cancelButton);
			Gtk.Box.BoxChild w10 = ((Gtk.Box.BoxChild)(this.hbox1 [this.cancelButton]));
			w10.Position = 2;
			w10.Expand = false;
			w10.Fill = false;
			this.vbox1.Add (this.hbox1);
			Gtk.Box.BoxChild w11 = ((Gtk.Box.BoxChild)(this.vbox1 [this.hbox1]));
			w11.Position = 5;
			w11.Expand = false;
			w11.Fill = false;
			this.Add (this.vbox1);
			// ShowAll makes every nested widget visible in one call, so none of the widgets above
			// needs its own Show.
			if ((this.Child != null)) {
				this.Child.ShowAll ();
			}
			this.DefaultWidth = 400;
			this.DefaultHeight = 300;
			this.Show ();
		}

		/// <summary>
		/// Null until the first Convert click, then replaced by a new instance for each conversion
		/// that starts.
		/// </summary>
		private Converter converter;

		public ConvertWindow () :
				base (Gtk.WindowType.Toplevel)
		{
			// Build must run first because it creates the buttons; subscribing before it would
			// dereference null fields.
			this.Build ();
			this.convertButton.Clicked += this.convertButton_Clicked;
			this.cancelButton.Clicked += this.cancelButton_Clicked;
		}

		private void convertButton_Clicked (object sender, EventArgs e)
		{
			// A click while a conversion is still running is ignored, so the running converter is
			// never replaced.
			if (this.converter != null && this.converter.IsInProgress)
				return;
			this.converter = new Converter ();
			try {
				// Initialize throws FileNotFoundException when the source path does not exist;
				// when no file is chosen, Filename is null and File.Exists returns false, so the
				// error message is shown. Other exceptions are not caught here.
				this.converter.Initialize (this.sourceFileChooserButton.Filename, this.destinationFileChooserButton.Filename);
			} catch (System.IO.FileNotFoundException ex) {
				this.statusLabel.LabelProp = ex.Message;
				return;
			}
			this.statusLabel.LabelProp = Mono.Unix.Catalog.GetString ("Converting...");
			this.convertProgressBar.Fraction = 0;
			// The call returns at once and the work runs in the background. The clamp keeps the
			// bar full if the reported percentages add up past 100; for example, 104 gives 1.04,
			// which becomes 1.
			this.converter.ConvertToBinary (
				percent => Gtk.Application.Invoke ((s, a) => this.convertProgressBar.Fraction = Math.Min (1, percent / 100)),
				cancelled => Gtk.Application.Invoke ((s, a) => this.showCompleted (cancelled)));
		}

		/// <summary>
		/// The flag is true when the run was cancelled and also when it failed, so a failure is
		/// reported as a cancellation.
		/// </summary>
		private void showCompleted (bool cancelled)
		{
			// After a cancellation the bar stays at the last reported fraction.
			if (!cancelled)
				this.convertProgressBar.Fraction = 1;
			this.statusLabel.LabelProp = Mono.Unix.Catalog.GetString (cancelled ? "Conversion cancelled." : "Conversion finished.");
		}

		private void cancelButton_Clicked (object sender, EventArgs e)
		{
			// Cancel only asks the running background work to stop; the completion callback later
			// updates the status label.
			if (this.converter != null && this.converter.IsInProgress)
				this.converter.CancelConversion ();
		}
	}
}
