/*
 * Flattens the basic describe of one object into settable properties. The constructor copies
 * thirteen of the attributes. The property urls stays null, and deprecatedAndHidden,
 * customSetting, feedEnabled, mergeable, replicateable, retrieveable and triggerable stay false
 * unless they are assigned later.
 */
using NetCoreForce.Client.Models;
using System.Collections.Generic;

namespace com.peltatec.IP_Sfdc.Models
{
    public class SfdcEntityGlobalMetadata
    {
        public SfdcEntityGlobalMetadata(SObjectDescribeBasic so)
        {
            name = so.Name;
            label = so.Label;
            keyPrefix = so.KeyPrefix;
            labelPlural = so.LabelPlural;
            custom = so.Custom;
            layoutable = so.layoutable;
            activateable = so.Activateable;
            createable = so.Creatable;
            updateable = so.Updateable;
            queryable = so.Queryable;
            searchable = so.Searchable;
            deletable = so.Deletable;
            undeletable = so.Undeletable;

        }

        /// <summary>
        /// Shows the label, then the API name in parentheses; for example, label Account and name
        /// Account give "Account  (Account)" with two spaces.
        /// </summary>
        public override string ToString()
        {
            return label + "  (" + name + ")";
        }

        public string name { get; set; }
        public string label { get; set; }
        public string keyPrefix { get; set; }
        public string labelPlural { get; set; }
        public Dictionary<string, string> urls { get; set; }
        public bool custom { get; set; }
        public bool layoutable { get; set; }
        public bool activateable { get; set; }
        public bool createable { get; set; }
        public bool updateable { get; set; }
        public bool queryable { get; set; }
        public bool searchable { get; set; }
        public bool deprecatedAndHidden { get; set; }
        public bool customSetting { get; set; }
        public bool deletable { get; set; }
        public bool feedEnabled { get; set; }
        public bool mergeable { get; set; }
        public bool replicateable { get; set; }
        public bool retrieveable { get; set; }
        public bool undeletable { get; set; }
        public bool triggerable { get; set; }
    }
}
