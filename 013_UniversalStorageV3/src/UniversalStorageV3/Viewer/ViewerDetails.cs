/*
 * Configures and shows a WPF browser over a storage node tree, either for plain viewing (Browse)
 * or for picking items at patient or device level (SelectItems). Settings are kept in fields and
 * copied by Create into a newly built ViewerDetailsWPF on every call, so changes between calls
 * take effect the next time a dialog opens. Both entry points return true only when the dialog
 * itself returns true.
 */
using UniversalDataV3.Constants;
using UniversalDataV3.Node;
using System;
using System.Windows.Forms;  //v fomu Dialogs
using EvtaDor.DialogsWPF;


namespace UniversalStorageV3.Viewer
{
    public class ViewerDetails
    {
        /// <summary>
        /// Holds the most recently created dialog; replaced on each Browse or SelectItems call.
        /// </summary>
        private ViewerDetailsWPF dlgViewer = null;
        private DataNodeBase dataNodeRoot = null;

        private System.Windows.Media.Color colorForSelection = System.Windows.Media.Colors.LightGreen;
        /// <summary>
        /// Setter-only; also applies the color to a dialog already created, and Create copies it
        /// into later ones.
        /// </summary>
        public System.Windows.Media.Color ColorForSelection
        {
            set
            {
                colorForSelection = value;
                if (dlgViewer!=null)
                    dlgViewer.SetColorForSelection( value);
            }
        }
        
        public DataNodeBase DataNodeRoot
        {
            get { return dataNodeRoot; }
            set { dataNodeRoot = value; }
        }

        /// <summary>
        /// Left at RootData, the dialog keeps its default level; see Create.
        /// </summary>
        private DataNodeBase.EnumType maxLevel = 0;
        public DataNodeBase.EnumType MaxLevel
        {
            get { return maxLevel; }
            set { maxLevel = value; }
        }

        private DataNodeBase.EnumType minLevel = 0;
        public DataNodeBase.EnumType MinLevel
        {
            get { return minLevel; }
            set { minLevel = value; }
        }

        private string deviceName = null;
        public string DeviceName
        {
            get { return deviceName; }
            set { deviceName = value; }
        }

        private string[] deviceNames = null;
        public string[] DeviceNames
        {
            get { return deviceNames; }
            set { deviceNames = value; }
        }

        private bool hideVisitAndMeasureLevels = false;
        public bool HideVisitAndMeasureLevels
        {
            get { return hideVisitAndMeasureLevels; }
            set { hideVisitAndMeasureLevels = value; }
        }

        private string doctorActual;
        public string DoctorActual
        {
            get { return doctorActual; }
            set { doctorActual = value; }
        }

        private System.Windows.Window owner = null;
        public System.Windows.Window Owner
        {
            get { return owner; }
            set { owner = value; }
        }
        
        private void Create()
        {
            this.dlgViewer = new ViewerDetailsWPF();

            this.dlgViewer.DataNodeRoot = this.DataNodeRoot;
            // Defaults are set first and then overridden only by fields that were set: RootData
            // counts as unset for levels, and blank strings or an empty array for doctor and
            // device values. For example, MinLevel left at RootData keeps ReportResult as the
            // dialog's MinLevel.
            dlgViewer.MaxLevel = DataNodeBase.EnumType.Patient;
            dlgViewer.MinLevel = DataNodeBase.EnumType.ReportResult;
            dlgViewer.HideVisitAndMeasureLevels = true;
            dlgViewer.DeviceName = string.Empty;

            dlgViewer.SetColorForSelection (this.colorForSelection);
            
            if (this.MinLevel != DataNodeBase.EnumType.RootData)
                this.dlgViewer.MinLevel = this.MinLevel;
            
            if (this.MaxLevel != DataNodeBase.EnumType.RootData)
                this.dlgViewer.MaxLevel = this.MaxLevel;

            if (!string.IsNullOrWhiteSpace (this.DoctorActual))
                this.dlgViewer.DoctorActual = this.doctorActual;

            if (!string.IsNullOrWhiteSpace(this.DeviceName))
                this.dlgViewer.DeviceName = this.DeviceName;

            if (this.DeviceNames != null && this.DeviceNames.Length > 0)
              this.dlgViewer.DeviceNames = this.DeviceNames;;
                

        }

        public bool Browse(string headerText)
        {
            this.Create();

            // A null or empty header falls back to a default caption.
            if (headerText == null || headerText == string.Empty || headerText == "")
                headerText = "Prohlizeni";

            this.dlgViewer.HeaderText = headerText;
            this.dlgViewer.SelectLevel = Constants.EnumSelectLevelType.None;
            // Overrides any MinLevel applied in Create, so Browse ignores the MinLevel property.
            this.dlgViewer.MinLevel = DataNodeBase.EnumType.RootData; // aby neskakal listView jako nejnizzsi

            bool? dialogResult = this.dlgViewer.ShowDialog();
           
            if (dialogResult == null || dialogResult == false)
                return false;

            return true;
        }

        public bool SelectItems(string headerText, Constants.EnumSelectLevelType selectedLevel, 
                                 ref UniversalDataV3.StorageDataValueInfo[] storageDataValueInfos)
        {
            this.Create();

            if (string.IsNullOrEmpty(headerText))
                headerText = "Vyber polozky (polozek)";

            this.dlgViewer.HeaderText = headerText;
       
            bool multiSelect = false;
            // Extended row selection is enabled when either Many flag is present in selectedLevel;
            // otherwise only one row can be selected.
            if ((selectedLevel & Constants.EnumSelectLevelType.PatientMany) != 0 ||
                (selectedLevel & Constants.EnumSelectLevelType.DeviceMany) != 0)
            {
                multiSelect = true;
            }
            this.dlgViewer.dgViewDetails.SelectionMode = multiSelect ? System.Windows.Controls.DataGridSelectionMode.Extended : System.Windows.Controls.DataGridSelectionMode.Single;
            this.dlgViewer.SelectLevel = selectedLevel;

            if ((selectedLevel & Constants.EnumSelectLevelType.PatientOne) != 0 ||
                (selectedLevel & Constants.EnumSelectLevelType.PatientMany) != 0)
            {
                this.dlgViewer.MinLevel = DataNodeBase.EnumType.Patient;
            }
            // Checked after the patient flags, so when both patient and device flags are set
            // MinLevel ends up as ReportResult.
            if ((selectedLevel & Constants.EnumSelectLevelType.DeviceOne) != 0 ||
                (selectedLevel & Constants.EnumSelectLevelType.DeviceMany) != 0)
            {
                this.dlgViewer.MinLevel = DataNodeBase.EnumType.ReportResult;
            }

            if (this.Owner != null)
			{
                this.dlgViewer.Owner = Owner;
                this.dlgViewer.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
			    // The dialog is sized to 80% of the owner's width and 80% of the working-area
			    // height of the screen holding the owner; for example, an owner 1000 wide on a
			    // screen with a 1040 high working area gives 800 by 832.
			    System.Windows.Forms.Screen s = System.Windows.Forms.Screen.FromHandle (new System.Windows.Interop.WindowInteropHelper (this.Owner).Handle);
                this.dlgViewer.Width = 0.8f * Owner.Width;
				this.dlgViewer.Height = 0.8f * s.WorkingArea.Height;
			}
			
			bool? dialogResult = this.dlgViewer.ShowDialog();

            if (dialogResult == null || dialogResult == false)
                return false;

            // The ref array is replaced only on confirmation; on cancel the caller's array is left
            // as it was.
            storageDataValueInfos = this.dlgViewer.DataNodeSelected;

            return true;
        }
    }
}
