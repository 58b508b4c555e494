namespace InDeviceMovement
{
    partial class DlgConfiguration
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

        private void AddRow(System.Windows.Forms.Control parent, string text, System.Windows.Forms.Control control, int row)
        {
            parent.Controls.Add(new System.Windows.Forms.Label { Text = text, Location = new System.Drawing.Point(8, 11 + 28 * row), AutoSize = true });
            control.Location = new System.Drawing.Point(130, 8 + 28 * row);
            control.Size = new System.Drawing.Size(200, 20);
            parent.Controls.Add(control);
        }

        private void InitializeComponent()
        {
            this.panelSetup = new System.Windows.Forms.Panel() { Name = "panelSetup" };
            this.comboBoxEverageType = new System.Windows.Forms.ComboBox() { Name = "comboBoxEverageType" };
            this.numericItemsX = new System.Windows.Forms.NumericUpDown() { Name = "numericItemsX" };
            this.numericItemsY = new System.Windows.Forms.NumericUpDown() { Name = "numericItemsY" };
            this.numericItemsZ = new System.Windows.Forms.NumericUpDown() { Name = "numericItemsZ" };
            this.labelOriginal = new System.Windows.Forms.Label() { Name = "labelOriginal" };
            this.labelPoint3D = new System.Windows.Forms.Label() { Name = "labelPoint3D" };
            this.listViewData = new System.Windows.Forms.ListView() { Name = "listViewData" };
            this.buttonOK = new System.Windows.Forms.Button() { Name = "buttonOK" };
            this.buttonCancel = new System.Windows.Forms.Button() { Name = "buttonCancel" };
            this.SuspendLayout();
            // 
            // panelSetup
            // 
            this.panelSetup.Location = new System.Drawing.Point(0, 0);
            this.panelSetup.Size = new System.Drawing.Size(560, 120);
            this.AddRow(this.panelSetup, "Everage", this.comboBoxEverageType, 0);
            this.AddRow(this.panelSetup, "Everage items X", this.numericItemsX, 1);
            this.AddRow(this.panelSetup, "Everage items Y", this.numericItemsY, 2);
            this.AddRow(this.panelSetup, "Everage items Z", this.numericItemsZ, 3);
            this.comboBoxEverageType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.numericItemsX.Minimum = this.numericItemsY.Minimum = this.numericItemsZ.Minimum = 0;
            this.numericItemsX.Maximum = this.numericItemsY.Maximum = this.numericItemsZ.Maximum = 1000;
            // 
            // labelOriginal, labelPoint3D
            // 
            this.AddRow(this, "Original", this.labelOriginal, 4);
            this.AddRow(this, "Point3D", this.labelPoint3D, 5);
            // 
            // listViewData
            // 
            this.listViewData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewData.Location = new System.Drawing.Point(8, 176);
            this.listViewData.Size = new System.Drawing.Size(544, 180);
            this.listViewData.View = System.Windows.Forms.View.Details;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonOK.Location = new System.Drawing.Point(8, 364);
            this.buttonOK.Size = new System.Drawing.Size(100, 28);
            this.buttonOK.Text = "OK / Potvrdit";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(452, 364);
            this.buttonCancel.Size = new System.Drawing.Size(100, 28);
            this.buttonCancel.Text = "Zrušit";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // DlgConfiguration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(560, 400);
            this.Controls.Add(this.panelSetup);
            this.Controls.Add(this.listViewData);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Name = "DlgConfiguration";
            this.Text = "InDevMovement";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panelSetup;
        private System.Windows.Forms.ComboBox comboBoxEverageType;
        private System.Windows.Forms.NumericUpDown numericItemsX;
        private System.Windows.Forms.NumericUpDown numericItemsY;
        private System.Windows.Forms.NumericUpDown numericItemsZ;
        private System.Windows.Forms.Label labelOriginal;
        private System.Windows.Forms.Label labelPoint3D;
        private System.Windows.Forms.ListView listViewData;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
    }
}
