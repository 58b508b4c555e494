/*
 * Keeps one KeyToText per identifier and routes lookups and control filling to it, turning any
 * failure into null or false. Add also gathers "@" extension lines. Each such line yields a pair:
 * the value of a type's public static TaskInternalName field, read by reflection, and the text
 * inside the line's first parentheses.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Windows.Controls;

namespace EvtaDor.Collections
{
    // For non statistical languages; each user interface contains many key to text instances, depending on localized language used

    public class ManyKeyToText
    {
        Dictionary<string, KeyToText> keysToTexts = new Dictionary<string, KeyToText>();
        const string ExtFileLineStart = "@";
               
        public List<KeyAndValue<string, string>> Add(string ident, string fileContent,  Assembly assembly = null, Assembly assemblyFrm = null)
        {
            List<KeyAndValue <string, string >> extLines = null;

            // Repeated Add calls for one ident merge into the same instance.
            if (!keysToTexts.ContainsKey(ident))
            {
                keysToTexts[ident] = new KeyToText();
            }
            keysToTexts[ident].FromString(fileContent, ExtFileLineStart, (textLine) =>
            {
                // Lines without a parenthesized part are ignored.
                var matchCart = Regex.Match(textLine, @"\((.*?)\)");
                if (matchCart.Success)
                {
                    if (extLines == null)
                    {
                        extLines = new List<KeyAndValue<string, string>>();
                    }

                    var matchSquareLeft = Regex.Match(textLine, @"\[(.*?)\]");
                    var typeName = matchSquareLeft.Value.Trim('[', ']');
                    // Types whose bracketed name starts with "FrameworkClasses" are looked up in
                    // assemblyFrm, and all others in assembly. A missing bracket, type or assembly
                    // makes InvokeDynamic return null, and the line is dropped.
                    object /*return type*/ rt = this.InvokeDynamic( typeName.StartsWith( "FrameworkClasses") ? assemblyFrm : assembly, typeName, "TaskInternalName", BindingFlags.GetField);
                    if (rt != null)   // Only field TaskInternalName combined with specific assembly or with FrameworkClasses assembly
                    {
                        extLines.Add(new KeyAndValue<string, string>() { Key = (string)rt, Value = matchCart.Value.Trim('(', ')') });
                     }                    
                 }
            });
            // Returns null, not an empty list, when no extension line produced a pair.
            return extLines == null || extLines.Count == 0 ? null : extLines;
        }

        public string GetTextFromKey(string ident, string key)
        {
            try
            {
                return keysToTexts[ident][key];
            }
            catch
            {
                return null;
            }
        }

        public bool ToControl( string ident, Control control, string identPrefix = null)
        {
            try
            {
                return keysToTexts[ident].ToControl(control, identPrefix);
            }
            catch
            {
                return false;
            }            
        }

        object InvokeDynamic(Assembly assembly, string typeName, string methodName, BindingFlags bindingType)
        {
            try
            {
                // Cuts the suffix at the last dash, so "Ns.Task-2" becomes "Ns.Task"; a dash at
                // index 0 is kept.
                if (typeName.LastIndexOf('-') > 0)
                {
                    typeName = typeName.Substring(0, typeName.LastIndexOf('-'));
                }
                var type = System.Type.GetType(typeName + "," + assembly.FullName);
                // InvokeMember with GetField on a public static field returns the field's value,
                // so it needs no instance or arguments.
                return type.InvokeMember(methodName, bindingType | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public, null, null, null);
            }
            catch
            {
                return null;
            }
        }

    }
}
