/*
 * Pairs a source UserInfo with a target UserInfo and saves and loads both as nested configuration
 * objects.
 */
using System;
using System.Xml;
using com.peltatec.utils.config;

namespace com.peltatec.inaport.config
{
	public class UserMap : ConfigBase
	{
		private UserInfo src;
		private UserInfo targ;
		
		public UserMap() : base()
		{
		}
		
		public UserMap(UserInfo src, UserInfo targ) : base()
		{
			this.src = src;
			this.targ = targ;
		}

		/// <summary>
		/// Joins the two users' ToString text with two tabs, a colon and two tabs; both src and
		/// targ must be set.
		/// </summary>
		public override string ToString() 
		{
			return (src.ToString() + "\t\t:\t\t" + targ.ToString());
		}

                public override XmlElement save(XmlDocument doc, string objName)
                {
                    XmlElement root = base.save(doc, objName);
                    addNode(doc, root, "src", src);
                    addNode(doc, root, "targ", targ);

                    return root;
                }

		public override object load(XmlNode root)
		{
			return (load(this, root));
		}
		
		/// <summary>
		/// Each child named src or targ is rebuilt by getNodeObj and cast to UserInfo; a missing
		/// child leaves that side as it was.
		/// </summary>
		public object load(UserMap loadObj, XmlNode root)
		{
			base.load(loadObj, root);
			XmlNodeList children = root.ChildNodes;
			for( int idx = 0; idx < children.Count; idx++ )
			{
		    		XmlNode node = children.Item(idx);
		    		if( node.Name.Equals("src") )
				    		loadObj.src = (UserInfo)getNodeObj(node);
		    		if( node.Name.Equals("targ") )
				    		loadObj.targ = (UserInfo)getNodeObj(node);
			}
			return (loadObj);
		}
		
		public UserInfo getSrc()
		{
			return (src);
		}

		public void setSrc(UserInfo src)
		{
			this.src = src;
		}

		public UserInfo getTarg()
		{
			return (targ);
		}
		
		public void setTarg(UserInfo targ)
		{
			this.targ = targ;
		}
	}
}
