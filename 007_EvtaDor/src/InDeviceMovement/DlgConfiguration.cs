/*
 * Binds one movement device to a WinForms dialog; SetCommun must run first, since ChangeData and
 * buttonOK_Click use the device without a null check. Each time the dialog becomes visible, the
 * averaging controls are loaded from the device's Setup. ChangeData refreshes the raw axes, the
 * newest 3D point and the received-data list. OK writes the controls back into Setup, saves them
 * and hides the dialog, and ChangeState locks editing while running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CommunBase.Interfaces;
using DeviceBase.Data;
using EvtaDor.Configuration;
using EvtaDor.Math;

namespace InDeviceMovement
{
    /// <summary>
    /// Setup dialog of the movement sensor: the averaging settings (used from the next Open), the
    /// raw and the latest axes, and every received command. The base keeps one instance, so
    /// closing only hides it.
    /// </summary>
    internal partial class DlgConfiguration : Form, IDlgCommunCfg
    {
        InDevMovement device = null;
        StandardOutput standardOutput = new StandardOutput();

        public DlgConfiguration()
        {
            InitializeComponent();
            // The enum values are added as boxed objects, so SelectedItem can be set from Setup
            // and cast back in buttonOK_Click.
            comboBoxEverageType.Items.AddRange(Enum.GetValues(typeof(EnumEverageType)).Cast<object>().ToArray());
            standardOutput.Init(listViewData);
        }

        public void SetCommun(object anyObject)
        {
            device = (InDevMovement)anyObject;
        }

        /// <summary>
        /// The settings are shown each time the dialog appears, so ChangeData keeps the user's edits.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible && device != null)
            {
                SetupDevMovement s = device.Setup;
                comboBoxEverageType.SelectedItem = s.everageType;
                // Each value is clamped to the 0..1000 range of the controls because Value throws
                // outside Minimum..Maximum; a stored 1500 shows as 1000 and is saved as 1000 on
                // OK.
                numericItemsX.Value = Math.Max(numericItemsX.Minimum, Math.Min(numericItemsX.Maximum, s.everageItemsX));
                numericItemsY.Value = Math.Max(numericItemsY.Minimum, Math.Min(numericItemsY.Maximum, s.everageItemsY));
                numericItemsZ.Value = Math.Max(numericItemsZ.Minimum, Math.Min(numericItemsZ.Maximum, s.everageItemsZ));
            }
            base.OnVisibleChanged(e);
        }

        public void ChangeData()
        {
            DataDevMovement d = device.DeviceData;
            labelOriginal.Text = "X " + d.originalX + "   Y " + d.originalY + "   Z " + d.originalZ;
            Dictionary<string, DataFromDevice> data = device.Data;
            // Sorting by time ascending and then flattening makes LastOrDefault return the last
            // Int16 3D value of the latest entry that holds one; with none, the label keeps its
            // old text.
            DevDataValuePoint3DInt16 p = data.Values.OrderBy(x => x.time).SelectMany(x => x.dataValues).OfType<DevDataValuePoint3DInt16>().LastOrDefault();
            if (p != null) labelPoint3D.Text = "X " + p.valueX + "   Y " + p.valueY + "   Z " + p.valueZ;
            standardOutput.Update(data);
        }

        public void ChangeState(bool run)
        {
            panelSetup.Enabled = buttonOK.Enabled = !run;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            SetupDevMovement s = device.Setup;
            s.everageType = (EnumEverageType)comboBoxEverageType.SelectedItem;
            s.everageItemsX = (int)numericItemsX.Value;
            s.everageItemsY = (int)numericItemsY.Value;
            s.everageItemsZ = (int)numericItemsZ.Value;
            device.SetupSave();
            Hide();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Hide();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only a user close becomes a hide, which keeps the single instance; other close
            // reasons close the form.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
