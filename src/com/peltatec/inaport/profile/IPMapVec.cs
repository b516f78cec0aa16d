using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Xml;
using com.peltatec.utils.config;

namespace com.peltatec.inaport.profile
{
    /// <summary>
    /// An ordered list of source-to-target field maps. outSet mirrors the target field names in vec
    /// so each target can be used only once.
    /// </summary>
    public class IPMapVec : ConfigBase
    {
        public enum Sort { Source, Target }
        public enum SortOrder { Asc, Desc }

        private IPVector vec;
        private StringCollection outSet;

        public IPMapVec()
            : base()
        {
            vec = new IPVector();
            outSet = new StringCollection();
        }

        ///<summary>
        /// This method will add a map to the map set.
        ///<param name ="inFld"> 
        ///  The name of the input field.  Note, this could be a MapVec that needs to be run.
        ///</param>
        ///<param name ="outFld"> 
        ///  The name of the output field.
        ///</param>
        ///<param name ="flags"> 
        ///  Miscellaneous i flag for processing.
        ///</param>
        ///<param name ="skipSrc"> 
        ///  used by MapVec.  When set to true, record is skipped.
        ///</param>
        ///<param name ="skipTarg"> 
        ///  used by SCParser.  When set to true, parse of record is aborted without error.
        ///</param>
        ///</summary>
        public void addMap(string srcExpr, string inFld, string outFld, int flags,
          bool skipSrc, bool skipTarg, string notes)
        {
            // A map whose target field is already used is dropped without any error, so callers
            // must check outOK if they need to know whether it was added.
            if (outOK(outFld))
            {
                outSet.Add(outFld);
                IPMapPair pair = new IPMapPair(srcExpr, inFld, outFld, flags, skipSrc, skipTarg, notes);
                vec.Add(pair);
            }
        }
        public void addMap(IPMapPair map)
        {
            String outFld = map.getOutRecFldName();
            if (outOK(outFld))
            {
                outSet.Add(outFld);
                vec.Add(map);
            }
        }
        public void delMap(string srcExpr, String iName, String oName)
        {
            IPMapPair loop;
            bool foundIt;
            for (IEnumerator els = enumMap(); els.MoveNext(); )
            {
                loop = (IPMapPair)els.Current;
                // With no source expression, a map is matched by its input and output field names.
                // Otherwise it is matched by expression and output name. Only the first match is
                // removed.
                if (string.IsNullOrEmpty(srcExpr))
                    foundIt = loop.getInRecFldName().Equals(iName) && loop.getOutRecFldName().Equals(oName);
                else
                    foundIt = loop.getSrcExpr().Equals(srcExpr) && loop.getOutRecFldName().Equals(oName);
                if (foundIt)
                {
                    vec.removeElement(loop);
                    // The target name is freed here so it can be mapped again. This must stay in
                    // step with removing the pair from vec.
                    outSet.Remove(oName);
                    return;
                }
            }
        }
        /// This method will return an enumeration to cycle thru all of the 
        /// fields.
        ///<return>
        /// An enumeration of every map.
        ///</return> 
        public IEnumerator enumMap()
        {
            return vec.GetEnumerator();
        }
        /// <summary>
        /// The sort key joins the input and output names, for example "Name"+"FullName" gives
        /// "NameFullName". Two maps with the same joined key, compared ignoring case, make
        /// SortedList.Add throw ArgumentException. The enumerator returns KeyValuePair items, not
        /// IPMapPair.
        /// </summary>
        public IEnumerator getSortedEnum(Sort sort = Sort.Source, SortOrder order = SortOrder.Asc)
        {
            StringComparer comparer;
            if (order == SortOrder.Asc)
                comparer = StringComparer.InvariantCultureIgnoreCase;
            else
                comparer = new DescStringComparer();
            SortedList<String, IPMapPair> sorter = new SortedList<String, IPMapPair>(comparer);
            foreach (IPMapPair map in vec)
            {
                if (sort == Sort.Source)
                    sorter.Add(map.getInRecFldName() + map.getOutRecFldName(), map);
                else
                    sorter.Add(map.getOutRecFldName() + map.getInRecFldName(), map);
            }
            return sorter.GetEnumerator();
        }
        /// <summary>
        /// Swaps the arguments of the case-insensitive invariant comparer, which reverses the order
        /// for a descending sort. Equality and hash codes are unchanged.
        /// </summary>
        private class DescStringComparer : StringComparer
        {
            public override int GetHashCode(string s)
            {
                return StringComparer.InvariantCultureIgnoreCase.GetHashCode(s);
            }
            public override bool Equals(String x, String y)
            {
                return StringComparer.InvariantCultureIgnoreCase.Equals(y, x);
            }
            public override int Compare(String x, String y)
            {
                return StringComparer.InvariantCultureIgnoreCase.Compare(y, x);
            }
        }
        /// This method makes sure that the output variable name has not been assigned
        /// before...
        ///<return>
        /// True if the output name is not yet used.
        ///</return> 
        public bool outOK(string name)
        {
            if (outSet.Contains(name))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the input field of the first map whose output name matches exactly, case
        /// included, or an empty string if there is none.
        /// </summary>
        public String getInNameFor(String outName)
        {
            IPMapPair loop;
            for (IEnumerator els = enumMap(); els.MoveNext(); )
            {
                loop = (IPMapPair)els.Current;
                if (loop.getOutRecFldName().Equals(outName))
                    return loop.getInRecFldName();
            }
            return "";
        }
        //---------------------------------------------------------------------
        public override XmlElement save(XmlDocument doc, string objName)
        {
            XmlElement retSave = base.save(doc, objName);
            addNode(doc, retSave, "vec", vec);
            return retSave;
        }

        public override object load(XmlNode root)
        {
            return load(this, root);
        }

        public object load(IPMapVec loadObj, XmlNode root)
        {
            base.load(loadObj, root);

            XmlNodeList nodes = root.ChildNodes;
            for (int i = 0; i < nodes.Count; i++)
            {
                XmlNode node = nodes.Item(i);
                // The vec read from the file replaces the current one, but outSet is not cleared.
                // It is rebuilt below by adding to whatever it already holds.
                if (node.Name.Equals("vec"))
                    loadObj.vec = (IPVector)getNodeObj(node);
            }
            // Prepare the lookup map
            foreach (IPMapPair map in loadObj.vec)
            {
                // Entries are added without checking for duplicates, so a file that holds the same
                // target twice leaves that name in outSet twice, and a single delMap frees only
                // one of them.
                loadObj.outSet.Add(map.getOutRecFldName());
            }
            return loadObj;
        }
    } // class IPMapVec

} // namespace com.peltatec.inaport.profile
