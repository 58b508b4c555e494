/*
 * Asks the user for a new task variant's name, reopening a text-box dialog until the name is
 * non-blank and not in the given list, or returning null on cancel.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;

namespace CommonTestsAndGamesWIN03.Utils
{
    public class TaskNameUtils
    {
        public static string NameForNewTaskVariant(List<String> existed)
        {
            while (true)
            {
                // A dialog shows only once, so each round gets a new one.
                var dlg = new EvtaDor.DialogsWPF.DlgSimpleTextBox();
                dlg.TextTitle = "Nové zadání";
                dlg.TextInfo = "Název nového zadání";
                dlg.TextEdit = string.Empty;
                dlg.Width = 300;
                // A null dialog result counts as confirmation; only an explicit false ends the
                // loop with null.
                if (dlg.ShowDialog() ?? true)
                {
                    // Whitespace-only input counts as empty, and the loop then shows a fresh
                    // dialog.
                    if (string.IsNullOrWhiteSpace(dlg.TextEdit))
                    {
                        MessageBox.Show("Zadaný název je neplatný!", "Chybný název nového zadání", MessageBoxButton.OK);
                    }
                    else if ((existed != null) && existed.Contains(dlg.TextEdit))
                    {
                        // A null list skips this check; Contains compares exactly, so a name
                        // differing only in letter case passes.
                        MessageBox.Show("Zadaný název je již použit!", "Chybný název nového zadání", MessageBoxButton.OK);
                    }
                    else
                        return dlg.TextEdit;
                }
                else return null;
            }
        }
    }
}
