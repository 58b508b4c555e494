/*
 * Graph class with a parameterless constructor and a Simple method whose body is empty, so a call
 * returns at once without touching the storage.
 */
using System.Windows;
//
using UniversalDataV3;
using UniversalDataV3.Values;

using UniversalStorageV3.Main;

namespace UniversalStorageV3.Graphs
{
	public class GraphSimple
	{
		public GraphSimple()
		{
		}

        #region Konec schvalenych uprav z  17.01.2015

        public void Simple(StorageMain storage, string dlgHeaderText)
        {
        }

        #endregion Konec schvalenych uprav z  17.01.2015
    }
}
