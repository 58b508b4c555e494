/*
 * Edits the setup of a CommUSB channel. ChangeData copies the channel's Setup into the controls.
 * OK copies them back and saves through the channel, and ChangeState locks editing while the
 * device runs. The Select button builds a throwaway list of the FTDI devices found and fills only
 * the description and serial number from the choice. SetCommun must be called before ChangeData or
 * OK, because both read the channel it stores.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CommunBase.Interfaces;
using USBFTDI;

namespace CommunUSB
{
    /// <summary>
    /// Setup dialog of the USB (FTDI) channel. CommBase keeps one instance, so closing only hides it.
    /// </summary>
    internal partial class DlgConfiguration : Form, IDlgCommunCfg
    {
        /// <summary>
        /// Set by SetCommun; ChangeData and buttonOK_Click dereference it without a check.
        /// </summary>
        CommUSB commun = null;
        /// <summary>
        /// Written together with selectedDeviceInfo by SelectNewDevice; the info is null whenever
        /// this flag is false.
        /// </summary>
        bool selectedDeviceYes = false;
        USBDeviceInfo selectedDeviceInfo = null;

        public DlgConfiguration()
        {
            InitializeComponent();
            // The items are the boxed enum values themselves, so ChangeData can select them by
            // value and buttonOK_Click can unbox SelectedItem straight back to the enum.
            comboBoxOutputType.Items.AddRange(Enum.GetValues(typeof(CommUSBSetup.EnumFTDIOutputType)).Cast<object>().ToArray());
            comboBoxParity.Items.AddRange(Enum.GetValues(typeof(USBFTDIConstants.FTParity)).Cast<object>().ToArray());
            comboBoxStopBits.Items.AddRange(Enum.GetValues(typeof(USBFTDIConstants.FTStopBits)).Cast<object>().ToArray());
        }

        public bool SelectedDeviceYes { get { return selectedDeviceYes; } }
        public USBDeviceInfo SelectedDeviceInfo { get { return selectedDeviceInfo; } }

        public void SetCommun(object anyObject)
        {
            commun = (CommUSB)anyObject;
        }

        public void ChangeData()
        {
            CommUSBSetup s = commun.Setup;
            textBoxDescription.Text = s.deviceDescription;
            textBoxSerialNumber.Text = s.deviceSerialNumber;
            comboBoxOutputType.SelectedItem = s.outputType;
            // NumericUpDown throws when Value is outside Minimum..Maximum, so the stored number is
            // clamped. A setup value above Maximum is shown as Maximum, and an OK then writes
            // Maximum back.
            numericBaudRate.Value = Math.Max(numericBaudRate.Minimum, Math.Min(numericBaudRate.Maximum, s.serialBaudRate));
            numericDataBits.Value = Math.Max(numericDataBits.Minimum, Math.Min(numericDataBits.Maximum, s.serialDataBits));
            comboBoxParity.SelectedItem = s.serialParity;
            comboBoxStopBits.SelectedItem = s.serialStopBits;
        }

        public void ChangeState(bool run)
        {
            // While running, both the settings panel and OK are disabled, so only Cancel or
            // closing is left and the setup cannot change under a running device.
            panelSetup.Enabled = buttonOK.Enabled = !run;
        }

        /// <summary>
        /// Modal list of the connected FTDI devices; returns once the user has chosen or cancelled.
        /// </summary>
        public void SelectNewDevice()
        {
            USBDeviceInfo[] infos;
            // A failed query or a null array becomes an empty list; the picker still opens, and
            // with nothing to select the result is "no device".
            if (global::USBFTDI.USBFTDI.GetDeviceInfos(null, null, out infos) != USBFTDIConstants.Result.OK || infos == null)
                infos = new USBDeviceInfo[0];
            using (Form picker = new Form { Text = "USB FTDI", ClientSize = new System.Drawing.Size(360, 220), StartPosition = FormStartPosition.CenterParent })
            {
                ListBox list = new ListBox { Name = "listDevices", Dock = DockStyle.Fill };
                list.Items.AddRange(infos);
                if (infos.Length > 0) list.SelectedIndex = 0;
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                Button cancel = new Button { Text = "Zrušit", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
                picker.Controls.AddRange(new Control[] { list, ok, cancel });
                picker.AcceptButton = ok;
                picker.CancelButton = cancel;
                // The owner is this dialog only while it is shown, so the call also works before
                // the dialog ever appears. A selection counts only when OK was pressed and an item
                // was highlighted.
                selectedDeviceYes = picker.ShowDialog(Visible ? this : null) == DialogResult.OK && list.SelectedItem != null;
                selectedDeviceInfo = selectedDeviceYes ? (USBDeviceInfo)list.SelectedItem : null;
            }
        }

        private void buttonSelect_Click(object sender, EventArgs e)
        {
            SelectNewDevice();
            // On cancel the text boxes keep what they had; nothing reaches the setup until OK.
            if (selectedDeviceYes)
            {
                textBoxDescription.Text = selectedDeviceInfo.Description;
                textBoxSerialNumber.Text = selectedDeviceInfo.SerialNumber;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            CommUSBSetup s = commun.Setup;
            s.deviceDescription = textBoxDescription.Text;
            s.deviceSerialNumber = textBoxSerialNumber.Text;
            // The casts unbox the enum values the constructor put into the combo boxes.
            s.outputType = (CommUSBSetup.EnumFTDIOutputType)comboBoxOutputType.SelectedItem;
            s.serialBaudRate = (uint)numericBaudRate.Value;
            s.serialDataBits = (byte)numericDataBits.Value;
            s.serialParity = (USBFTDIConstants.FTParity)comboBoxParity.SelectedItem;
            s.serialStopBits = (USBFTDIConstants.FTStopBits)comboBoxStopBits.SelectedItem;
            // The setup object is changed in place before saving, so the channel sees the new
            // values even if nothing is written to disk.
            commun.SetupSave();
            Hide();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Hide();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only a user close (title bar button, Alt+F4) is turned into Hide, so the single
            // instance can be shown again. Other close reasons, such as application exit, go
            // through and close the form.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
