/*
 * Empty 55×193 user control with designer-style setup. Dispose releases the designer components
 * container, which stays null because InitializeComponent creates no components.
 */
namespace Calsarix.Core.Controls
{
    using System.Windows.Forms;

    public class ZoomControl : UserControl
    {
        private System.ComponentModel.IContainer components = null;

        public ZoomControl()
        {
            this.InitializeComponent();
        }
    
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
      
            base.Dispose(disposing);
        }
        
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ZoomControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ZoomControl";
            this.Size = new System.Drawing.Size(55, 193);
            this.ResumeLayout(false);
        }
    }
}
