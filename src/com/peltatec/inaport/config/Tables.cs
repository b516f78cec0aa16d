/*
 * Groups the configuration tables: a case list, three numbered maps, name prefix, middle and
 * suffix lists, expression snippets, a global variable hashtable, user maps and a character map.
 * save writes one element with a child per table, and load replaces each table whose child is
 * present. The constructor makes every table empty, so a child missing from the XML leaves an
 * empty table rather than null. getMap picks one of the numbered maps by 1, 2 or 3.
 */
using System;
using System.Xml;
using com.peltatec.inaport.exceptions;
using com.peltatec.utils.config;

namespace com.peltatec.inaport.config {
	
	public class Tables : ConfigBase {
		public ConfigVector pcase;
		public ConfigVector map1;
		public ConfigVector map2;
		public ConfigVector map3;
		
	  private ConfigVector namePref;
	  private ConfigVector nameSuff;
	  private ConfigVector nameMid;
	  private ConfigVector m_exprSnips;
	  
    private ConfigHashtable gloVars;
    private UserMapVec      userMaps;
    private CharMap         m_charMap;

    public ConfigVector NamePref {
      get {return namePref;}
      set {namePref = value;}
    }

    public ConfigVector NameSuff {
      get {return nameSuff;}
      set {nameSuff = value;}
    }

    public ConfigVector NameMid {
      get {return nameMid;}
      set {nameMid = value;}
    }
    
    
    public ConfigVector ExprSnips {
      get { return m_exprSnips;}
      set { m_exprSnips = value;}
    }

    /// <summary>
    /// Every field starts non-null, and load overwrites only the tables it finds in the XML.
    /// </summary>
    public Tables() {
        pcase   = new ConfigVector();
        map1    = new ConfigVector();
        map2    = new ConfigVector();
        map3    = new ConfigVector();
        namePref= new ConfigVector();
        nameMid = new ConfigVector();
        nameSuff= new ConfigVector();
        gloVars = new ConfigHashtable();
        userMaps= new UserMapVec();
        m_charMap =   new CharMap();
        m_exprSnips = new ConfigVector();
    }
		                     
		public override XmlElement save(XmlDocument doc,
		                     String objName) {
		  // The child names written here must match those tested in load, or that table is lost on
		  // a round trip.
		  XmlElement e = base.save(doc, objName);

      addNode (doc, e, "pcase",   pcase);
      addNode (doc, e, "map1",    map1);
      addNode (doc, e, "map2",    map2);
      addNode (doc, e, "map3",    map3);
      addNode (doc, e, "namePref",namePref);
      addNode (doc, e, "nameMid" ,nameMid);
      addNode (doc, e, "nameSuff",nameSuff);
      addNode (doc, e, "gloVars", gloVars);
      addNode (doc, e, "userMaps", userMaps);
      addNode (doc, e, "charMap", m_charMap);
      addNode (doc, e, "exprSnips", m_exprSnips);

      return e;
    }

    public override object load(XmlNode root) {
      return load(this, root);
    }

    /// <summary>
    /// Each child name is tested on its own, so unknown names are skipped and a repeated name
    /// leaves the later value. Each object from getNodeObj is cast to its field's type; an object
    /// of another type throws InvalidCastException.
    /// </summary>
    public object load(Tables loadObj,
                       XmlNode root) {
      base.load(loadObj, root);

      XmlNodeList nl = root.ChildNodes;
      for (int i=0; i<nl.Count; i++) {
        XmlNode n = nl.Item(i);
        if (n.Name.Equals ("pcase")) {
          loadObj.pcase = (ConfigVector)getNodeObj (n);
        }
        if (n.Name.Equals ("map1")) {
          loadObj.map1 = (ConfigVector)getNodeObj (n);
        }
        if (n.Name.Equals ("map2")) {
          loadObj.map2 = (ConfigVector)getNodeObj (n);
        }
        if (n.Name.Equals ("map3")) {
          loadObj.map3 = (ConfigVector)getNodeObj (n);
        }
        if (n.Name.Equals ("namePref")) {
          loadObj.namePref = (ConfigVector)getNodeObj (n);
        }
        if (n.Name.Equals ("nameMid")) {
          loadObj.nameMid = (ConfigVector)getNodeObj (n);
        }
        if (n.Name.Equals ("nameSuff")) {
          loadObj.nameSuff = (ConfigVector)getNodeObj (n);
        }
        if (n.Name.Equals ("gloVars")) {
          loadObj.gloVars = (ConfigHashtable)getNodeObj (n);
        }
        if (n.Name.Equals ("userMaps")) {
          loadObj.userMaps = (UserMapVec)getNodeObj (n);
        }
        if (n.Name.Equals ("charMap")) {
          loadObj.m_charMap = (CharMap)getNodeObj (n);
        }
        if (n.Name.Equals ("exprSnips")) {
          loadObj.m_exprSnips = (ConfigVector)getNodeObj (n);
        }
      }
      return loadObj;
    }
    
    
    /// <summary>
    /// Only 1 to 3 are valid. Any other number, such as 0 or 4, throws an MVException carrying the
    /// method name and the number.
    /// </summary>
    public ConfigVector getMap(int n) {
      switch(n) {
      case 1: return map1;
      case 2: return map2;
      case 3: return map3;
      default: {
			  throw new com.peltatec.inaport.exceptions.MVException(MVErrors.SWITCH, new string[2] {"Tables.getMap", n.ToString()});
        }
      }
    }
    
    public ConfigHashtable getGloVars() {
      return gloVars;
    }
    
    public void setGloVars(ConfigHashtable gloVars) {
      this.gloVars = gloVars;
    }
    
    public UserMapVec getUserMapVec() {
      return userMaps;
    }
    
    public void setUserMapVec (UserMapVec vec) {
      this.userMaps = vec;
    }
    /// <summary>
    /// No setter exists, so only load replaces the character map.
    /// </summary>
    public CharMap getCharMap() {
      return this.m_charMap;
    }
  }
}
