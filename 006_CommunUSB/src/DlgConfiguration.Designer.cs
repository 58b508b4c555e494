namespace CommunUSB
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

        private void AddRow(string text, System.Windows.Forms.Control control, int row)
        {
            this.panelSetup.Controls.Add(new System.Windows.Forms.Label { Text = text, Location = new System.Drawing.Point(8, 11 + 28 * row), AutoSize = true });
            control.Location = new System.Drawing.Point(120, 8 + 28 * row);
            control.Size = new System.Drawing.Size(200, 20);
            this.panelSetup.Controls.Add(control);
        }

        private void InitializeComponent()
        {
            this.panelSetup = new System.Windows.Forms.Panel() { Name = "panelSetup" };
            this.textBoxDescription = new System.Windows.Forms.TextBox() { Name = "textBoxDescription" };
            this.textBoxSerialNumber = new System.Windows.Forms.TextBox() { Name = "textBoxSerialNumber" };
            this.buttonSelect = new System.Windows.Forms.Button() { Name = "buttonSelect" };
            this.comboBoxOutputType = new System.Windows.Forms.ComboBox() { Name = "comboBoxOutputType" };
            this.numericBaudRate = new System.Windows.Forms.NumericUpDown() { Name = "numericBaudRate" };
            this.numericDataBits = new System.Windows.Forms.NumericUpDown() { Name = "numericDataBits" };
            this.comboBoxParity = new System.Windows.Forms.ComboBox() { Name = "comboBoxParity" };
            this.comboBoxStopBits = new System.Windows.Forms.ComboBox() { Name = "comboBoxStopBits" };
            this.buttonOK = new System.Windows.Forms.Button() { Name = "buttonOK" };
            this.buttonCancel = new System.Windows.Forms.Button() { Name = "buttonCancel" };
            this.SuspendLayout();
            // 
            // panelSetup
            // 
            this.panelSetup.Location = new System.Drawing.Point(0, 0);
            this.panelSetup.Size = new System.Drawing.Size(420, 210);
            this.AddRow("Description", this.textBoxDescription, 0);
            this.AddRow("Serial number", this.textBoxSerialNumber, 1);
            this.AddRow("Output type", this.comboBoxOutputType, 2);
            this.AddRow("Baud rate", this.numericBaudRate, 3);
            this.AddRow("Data bits", this.numericDataBits, 4);
            this.AddRow("Parity", this.comboBoxParity, 5);
            this.AddRow("Stop bits", this.comboBoxStopBits, 6);
            this.comboBoxOutputType.DropDownStyle = this.comboBoxParity.DropDownStyle = this.comboBoxStopBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.numericBaudRate.Minimum = 300;
            this.numericBaudRate.Maximum = 3000000;
            this.numericDataBits.Minimum = 7;
            this.numericDataBits.Maximum = 8;
            // 
            // buttonSelect
            // 
            this.buttonSelect.Location = new System.Drawing.Point(326, 7);
            this.buttonSelect.Size = new System.Drawing.Size(80, 50);
            this.buttonSelect.Text = "Vybrat...";
            this.buttonSelect.Click += new System.EventHandler(this.buttonSelect_Click);
            this.panelSetup.Controls.Add(this.buttonSelect);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(8, 216);
            this.buttonOK.Size = new System.Drawing.Size(100, 28);
            this.buttonOK.Text = "OK / Potvrdit";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(306, 216);
            this.buttonCancel.Size = new System.Drawing.Size(100, 28);
            this.buttonCancel.Text = "Zrušit";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // DlgConfiguration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(420, 252);
            this.Controls.Add(this.panelSetup);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Name = "DlgConfiguration";
            this.Text = "USB FTDI";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panelSetup;
        private System.Windows.Forms.TextBox textBoxDescription;
        private System.Windows.Forms.TextBox textBoxSerialNumber;
        private System.Windows.Forms.Button buttonSelect;
        private System.Windows.Forms.ComboBox comboBoxOutputType;
        private System.Windows.Forms.NumericUpDown numericBaudRate;
        private System.Windows.Forms.NumericUpDown numericDataBits;
        private System.Windows.Forms.ComboBox comboBoxParity;
        private System.Windows.Forms.ComboBox comboBoxStopBits;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
    }
}
