/*
 * Wraps a FolderBrowserDialog whose title, new-folder button and starting folder come from
 * properties set beforehand; Select shows it and stores the chosen folder back into DirPath.
 */
using System.Windows.Forms;

namespace EvtaDor.Navigate {
	/// <summary>
	/// FolderBrowserDialog prt
	/// </summary>
	public class NavigatePath {
		private string dirPath = string.Empty;
		private string headerText = "Folder Browser";
		private bool newFolderButtonEnable = false;

		/// <summary>
		/// Dir path on button Select
		/// </summary>
		public string DirPath {
			get { return dirPath; }
			set { dirPath = value; }
		}

		public string HeaderText {
			get { return headerText; }
			set { headerText = value; }
		}

		public bool NewFolderButtonEnable {
			get { return newFolderButtonEnable; }
			set { newFolderButtonEnable = value; }
		}

		/// <summary>
		/// Open to select folder
		/// </summary>
		/// <returns></returns>
		public DialogResult Select() {

			FolderBrowserDialog dlg = new FolderBrowserDialog();
			dlg.ShowNewFolderButton = newFolderButtonEnable;
			dlg.Description = headerText;
			dlg.SelectedPath = dirPath;
			DialogResult r = dlg.ShowDialog();
			// The path is copied back whatever the result, so DirPath is overwritten even on
			// Cancel; callers should check the returned DialogResult.
			dirPath = dlg.SelectedPath;
			return r;
		}
	}
}
