/*
 * Maps area keys to area display texts and, within each area, location keys to location texts,
 * converting in both directions. Each lookup runs in a try block and, in its catch, falls back to
 * "---" or to the first entry. targetAreasAndLocations is null until other code fills it; while it
 * is null, GetTextAreas and GetTextLocations return a single "---".
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using EvtaDor.DirsAndFiles;

namespace FrameworkClasses.Common
{
    public class TargetAreasAndLocations
    {
        //--------------------------------------------------
        public string[] GetTextAreas()
        {
            string[] strings;
            try
            {
                // Select keeps the dictionary's enumeration order.
                strings = targetAreasAndLocations.Select(item => item.Value.area).ToArray();

            }
            catch
            {
                // The one-entry "---" array still gives a list one selectable item.
                strings = new string[1]
                {
                    "---"
                };
            }

            return strings;
        }


        public string GetTextArea(string area, bool first = true)
        {
            try
            {
                // For example, with only "N" mapped to area "North", GetTextArea("S") throws in
                // First. The catch then returns "North" when first is true and "---" when it is
                // false.
                return targetAreasAndLocations.Where(item => item.Key == area).First().Value.area;
            }
            catch
            {
                if (first)
                {
                    return targetAreasAndLocations.Values.First().area;
                }
                else
                {
                    return "---";
                }
            }
        }


        public string GetTargetArea(string textArea)
        {
            try
            {
                // This is the reverse lookup by text. If two areas share a text, the first one in
                // enumeration order wins.
                return targetAreasAndLocations.Where(item => item.Value.area == textArea).First().Key;
            }
            catch
            {
                return "---";
            }
        }


        public string[] GetTextLocations(string area)
        {
            string[] strings;

            try
            {
                // An unknown area makes the indexer throw KeyNotFoundException, which the catch
                // below turns into "---".
                strings = targetAreasAndLocations[area].locations.Select(item => item.Value).ToArray();
            }
            catch
            {
                strings = new string[1]
                {
                    "---"
                };
            }

            return strings;
        }


        public string GetTextLocation(string area, string location, bool first = true)
        {
            try
            {
                return targetAreasAndLocations[area].locations.Where(item => item.Key == location).First().Value;
            }
            catch
            {
                // ContainsKey guards the fallback, so an unknown area returns "---" instead of
                // throwing again.
                if (first && targetAreasAndLocations.ContainsKey(area))
                {
                    return targetAreasAndLocations[area].locations.Values.First();
                }
                else
                {
                    return "---";
                }
            }
        }


        public string GetTargetLocation(string area, string textLocation)
        {
            try
            {
                // This is the reverse lookup within one area. If texts repeat, the first matching
                // key is returned.
                return targetAreasAndLocations[area].locations.Where(item => item.Value == textLocation).First().Key;
            }
            catch
            {
                return "---";
            }
        }
        //--------------------------------------------------

        public Dictionary<string, TargetAreaAndLocations> targetAreasAndLocations = null;
    }

    /// <summary>
    /// Holds one area's display text and its map of location keys to texts. locations is null until
    /// it is set.
    /// </summary>
    public class TargetAreaAndLocations
    {
        public string area = string.Empty;

        public Dictionary<string, string> locations = null;
    }
}
