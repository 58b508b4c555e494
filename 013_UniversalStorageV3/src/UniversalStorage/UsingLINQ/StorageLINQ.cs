/*
 * Walks a tree of DataNodeBase nodes depth-first and yields, as StorageDataValueInfo objects, the
 * nodes whose type falls in a configured level range, each carrying its chain of ancestors.
 * Callers set the start node and range with SetLINQParams, which returns the same instance so it
 * can be enumerated directly. They may register name filters with SetLINQTest before enumerating.
 * SearchByLINQ wraps this in a LINQ query with a second, exact-name filter over the node and its
 * ancestors, and loads each match. A progress dialog runs during the walk and its stop signal ends
 * the search early.
 */
using System;

using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;  //v fomu Dialogs
using EvtaDor.DialogsWPF;

using UniversalDataV3;
using UniversalDataV3.Convert;
using UniversalDataV3.Node;
using UniversalDataV3.Values;

using System.Collections.Specialized;


namespace UniversalStorage.UsingLINQ
{
    public class StorageLINQ : System.Collections.IEnumerable
    {
        public enum EnumSearchLINQOutputType {StorageDataValueInfo=0,DataValueExtBase=1}
        private EnumSearchLINQOutputType searchLINQOutputType;
        
        DataNodeBase.EnumType searchLINQNodeTypeHigh = DataNodeBase.EnumType.Patient;
        DataNodeBase.EnumType searchLINQNodeTypeLow = DataNodeBase.EnumType.ReportResult;
        DataNodeBase searchLINQDataNodeStart = null;
        /// <summary>
        /// Pending nodes; index 0 is visited next and children are inserted at the front, so the
        /// list works as a stack and the walk is depth-first pre-order.
        /// </summary>
        List<DataNodeBase> searchLINQOpenNodes = null;
        /// <summary>
        /// Counts visited nodes for the progress display; it is reset only when a search ends with
        /// searchLINQLast true, so a chain of searches with last false keeps counting on one
        /// dialog.
        /// </summary>
        int searchLINQNodesCount=0;
        
        //progress dialog
        IUseProgressActivity iProgressActivity = null;
        
        bool searchLINQLast = true;

        //test udaju
        Dictionary<DataNodeBase.EnumType, StringCollection> dataTypesAndNames = new Dictionary<DataNodeBase.EnumType, StringCollection>();

        //iterator
        public System.Collections.IEnumerator GetEnumerator()
        {
            // Because this is an iterator, none of this setup runs until the first MoveNext; the
            // progress dialog is created once and reused by later enumerations.
            if (iProgressActivity == null) 
                iProgressActivity = new UseProgressActivity ("Prohledavani uloziste", "Pocet prohledanych polozek", true);
            
            if (searchLINQOpenNodes == null)
                searchLINQOpenNodes = new List<DataNodeBase> ();
            else
                searchLINQOpenNodes.Clear ();
            
            // Each enumeration restarts from searchLINQDataNodeStart with a cleared stack.
            searchLINQOpenNodes.Insert (0, searchLINQDataNodeStart);
            
            if (iProgressActivity != null) 
                iProgressActivity.Items (0);
            if (iProgressActivity != null) 
                iProgressActivity.Start ();
            
            while (searchLINQOpenNodes.Count > 0) 
            {
                ++searchLINQNodesCount;
                
                // A stop request from the progress dialog ends the walk; items already yielded
                // stay valid, and the dialog is still hidden only if searchLINQLast is set.
                if (iProgressActivity != null && iProgressActivity.StopSignal) 
                    break;
                
                DataNodeBase dataNode = searchLINQOpenNodes[0];
                searchLINQOpenNodes.RemoveAt (0);
                
                //progress taky pri kazdy iteraci
                if (iProgressActivity != null) 
                    iProgressActivity.ItemActual ((uint)searchLINQNodesCount);

                //optimalizace pokud je rozbal a data jsou vyplnena
                if (dataTypesAndNames.ContainsKey (dataNode.Type) && !dataTypesAndNames[dataNode.Type].Contains (dataNode.Value.Name))
                {
                    // A node whose type has a SetLINQTest entry but whose name is not in it is
                    // skipped before expansion, so its whole subtree is pruned; for example
                    // SetLINQTest(Patient) with no names excludes every Patient node and
                    // everything below it. Types without an entry are not filtered.
                    continue;
                }

                //pokud je zadany hledany level pak jej zrovna nactu
                if ((dataNode.Type != DataNodeBase.EnumType.RootData) &&
                    (dataNode.Type >= searchLINQNodeTypeHigh) &&
                    (dataNode.Type <= searchLINQNodeTypeLow))
                {
                    // The range check uses the enum's numeric order, so searchLINQNodeTypeHigh
                    // must not be greater than searchLINQNodeTypeLow or nothing is yielded;
                    // RootData nodes are never yielded.
                    switch (searchLINQOutputType)
                    {
                        case EnumSearchLINQOutputType.StorageDataValueInfo:
                            StorageDataValueInfo syncData = new StorageDataValueInfo (dataNode.Value,dataNode);
                            
                            DataNodeBase tempNode = dataNode;
                            // Ancestors are added nearest first, from the parent up to the node
                            // with no parent, so GetPathNodeType can later find a node of any
                            // higher level.
                            while (tempNode.Parent != null)
                            {
                                tempNode = tempNode.Parent;
                                syncData.AddPath (new StorageDataValue (tempNode.Value, tempNode));
                            }

                            yield return syncData;
                            break;

                        case EnumSearchLINQOutputType.DataValueExtBase:
                            break;
                    }
                }

                // Only nodes above the lowest searched level are expanded, which stops the walk at
                // searchLINQNodeTypeLow; RootData nodes are not expanded by this check.
                if (dataNode.Type != DataNodeBase.EnumType.RootData &&
                    dataNode.Type < searchLINQNodeTypeLow)
                    ExpandNode (dataNode);
            }

            if (searchLINQLast)
            {
                if (iProgressActivity != null) iProgressActivity.Hide ();
                searchLINQNodesCount = 0;
            }
        }

        private void ExpandNode(DataNodeBase dataNodeBase)
        {
            searchLINQOpenNodes.InsertRange (0, dataNodeBase.GetChildren ());
        }
        
        

        #region using It Parameters
        public StorageLINQ SetLINQParams(DataNodeBase dataNodeMain, DataNodeBase.EnumType nodeType, bool last)
        {
            return SetLINQParams (dataNodeMain, nodeType, nodeType, last);
        }

        public StorageLINQ SetLINQParams(DataNodeBase dataNodeMain, DataNodeBase.EnumType nodeTypeHigh, DataNodeBase.EnumType nodeTypeLow, bool last)
        {
            searchLINQNodeTypeHigh = nodeTypeHigh;
            searchLINQNodeTypeLow = nodeTypeLow;
            searchLINQDataNodeStart = dataNodeMain;
            // Resets the output type, so SetLINQOutput must be called after this to take effect.
            searchLINQOutputType = EnumSearchLINQOutputType.StorageDataValueInfo;
            searchLINQLast = last;
            
            return this;
        }

        public void SetLINQTestClear()
        {
            dataTypesAndNames.Clear ();
        }
        
        public bool SetLINQTest (DataNodeBase.EnumType nodeType, params string[] names)
        {
            StringCollection stringCollection = new StringCollection ();
            stringCollection.AddRange (names);
            try {
                // Dictionary.Add throws for a type already registered, which turns into false;
                // call SetLINQTestClear before registering a type again. An empty names array
                // prunes every node of that type.
                dataTypesAndNames.Add (nodeType, stringCollection);
                return true;
            } catch {
                return false;
            }
        }
        
        public StorageLINQ SetLINQOutput (EnumSearchLINQOutputType outputType)
        {
            searchLINQOutputType = outputType;
            return this;
        }
        #endregion

        #region SearchBy...
        public StorageDataValueInfo[] SearchByLINQ(DataNodeBase dataNodeMain, DataNodeBase.EnumType nodeType, Dictionary<DataNodeBase.EnumType, string> dataTypesAndNames)
        {
            return SearchByLINQ (dataNodeMain, nodeType, dataTypesAndNames, true);
        }

        public StorageDataValueInfo[] SearchByLINQ(DataNodeBase dataNodeMain, DataNodeBase.EnumType nodeType, Dictionary<DataNodeBase.EnumType, string> dataTypesAndNames, bool last)
        {
            List<StorageDataValueInfo> lsStorageDataValueInfos = new List<StorageDataValueInfo>();
            
            // The query is lazy: the tree walk, the filter and the loading below run interleaved
            // as foreach pulls items. The dataTypesAndNames parameter here is a separate
            // exact-name filter, not the field used by SetLINQTest, which still prunes during the
            // walk.
            var syncDataAll = (from StorageDataValueInfo item 
                               in SetLINQParams(dataNodeMain, nodeType,last).OfType<StorageDataValueInfo>() 
                               where MyWherePredicate(item, dataTypesAndNames) 
                               select item);
            foreach (var item in syncDataAll)
            {
                // Loads the matched node and copies its loaded Value into the result, so returned
                // items carry full data while non-matching nodes stay unloaded.
                item.value.dataNode.Load();                
                item.value.dataValue = item.value.dataNode.Value;
                
                lsStorageDataValueInfos.Add (item);
            }

            return lsStorageDataValueInfos.ToArray ();
        }

        public bool MyWherePredicate(StorageDataValueInfo c, Dictionary<DataNodeBase.EnumType, string> dataTypesAndNames)
        {
            try
            {
                DataNodeBase dataNodeBase = null;
                // Every key must match: for the item's own type the item's name is compared,
                // otherwise the name of the ancestor of that type from the recorded path; an empty
                // dictionary accepts every item.
                foreach (DataNodeBase.EnumType item in dataTypesAndNames.Keys)
                {
                    if (c.value.dataNode.Type == item)
                    {
                        dataNodeBase = c.value.dataNode;
                    }
                    else
                    {
                        dataNodeBase = c.GetPathNodeType(item).dataNode;
                    }

                    if (dataNodeBase.Value.Name != dataTypesAndNames[item])
                    {
                        return false;
                    }
                }

                return true;
            }
            catch
            {
                // Any exception while resolving a node or its name makes the item fail the filter
                // rather than stopping the search.
                return false;
            }
        }
        #endregion
    }
}
