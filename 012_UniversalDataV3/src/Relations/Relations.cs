using System;
using System.Collections.Generic;
using UniversalDataV3.Constants;

namespace UniversalDataV3.Relations
{
    /// <summary>
    /// One step of a path in the data tree: the type and the name of the value.
    /// </summary>
    public class PathItem
    {
        public ConstantTypes.EnumDataValueType type = ConstantTypes.EnumDataValueType.Nulovy;
        public string name = string.Empty;
    }

    /// <summary>
    /// A named link from one path in the data tree to another, each with its time.
    /// </summary>
    public class Relation
    {
        List<PathItem> pathItemsFrom = new List<PathItem>();
        List<PathItem> pathItemsTo = new List<PathItem>();

        public string Name { get; set; }
        public DateTime DateTimeFrom { get; set; }
        public DateTime DateTimeTo { get; set; }

        public IEnumerable<PathItem> PathItemsFrom
        {
            get { return pathItemsFrom; }
        }

        public IEnumerable<PathItem> PathItemsTo
        {
            get { return pathItemsTo; }
        }

        /// <summary>
        /// atFirst puts the item at the start of the path, otherwise it is appended.
        /// </summary>
        public void AddPathItemsFrom(PathItem pathItem, bool atFirst)
        {
            if (atFirst) pathItemsFrom.Insert(0, pathItem); else pathItemsFrom.Add(pathItem);
        }

        public void AddPathItemsTo(PathItem pathItem, bool atFirst)
        {
            if (atFirst) pathItemsTo.Insert(0, pathItem); else pathItemsTo.Add(pathItem);
        }
    }

    public class Relations
    {
        List<Relation> relations = new List<Relation>();

        public Relation[] All
        {
            get { return relations.ToArray(); }
            set { relations = new List<Relation>(value); }
        }

        public void Add(Relation relation)
        {
            relations.Add(relation);
        }
    }
}
