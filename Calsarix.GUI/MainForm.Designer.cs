namespace Calsarix.WinForm
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.lowerLayoutSplitContainer = new System.Windows.Forms.SplitContainer();
            this.upperLayoutSplitContainer = new System.Windows.Forms.SplitContainer();
            this.zoomLevelLabel = new System.Windows.Forms.Label();
            this.zoomOutButton = new System.Windows.Forms.Button();
            this.zoomInButton = new System.Windows.Forms.Button();
            this.lowerLayoutSplitContainer.Panel1.SuspendLayout();
            this.lowerLayoutSplitContainer.SuspendLayout();
            this.upperLayoutSplitContainer.Panel2.SuspendLayout();
            this.upperLayoutSplitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // lowerLayoutSplitContainer
            // 
            this.lowerLayoutSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lowerLayoutSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.lowerLayoutSplitContainer.IsSplitterFixed = true;
            this.lowerLayoutSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.lowerLayoutSplitContainer.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.lowerLayoutSplitContainer.Name = "lowerLayoutSplitContainer";
            this.lowerLayoutSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // lowerLayoutSplitContainer.Panel1
            // 
            this.lowerLayoutSplitContainer.Panel1.Controls.Add(this.upperLayoutSplitContainer);
            this.lowerLayoutSplitContainer.Panel2MinSize = 23;
            this.lowerLayoutSplitContainer.Size = new System.Drawing.Size(784, 442);
            this.lowerLayoutSplitContainer.SplitterDistance = 418;
            this.lowerLayoutSplitContainer.SplitterWidth = 1;
            this.lowerLayoutSplitContainer.TabIndex = 0;
            // 
            // upperLayoutSplitContainer
            // 
            this.upperLayoutSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.upperLayoutSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.upperLayoutSplitContainer.IsSplitterFixed = true;
            this.upperLayoutSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.upperLayoutSplitContainer.Name = "upperLayoutSplitContainer";
            // 
            // upperLayoutSplitContainer.Panel2
            // 
            this.upperLayoutSplitContainer.Panel2.Controls.Add(this.zoomLevelLabel);
            this.upperLayoutSplitContainer.Panel2.Controls.Add(this.zoomOutButton);
            this.upperLayoutSplitContainer.Panel2.Controls.Add(this.zoomInButton);
            this.upperLayoutSplitContainer.Panel2.Padding = new System.Windows.Forms.Padding(0, 5, 5, 0);
            this.upperLayoutSplitContainer.Size = new System.Drawing.Size(784, 418);
            this.upperLayoutSplitContainer.SplitterWidth = 1;
            this.upperLayoutSplitContainer.TabIndex = 0;
            // 
            // zoomLevelLabel
            // 
            this.zoomLevelLabel.AutoSize = true;
            this.zoomLevelLabel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.zoomLevelLabel.Location = new System.Drawing.Point(10, 37);
            this.zoomLevelLabel.Name = "zoomLevelLabel";
            this.zoomLevelLabel.Size = new System.Drawing.Size(35, 13);
            this.zoomLevelLabel.TabIndex = 2;
            this.zoomLevelLabel.Text = "label1";
            // 
            // zoomOutButton
            // 
            this.zoomOutButton.BackColor = System.Drawing.Color.WhiteSmoke;
            this.zoomOutButton.Location = new System.Drawing.Point(7, 57);
            this.zoomOutButton.Name = "zoomOutButton";
            this.zoomOutButton.Size = new System.Drawing.Size(25, 23);
            this.zoomOutButton.TabIndex = 1;
            this.zoomOutButton.Text = "-";
            this.zoomOutButton.UseVisualStyleBackColor = false;
            this.zoomOutButton.Click += new System.EventHandler(this.zoomOutButton_Click);
            // 
            // zoomInButton
            // 
            this.zoomInButton.BackColor = System.Drawing.Color.WhiteSmoke;
            this.zoomInButton.Location = new System.Drawing.Point(7, 8);
            this.zoomInButton.Name = "zoomInButton";
            this.zoomInButton.Size = new System.Drawing.Size(25, 23);
            this.zoomInButton.TabIndex = 0;
            this.zoomInButton.Text = "+";
            this.zoomInButton.UseVisualStyleBackColor = false;
            this.zoomInButton.Click += new System.EventHandler(this.zoomInButton_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.ClientSize = new System.Drawing.Size(784, 442);
            this.Controls.Add(this.lowerLayoutSplitContainer);
            this.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "MainForm";
            this.Text = "Calsarix.net";
            this.lowerLayoutSplitContainer.Panel1.ResumeLayout(false);
            this.lowerLayoutSplitContainer.ResumeLayout(false);
            this.upperLayoutSplitContainer.Panel2.ResumeLayout(false);
            this.upperLayoutSplitContainer.Panel2.PerformLayout();
            this.upperLayoutSplitContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer lowerLayoutSplitContainer;
        private System.Windows.Forms.SplitContainer upperLayoutSplitContainer;
        private System.Windows.Forms.Button zoomInButton;
        private System.Windows.Forms.Button zoomOutButton;
        private System.Windows.Forms.Label zoomLevelLabel;
    }
}
