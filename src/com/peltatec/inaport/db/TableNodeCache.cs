/*
 * Keeps one shared registry that gives every added table node a unique key. AddNode takes the key
 * from the node's alias or its table name, adds a numbered suffix on a clash and writes the chosen
 * key back to the node, so GetNode can later find it by that alias.
 */
using System.Collections.Generic;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db
{
    /// <summary>
    /// Cache of table nodes, keyed by unique table alias.
    /// </summary>
    class TableNodeCache
    {
        private static TableNodeCache m_cache;
        Dictionary<string, IPTableNode> m_dict;

        private TableNodeCache()
        {
            m_dict = new Dictionary<string, IPTableNode>();
        }

        public static TableNodeCache Cache
        {
            get
            {
                if (m_cache == null)
                {
                    m_cache = new TableNodeCache();
                }
                return m_cache;
            }
        }
        public void ClearCache()
        {
            if (m_dict != null)
            {
                m_dict.Clear();
            }
        }

        /// <summary>
        /// The Dictionary indexer throws KeyNotFoundException for a key that was never added.
        /// </summary>
        public IPTableNode GetNode(string key)
        {
            return m_dict[key];
        }

        public void AddNode(IPTableNode tn)
        {
            string key = tn.TableAlias; // May be null
            if (string.IsNullOrEmpty(key))
            {
                key = tn.getTableName();
            }
            int idx = 1;
            // On a clash the suffix is built from the table name, not the alias: a second ORDERS
            // node becomes ORDERS_01, the next ORDERS_02.
            while (m_dict.ContainsKey(key))
            {
                key = tn.getTableName() + "_" + idx.ToString("00");
                idx++;
            }
            m_dict[key] = tn;
            tn.TableAlias = key;
        }
        static IPTableNode m_currentNode;
        public IPTableNode CurrentNode
        {
            get
            {
                return m_currentNode;
            }
            set
            {
                m_currentNode = value;
            }
        }
    }
}
