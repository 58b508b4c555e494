/*
 * Parses line-based text into a key-to-text dictionary and fills WPF controls from it. FromString
 * keeps the current key and a StringBuilder for its value. It stores the pair when a comment line,
 * a new key line or the end of input closes it. The indexer and ToControl read the result. Calling
 * FromString again adds to the same dictionary and replaces the values of repeated keys.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Controls;
using EvtaDor.Delegates;
using System.Windows;

namespace EvtaDor.Collections
{
    public class KeyToText
    {
        const string ComentLineStart = "!";
        Dictionary<string, string> texts = new Dictionary<string, string>();

        public void FromString(string textIn, string extLineStartWith = null, DalegatesUniversal.DelegateUniversalStringToVoid extraLine = null)
        {
            if (string.IsNullOrEmpty(textIn)) return;
            
            var lines = textIn.Split('\n');
            int intEnd = 0, lineNr = 0;
            string key = string.Empty;
            StringBuilder sbValue = new StringBuilder();
            foreach (var line in lines)
            {
                lineNr ++;
                
                // Extension lines go to the callback only; they are no part of any text.
                if( extraLine != null && line.StartsWith(extLineStartWith))
                {
                    extraLine(line);
                    continue;
                }

                // Closing the open entry before the new key line is read keeps one key's text from
                // running into the next.
                if (line.StartsWith(ComentLineStart) || line.StartsWith("$") || line.StartsWith("&"))
                {
                    if (key != string.Empty)
                    {
                        texts[key] = sbValue.ToString();
                        key = string.Empty;
                        sbValue.Clear();
                    }
                }
                if (line.StartsWith(ComentLineStart))
                {
                    continue;
                }

                try
                {
                    if (line.StartsWith("$") || line.StartsWith("&"))
                    {
                        // The key runs from after the prefix to the first space, so "$Title Hello"
                        // gives key "Title" and value "Hello". Without a space, Substring throws
                        // and the catch reports the row.
                        intEnd = line.IndexOf(' ');
                        key = line.Substring(1, intEnd -1);
                        sbValue.Append(line.Substring(intEnd + 1, line.Length - (intEnd+1)).TrimEnd('\r'));
                    }
                    else
                        if (line.StartsWith("|"))
                        {
                            // A "|" line starts a new line in the value, so "$T a" then "|b" gives
                            // "a\nb"; plain lines are joined with no separator.
                            sbValue.Append("\n").Append(line.Substring(1).TrimEnd('\r'));
                        }
                        else
                        {
                            sbValue.Append(line.TrimEnd('\r'));
                        }
                }
                catch
                {
                    MessageBox.Show("Row: " + lineNr + "\n\n" + line, "!!! Error in input text file !!!", MessageBoxButton.OK);
                }
            }
            // Stores the last entry, since no closing line follows it.
            if (key != string.Empty)
            {
                texts[key] = sbValue.ToString();
                key = string.Empty;
                sbValue.Clear();
            }
        }

        public string this[string index]
        {
            get
            {
                // A missing key gives null, not an exception.
                try
                {
                    return texts[index];
                }
                catch
                {
                    return null;
                }
            }
        }

        public bool ToControl(Control control, string identPrefix)
        {            
            // Tries prefix plus Tag first, then prefix plus Name if that gives null or whitespace.
            string s = this[identPrefix + (string)control.Tag];
            if ( string.IsNullOrWhiteSpace(s))
            {
                // Replace s with data from control name
                s = this[identPrefix + control.Name];
            }

            // TabItem is itself a ContentControl, so it must be tested first, or its content
            // instead of its header would get the text.
            if (control is TabItem)
            {
                (control as TabItem).Header = s;
                return true;
            }
            else
            {
                if (control is ContentControl)
                {
                    (control as ContentControl).Content = s;
                    return true;
                }
            }
            return false;
        }
    }

    public class KeyAndValue<T, U>
    {
        public T Key;
        public U Value;
    }
}
