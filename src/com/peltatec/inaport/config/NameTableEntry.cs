/*
 * Holds one search string, lookFor, which ConfigBase helpers save to and load from XML. It also
 * keeps two shared tables of regular-expression patterns for titles before a name and qualifiers
 * after it. Suffix patterns are anchored with \s*$ and prefix patterns with ^, so they match only
 * at the end or the start of a name. All but one use (?i) for case-insensitive matching.
 */
using System;
using System.Xml;
using com.peltatec.utils.config;

namespace com.peltatec.inaport.config {
	public class NameTableEntry : ConfigBase {
		/// <summary>
		/// Empty after the parameterless constructor; the string constructor stores its argument as
		/// given, null included.
		/// </summary>
		public String lookFor;

    /// <summary>
    /// Each suffix pattern may take a leading comma and spaces, and most may take a trailing comma;
    /// dots between letters are optional. So "Jr", ", Jr." and " jr," all match the first entry.
    /// The bare comma entry matches only a dangling comma after a word.
    /// </summary>
    public static readonly string[] DefaultSuffixes = new string[] { 
		        "(?i)\\b,?\\s*Jr\\.?,?\\s*$", 
            "(?i)\\b,?\\s*Sr\\.?,?\\s*$",
            "(?i)\\b,?\\s*1st\\s*$",
            "(?i)\\b,?\\s*2nd\\s*$",
            "(?i)\\b,?\\s*3rd\\s*$",
            "(?i)\\b,?\\s*I+V?\\s*$",
            "(?i)\\b,?\\s*First\\s*$",
            "(?i)\\b,?\\s*Second\\s*$",
            "(?i)\\b,?\\s*Third\\s*$",
            "\\b,\\s*$",
            "(?i)\\b,?\\s*M\\.?\\s*P\\.?\\s*A\\.?,?\\s*$",
            "(?i)\\b,?\\s*C\\.?\\s*P\\.?\\s*A\\.?,?\\s*$",
            "(?i)\\b,?\\s*C\\.?\\s*F\\.?\\s*A\\.?,?\\s*$",
            "(?i)\\b,?\\s*P\\.?\\s*h\\.?\\s*D\\.?,?\\s*$",
            "(?i)\\b,?\\s*M\\.?\\s*B\\.?\\s*A\\.?,?\\s*$",
            "(?i)\\b,?\\s*D\\.?\\s*D\\.?\\s*S\\.?,?\\s*$",
            "(?i)\\b,?\\s*C\\.?\\s*T\\.?\\s*C\\.?,?\\s*$",
            "(?i)\\b,?\\s*E\\.?\\s*S\\.?\\s*Q\\.?,?\\s*$",
            "(?i)\\b,?\\s*U\\.?\\s*S\\.?\\s*M\\.?\\s*C\\.?,?\\s*$",
            "(?i)\\b,?\\s*M\\.?\\s*D\\.?,?\\s*$",
            "(?i)\\b,?\\s*ED\\.?D\\.?,?\\s*$"
            
            };
            
    /// <summary>
    /// Prefix patterns consume the title and the whitespace after it; the combined "Mr and Mrs"
    /// form is listed ahead of the single Mr/Mrs pattern.
    /// </summary>
    public static readonly string[] DefaultPrefixes = new String[] { 
              "(?i)^Mr\\.?\\s*(and|&)\\s*Mrs?\\b\\.?\\s*", 
              "(?i)^Mrs?\\b\\.?\\s*",
              "(?i)^Ms\\b\\.?\\s*",
              "(?i)^Miss\\b\\.?\\s*",
              "(?i)^Drs?\\b\\.?\\s*",
              "(?i)^(Brigadier|Lieutenant|Major|LT\\.?\\s*)?\\s*(Lieutenant|Major|Colonel|General)?\\b\\s*",
              "(?i)^(Prime)?\\s*(Deputy)?\\s*(Minister)\\s*?\\b",
              "(?i)^Officer\\b\\s*",
              "(?i)^Lord\\b\\s*",
              "(?i)^Ambassador\\b\\s*",
              "(?i)^(The)?\\s*Hon(orable)?\\b\\.?",
              "(?i)^Dott\\b\\.?\\s*",
              "(?i)^(Secretary)?\\s*(of)?\\b\\s*",
              "(?i)^Governor\\b\\s*",
              "(?i)^Mayor\\b\\s*"
              };

    public NameTableEntry() {
      lookFor = "";
    }
    
    public NameTableEntry (String s) {
      lookFor = s;
    }

		public override XmlElement save(XmlDocument doc,
		                     String objName) {
		  XmlElement e = base.save(doc, objName);

      addNode(doc, e, "lookFor", lookFor);
    
      return e;
    }

    public override object load(XmlNode root) {
      return load(this, root);
    }

    /// <summary>
    /// The base fields load first; a missing lookFor child leaves the current value.
    /// </summary>
    public object load(NameTableEntry loadObj,
                       XmlNode root) {
      base.load(loadObj, root);

      XmlNodeList nl = root.ChildNodes;
      for (int i=0; i<nl.Count; i++) {
        XmlNode n = nl.Item(i);
        if        (n.Name.Equals("lookFor")) {
          loadObj.lookFor = getNodeStr(n);
        }
      }
      return loadObj;
    }
  }
}
