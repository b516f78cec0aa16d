/*
 * Holds a source expression, a target expression and notes, and stores them in XML as child
 * elements named srcExpr, targExpr and notes, on top of the base class's own save and load.
 */
using System;
using System.Xml;
using com.peltatec.utils.config;

namespace com.peltatec.inaport.profile
{
  public class IPIndexMap : ConfigBase
  {
    private string srcExpr;
    private string targExpr;
    private string notes;

    public IPIndexMap()
    {
      srcExpr = "";
      targExpr = "";
      notes = "";
    }
    public IPIndexMap(string srcExp, string targExp)
    {
      srcExpr = srcExp;
      targExpr = targExp;
      notes = "";
    }
    public IPIndexMap(string srcExp, string targExp, string notes)
    {
      srcExpr = srcExp;
      targExpr = targExp;
      this.notes = notes;
    }

    /// <summary>
    /// Each getter returns an empty string in place of null, which the constructors store when
    /// given null arguments.
    /// </summary>
    public string getSrcExpr()
    {
      if (srcExpr == null)
        return "";
      return srcExpr;
    }
    public string getTargExpr()
    {
      if (targExpr == null)
        return "";
      return targExpr;
    }
    public string getNotes()
    {
      if (notes == null)
        return "";
      return notes;
    }

    public override XmlElement save(XmlDocument doc, string objName)
    {
      XmlElement retSave = base.save(doc, objName);
      addNode(doc, retSave, "srcExpr", srcExpr);
      addNode(doc, retSave, "targExpr", targExpr);
      addNode(doc, retSave, "notes", notes);
      return retSave;
    }

    public override object load(XmlNode root)
    {
      return load(this, root);
    }

    /// <summary>
    /// Fills loadObj rather than this and ignores unknown child names; a missing element leaves
    /// that field as it was (empty after the default constructor), and if a name repeats, the last
    /// element wins.
    /// </summary>
    public object load(IPIndexMap loadObj, XmlNode root)
    {
      base.load(loadObj, root);

      XmlNodeList nodes = root.ChildNodes;
      for (int i = 0; i < nodes.Count; i++)
      {
        XmlNode node = nodes.Item(i);
        String nodeName = node.Name;
        if (nodeName.Equals("srcExpr"))
          loadObj.srcExpr = getNodeStr(node);
        if (nodeName.Equals("targExpr"))
          loadObj.targExpr = getNodeStr(node);
        if (nodeName.Equals("notes"))
          loadObj.notes = getNodeStr(node);

      } // for
      return loadObj;
    }

  } // class

} // namespace
