/*
 * Builds and shows a modal tool window with one tab per supplied item, each tab holding a Frame
 * that navigates to the item's content URI. Tabs are added one at a time, and each waits until its
 * page has navigated and received the item's data through SetValues. When the dialog closes with a
 * true DialogResult, every page writes its values back into its item and the config-changed
 * callback runs. TabControlItemgInfo carries the per-tab settings and data between the caller and
 * the page.
 */
using System;
using InTheHand.Net;
using InTheHand.Net.Sockets;
using InTheHand.Net.Bluetooth.AttributeIds;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Threading;
using EvtaDor.Delegates;

namespace EvtaDor.DialogsWPF
{
    public class DlgSimpleTabsUtils
    {
        /// <summary>
        /// Holds the most recently shown dialog so that Close can reach it; it stays null until
        /// Show gets past its empty-input check.
        /// </summary>
        DlgSimpleTabs dlgSimpleTabs = null;

        public event DelegateIdentToText IdentToText;
        public string Header { get; set; }
        public System.Windows.Window Owner { get; set; }
        public System.Windows.WindowStartupLocation StartupLocation { get; set; }

        /// <summary>
        /// Called once, after an accepted dialog has copied all page values back; if it is left
        /// null, nothing is called.
        /// </summary>
        public DalegatesUniversal.DelegateUniversalVoidToVoid OnConfigChanged = null;

        /// <summary>
        /// A null or empty array shows a message box and returns before any window is created.
        /// Because each tab is awaited in order, the dialog opens only after every tab's page has
        /// navigated and been filled.
        /// </summary>
        public async void Show(params TabControlItemgInfo[] tabControlItemgInfos)
        {
            if (tabControlItemgInfos == null || tabControlItemgInfos.Length == 0) { System.Windows.MessageBox.Show("Neni dostupna zadna konfigurace!", "Konfigurace", MessageBoxButton.OK); return; }

            dlgSimpleTabs = new DlgSimpleTabs();
            dlgSimpleTabs.Width = 500;
            dlgSimpleTabs.Height = 420;
            dlgSimpleTabs.WindowStyle = WindowStyle.ToolWindow;
            dlgSimpleTabs.ResizeMode = ResizeMode.NoResize;

            dlgSimpleTabs.TextHeader = this.Header;
            dlgSimpleTabs.Owner = this.Owner;
            dlgSimpleTabs.WindowStartupLocation = this.StartupLocation;

            foreach (var itgi in tabControlItemgInfos)
            {
                await Pridat(dlgSimpleTabs.Tabs, itgi);
            }

            // Values are read back only on an accepted result; closing the window any other way
            // leaves each item's data untouched by this handler.
            dlgSimpleTabs.Closing += (sender, e) => 
            {
                try
                {
                    var f = (DlgSimpleTabs)sender;
                    if (f.DialogResult.HasValue && f.DialogResult.Value)
                    {
                        foreach (var itgi in tabControlItemgInfos)
                        {
                            itgi.iTabControlItemgInfoUserControl.GetValues(itgi.dataToFromPage);
                        }

                        if (OnConfigChanged != null) OnConfigChanged();
                    }
                }
                catch(Exception ex)
                {
                }
            };

            // ShowDialog blocks until the window closes, so the Closing handler above has already
            // run by the time it returns.
            dlgSimpleTabs.ShowDialog();
        }

        public void Close()
        {
            if (dlgSimpleTabs != null)
            {
                dlgSimpleTabs.Close();
            }
        }

        /// <summary>
        /// Returns a task that completes when the Frame raises Navigated, after the page has been
        /// given its data; the new tab is appended to the dialog's own Tabs collection.
        /// </summary>
        private Task Pridat(TabControl tabControl, TabControlItemgInfo taskTabConfigInfo)
        {
            var task = new TaskCompletionSource<int>();
           
            var frame = new Frame();
            frame.JournalOwnership = System.Windows.Navigation.JournalOwnership.OwnsJournal;
            frame.NavigationUIVisibility = System.Windows.Navigation.NavigationUIVisibility.Hidden;
            frame.Navigate(new Uri(taskTabConfigInfo.tabContent, UriKind.RelativeOrAbsolute));
            frame.Navigated += (sender, e) =>
            {
                // The cast throws if the page does not implement the interface; null content gives
                // null and skips the setup below.
                taskTabConfigInfo.iTabControlItemgInfoUserControl = (ITabControlItemgInfoUserControl)((Frame)sender).Content;

                if (taskTabConfigInfo.iTabControlItemgInfoUserControl != null)
                {
                    // Forwarding is attached only when IdentToText already has a subscriber at
                    // navigation time; if it has none, this page's events are never forwarded,
                    // even to later subscribers.
                    if (this.IdentToText != null)
                    {
                        taskTabConfigInfo.iTabControlItemgInfoUserControl.IdentToText += (a, b) => this.IdentToText(a, b);
                    }

                    taskTabConfigInfo.iTabControlItemgInfoUserControl.SetValues(taskTabConfigInfo.dataToFromPage);
                }

                // Completes the task whether or not a page was found, so Show's loop always moves
                // on to the next tab.
                task.SetResult(0);
            };

            TabItem tabItem = new TabItem() { Header = taskTabConfigInfo.tabName, Content = frame };
            dlgSimpleTabs.Tabs.Items.Add(tabItem);

            return task.Task;
        }
    }

    public class TabControlItemgInfo
    {
        public enum EnumAction
        {
            None,
            SetValue,
        }

        public string tabName = string.Empty;
        public string tabContent = string.Empty;
        public string mainControlName = string.Empty;
        public ITabControlItemgInfoUserControl iTabControlItemgInfoUserControl = null;
        public EnumAction action = EnumAction.None;
        public Object dataToFromPage = null;

        /// <summary>
        /// Clears the page link, the data and the action but keeps the tab name, content URI and
        /// control name, so the same item can be passed to Show again.
        /// </summary>
        public void Reset()
        {
            iTabControlItemgInfoUserControl = null;
            dataToFromPage = null;
            action = EnumAction.None;
        }

    }
}
