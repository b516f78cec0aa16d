/*
 * Wraps the full describe of one object. The constructor keeps the source object, copies a few
 * object-level flags and converts every describe field into a field metadata entry. FieldsByName
 * then builds a lookup from lowercased field name to those entries on first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetCoreForce.Client.Models;

namespace com.peltatec.IP_Sfdc.Models
{
    public class SfdcEntityMetadata
    {
        private Dictionary<string, SfdcFieldMetadata> m_fieldsbyName = null;
        public SObjectDescribeFull SOObjDescFull { get; set; }

        public SfdcEntityMetadata(SObjectDescribeFull so)
        {
            SOObjDescFull = so;

            name = so.Name;
            label = so.Label;
            createable = so.Creatable;
            updateable = so.Updateable;
            queryable = so.Queryable;
            searchable = so.Searchable;
            keyPrefix = so.KeyPrefix;

            fields = new List<SfdcFieldMetadata>();
            foreach (SObjectFieldMetadata sofmd in so.Fields)
            {
                fields.Add(new SfdcFieldMetadata(sofmd));
            }

        }

        public string name { get; set; }
        public string label { get; set; }
        public bool createable { get; set; }
        public bool updateable { get; set; }
        public bool queryable { get; set; }
        public bool searchable { get; set; }
        public string keyPrefix { get; set; }
        public List<SfdcFieldMetadata> fields { get; set; }

        public Dictionary<string, SfdcFieldMetadata> FieldsByName
        {
            get
            {
                // The map is rebuilt whenever it is null or empty, so an object with no fields
                // rebuilds an empty map on each read; once filled, it is cached and ignores later
                // changes to fields.
                if (m_fieldsbyName == null || m_fieldsbyName.Count == 0)
                {
                    m_fieldsbyName = new Dictionary<string, SfdcFieldMetadata>();
                    foreach (SfdcFieldMetadata sfmd in fields)
                    {
                        // Keys are lowercased with the current culture, so lookups must lowercase
                        // too; two names that differ only in case make Dictionary.Add throw
                        // ArgumentException.
                        m_fieldsbyName.Add(sfmd.name.ToLower(), sfmd);
                    }
                }
                return m_fieldsbyName;
            }
        }
    }
}
