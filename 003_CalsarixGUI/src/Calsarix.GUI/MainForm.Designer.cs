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
            this.label1 = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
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
            this.upperLayoutSplitContainer.Panel2.Controls.Add(this.label1);
            this.upperLayoutSplitContainer.Panel2.Controls.Add(this.button2);
            this.upperLayoutSplitContainer.Panel2.Controls.Add(this.button1);
            this.upperLayoutSplitContainer.Panel2.Padding = new System.Windows.Forms.Padding(0, 5, 5, 0);
            this.upperLayoutSplitContainer.Size = new System.Drawing.Size(784, 418);
            this.upperLayoutSplitContainer.SplitterWidth = 1;
            this.upperLayoutSplitContainer.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.label1.Location = new System.Drawing.Point(10, 37);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "label1";
            // 
            // button2
            // 
            this.button2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.button2.Location = new System.Drawing.Point(7, 57);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(25, 23);
            this.button2.TabIndex = 1;
            this.button2.Text = "-";
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.button1.Location = new System.Drawing.Point(7, 8);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(25, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "+";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(this.button1_Click_1);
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
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label label1;
    }
}
