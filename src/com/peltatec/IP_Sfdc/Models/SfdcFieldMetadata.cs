/*
 * Wraps the describe of one field, keeping the source object and copying selected attributes. Its
 * picklist values become entries that CheckPicklistVal searches.
 */
using System;
using System.Collections.Generic;
using NetCoreForce.Client.Models;

namespace com.peltatec.IP_Sfdc.Models
{
    /// <summary>
    /// Copies only some describe attributes; sortable, filterable, nameField and
    /// restrictedPicklist are never set here and stay false unless assigned later.
    /// </summary>
    public class SfdcFieldMetadata
    {
        private SObjectFieldMetadata _sofmd { get; set; }

        public SfdcFieldMetadata(SObjectFieldMetadata sofmd)
        {
            _sofmd = sofmd;

            name = sofmd.Name;
            label = sofmd.Label;
            length = sofmd.Length;
            type = sofmd.Type;
            unique = sofmd.Unique;
            createable = sofmd.Creatable;
            updateable = sofmd.Updateable;
            nillable = sofmd.Nillable;
            custom = sofmd.Custom;
            idLookup = sofmd.IdLookup;

            // A fresh list is built for each field; a field without picklist values gets an empty
            // list.
            picklistValues = new List<PickListEntry>();
            foreach (PickListValue plv in sofmd.PicklistValues)
            {
                picklistValues.Add(new PickListEntry(plv));
            }

        }

        public override string ToString()
        {
            // Prints sortable, filterable and restrictedPicklist, which this constructor
            // leaves false, so they show as N unless set elsewhere.
            return String.Format("{0}  Label: {1}  Type: {2}  Length: {3}  Sortable:{4}  Create:{5}  Update:{6}  Filterable:{7}  Custom:{8}  Nullable:{9} RestrictedPicklist:{10}  IdLookup:{11}", 
             name, label, type, length, sortable ? "Y" : "N", createable ? "Y" : "N", updateable ? "Y" : "N", filterable ? "Y" : "N", custom ? "Y" : "N", nillable ? "Y" : "N", restrictedPicklist ? "Y" : "N", idLookup ? "Y" : "N" );
        }

        /// <summary>
        /// Case is kept as described; SfdcEntityMetadata.FieldsByName lowercases it for its keys.
        /// </summary>
        public string name { get; set; }
        public string label { get; set; }
        public int length { get; set; }
        public string type { get; set; }
        public bool sortable { get; set; }
        public bool updateable { get; set; }
        public bool unique { get; set; }
        public bool nameField { get; set; }
        public bool idLookup { get; set; }
        public bool createable { get; set; }
        public bool filterable { get; set; }
        public bool custom { get; set; }
        public bool nillable { get; set; }
        public bool restrictedPicklist { get; set; }
        public List<PickListEntry> picklistValues { get; set; }

        /// <summary>
        /// Matches val against each entry's value, not its label, using an ordinal case-sensitive
        /// comparison, and returns on the first hit; with values Open and Closed, "Open" gives true
        /// but "open" gives false. An empty list always returns false, and a null val throws
        /// NullReferenceException once there is an entry to compare.
        /// </summary>
        public bool CheckPicklistVal(string val)
        {
            foreach (PickListEntry pck in picklistValues)
            {
                if (val.Equals(pck.value))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
