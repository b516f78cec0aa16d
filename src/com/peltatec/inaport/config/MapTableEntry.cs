/*
 * A configuration entry that pairs a text to look for with its replacement, saved as lookFor and
 * replaceWith elements and read back by name.
 */
using System;
using System.Xml;

using com.peltatec.utils.config;

namespace com.peltatec.inaport.config
{
	public class MapTableEntry : ConfigBase
	{
		public string lookFor;
		public string replaceWith;
		
		public MapTableEntry() : base() 
		{
			lookFor = "";
			replaceWith = "";
		}


		public MapTableEntry(string l, string r) : base()
		{
			lookFor = l;
			replaceWith = r;
		}

		public override XmlElement save(XmlDocument doc, string objName) 
		{
			XmlElement base_node = base.save(doc, objName);			
			addNode(doc, base_node, "lookFor", lookFor);
			addNode(doc, base_node, "replaceWith", replaceWith);
			return base_node;
		}

		public override object load(XmlNode root) {
			return load(this, root);
		}

		/// <summary>
		/// Elements other than these two are ignored. A missing one keeps its current value, which
		/// is an empty string for an object built by the default constructor.
		/// </summary>
		public object load(MapTableEntry loadObj, XmlNode root) 
		{
			base.load(loadObj, root);					
			XmlNodeList childNodes = root.ChildNodes;
			for(int i=0; i<childNodes.Count; ++i) {
				XmlNode node = childNodes.Item(i);
				if (node.Name.Equals("lookFor") ) {
					loadObj.lookFor = getNodeStr(node);
				}
				if (node.Name.Equals("replaceWith") ) {
					loadObj.replaceWith = getNodeStr(node);
				}
			}
			return loadObj;
		}
	}
}
