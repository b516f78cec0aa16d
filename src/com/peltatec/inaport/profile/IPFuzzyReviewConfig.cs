/*
 * Keeps a set of IPFuzzyReviewConfigTable objects in a Hashtable keyed by table name for lookup,
 * and moves them through a ConfigVector when writing or reading XML. save copies every table value
 * into a fresh vector and stores it under a tables child. load reads that vector back and inserts
 * each entry into the Hashtable under its own table name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using com.peltatec.utils.config;

namespace com.peltatec.inaport.profile
{
    public class IPFuzzyReviewConfig : ConfigBase
    {
        private Hashtable m_tables;

        private ConfigVector m_serialiseTables;

        public IPFuzzyReviewConfig()
        {
            // Objects are saved/loaded in different containers:
            // - Key as table name, and table object as a table of containers
            // - ConfigVector, each container is a table object

            m_tables = new Hashtable();
            m_serialiseTables = new ConfigVector();
        }

        public Hashtable getTables()
        {
            return m_tables;
        }

        /// <summary>
        /// Hashtable.Add throws ArgumentException when the name is already present, so adding a
        /// duplicate name fails rather than replacing the existing table.
        /// </summary>
        public IPFuzzyReviewConfigTable addTable(String name)
        {
            IPFuzzyReviewConfigTable t = new IPFuzzyReviewConfigTable();
            t.setTableName(name);
            m_tables.Add(name, t);

            return t;
        }

        /// <summary>
        /// Returns null for a name that is not present, because the Hashtable indexer does so;
        /// delTable on a missing name does nothing.
        /// </summary>
        public IPFuzzyReviewConfigTable getTable(String name)
        {
            return (IPFuzzyReviewConfigTable)m_tables[name];
        }

        public void delTable(String name)
        {
            m_tables.Remove(name);
        }

        // Save XML.
        public override XmlElement save(XmlDocument doc, String objName)
        {
            // The vector is rebuilt on each save, so tables deleted since the last save are not
            // written. Its order follows Hashtable enumeration, which does not promise insertion
            // order.
            m_serialiseTables = new ConfigVector();

            //Add the tables hashtable elements to the ConfigVector, which is easier to serialise
            IDictionaryEnumerator tableEnumerator = m_tables.GetEnumerator();
            while (tableEnumerator.MoveNext())
            {
                IPFuzzyReviewConfigTable t = (IPFuzzyReviewConfigTable)tableEnumerator.Value;
                m_serialiseTables.Add(t);
            }

            XmlElement e = base.save(doc, objName);
            addNode(doc, e, "tables", m_serialiseTables);

            return e;
        }// save(doc, root)

        public override object load(XmlNode root)
        {
            return load(this, root);
        }

        public object load(IPFuzzyReviewConfig loadObj, XmlNode root)
        {
            base.load(loadObj, root);

            XmlNodeList nodeList = root.ChildNodes;

            for (int i = 0; i < nodeList.Count; i++)
            {
                XmlNode node = nodeList.Item(i);

                if (node.Name.Equals("tables"))
                {
                    // The cast expects getNodeObj to yield a ConfigVector; any other object type
                    // throws InvalidCastException here.
                    loadObj.m_serialiseTables = (ConfigVector)getNodeObj(node);
                }
            }

            //Put deserialised elements into Hashtable.
            IEnumerator tableEnumerator = loadObj.m_serialiseTables.GetEnumerator();
            // Entries go into this instance's m_tables under getTableName(); when called through
            // load(root), that is the same object as loadObj. A repeated name, or a name the
            // Hashtable already holds, throws from Add. With no tables child on a freshly built
            // object, the vector is the empty one from the constructor and nothing is added.
            while (tableEnumerator.MoveNext())
            {
                IPFuzzyReviewConfigTable t = (IPFuzzyReviewConfigTable)tableEnumerator.Current;
                m_tables.Add(t.getTableName(), t);
            }

            return loadObj;
        }

    }
}
