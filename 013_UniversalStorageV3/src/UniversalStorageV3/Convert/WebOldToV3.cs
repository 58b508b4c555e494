/*
 * Converts old web data values into V3 values. Convert<T> casts the result of FromWebOld to the
 * requested V3 type. ProcessInfoGroups rebuilds each old info group as a V3 group with the same
 * name and date, converting its items one by one through FromWebOld.
 */
using System;
using UniversalDataV3.Values;

namespace UniversalStorageV3.Convert
{
    /// <summary>
    /// Konvertuje objekty staré datové "vrstvy" do nové (V3).
    /// </summary>
    public partial class WebOldToV3
    {
        /// <summary>
        /// Konvertová data kolekci naměřených hodnot.
        /// </summary>
        /// <typeparam name="T">Výstupní typ nové datové kolekce.</typeparam>
        /// <param name="baseWebOld">Vstupní stará datová kolekce.</param>
        /// <returns>Nová datová kolekce.</returns>
        public static T Convert<T>(DataUniversalWebOld.Values.DataValueExtBase baseWebOld)
            where T : UniversalDataV3.Values.DataValueExtBase, new()
        {
            // A null from FromWebOld comes back as null; a value of another type makes the cast
            // throw InvalidCastException.
            return (T)FromWebOld(baseWebOld);
        }

        private static void ProcessInfoGroups(DataUniversalWebOld.Others.InfoGroups infoGroupsIn, UniversalDataV3.ValuesInfos.DataValueInfoHighBase itemOut)
        {
            foreach (DataUniversalWebOld.Others.InfoGroup infoGroupIn in infoGroupsIn.GetAll())
            {
                UniversalDataV3.InfGroups.InfoGroup infoGroup =
                new UniversalDataV3.InfGroups.InfoGroup()
                {
                    Name = infoGroupIn.Name,
                    DateTime = infoGroupIn.DateTime
                };

                foreach (DataUniversalWebOld.Values.DataValueExtBase itemIn in infoGroupIn.Items.AllBase)
                {
                    UniversalDataV3.Values.DataValueExtBase val = FromWebOld(itemIn);
                    // Items for which FromWebOld returns null are left out, so a group may end up
                    // with fewer items than the old one, or none.
                    if (val != null)
                    {
                        infoGroup.Items.Add(val);
                    }
                }

                itemOut.InfoGroups.Add(infoGroup);
            }
        }
    }
}
