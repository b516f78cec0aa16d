/*
 * Holds one named table of string pairs and answers lookups by exact key, by the first matching
 * key pattern, or by regex substitution. The XmlMap list of MapElement is what XML serialization
 * reads and writes. The Map dictionary is built lazily from that list and serves every lookup, and
 * edits to Map reach XmlMap only through Persist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Text;

using com.peltatec.inaport.db;
using com.peltatec.inaport.mapper;
using com.peltatec.inaport.config;
using com.peltatec.inaport.profile;
using com.peltatec.utils;

namespace com.peltatec.inaport.mapper
{
  /// <summary>
  /// Mapbase is the core object used to perform mapping
  /// </summary>
  [Serializable]
  public class MapBase
  {
    private string m_name;
    private string m_note;
    private Dictionary<string, string> m_map;
    private ArrayList m_xmlmap = new ArrayList();

    public MapBase()
    {
    }

    public MapBase(string name)
    {
      m_name = name;
      m_xmlmap = new ArrayList();
    }
    public override string ToString()
    {
      string newLine = Environment.NewLine;
      StringBuilder outStr = new StringBuilder(base.ToString());
      outStr.Append(newLine + "Name:    " + m_name);

      foreach (KeyValuePair<string, string> item in Map)
      {
        outStr.Append(newLine + "    Key:  " + item.Key + "    Value:  " + item.Value);
      }
      return outStr.ToString();
    }
    public MapBase DeepCopy()
    {
      // The copy gets the pairs only as XmlMap elements; its own dictionary stays unset and is
      // rebuilt from them on first use of Map.
      MapBase copy = new MapBase();
      copy.Name = Name;
      copy.Note = Note;

      foreach (KeyValuePair<string, string> item in Map)
      {
        copy.m_xmlmap.Add(new MapElement(item.Key, item.Value));
      }
      return copy;
    }

    [XmlArray]
    [XmlArrayItem(typeof(MapElement))]
    public ArrayList XmlMap
    {
      get
      {
        return m_xmlmap;
      }
      set
      {
        m_xmlmap = value;
      }
    }
    public void Persist()
    {
      // With no dictionary built yet, XmlMap already holds the current pairs, so it is left as it
      // is.
      if (m_map == null)
        return;
      m_xmlmap = new ArrayList();
      foreach (KeyValuePair<string, string> item in m_map)
      {
        m_xmlmap.Add(new MapElement(item.Key, item.Value));
      }
    }
    public string Name
    {
      get
      {
        return m_name;
      }
      set
      {
        m_name = value;
      }
    }
    public string Note
    {
      get
      {
        return m_note;
      }
      set
      {
        m_note = value;
      }
    }

    [XmlIgnore]
    public Dictionary<string, string> Map
    {
      get
      {
        // Built once from XmlMap; a duplicate Key in XmlMap makes Dictionary.Add throw.
        if (m_map == null)
        {
          m_map = new Dictionary<string, string>();
          foreach (MapElement element in XmlMap)
          {
            m_map.Add(element.Key, element.Val);
          }
        }
        return m_map;
      }
      set
      {
        m_map = value;
      }
    }

    public string Find(string lookfor)
    {
      // A missing key gives the literal string NULL_VALUE rather than null.
      if (Map.ContainsKey(lookfor))
      {
        return Map[lookfor];
      }
      else
        return "NULL_VALUE";
    }

    public string Match(string lookfor)
    {
      // Each key is used as a regex pattern, and the value of the first key whose pattern matches,
      // in dictionary enumeration order, is returned.
      foreach (KeyValuePair<string, string> item in Map)
      {
        if (IPRegexCache.getIPRegex().getRegex(item.Key).IsMatch(lookfor))
        {
          return item.Value;
        }
      }
      return "NULL_VALUE";
    }

    public string Replace(string lookfor, bool matchAll = false)
    {
      Regex regex;

      bool matched = false;
      foreach (KeyValuePair<string, string> item in Map)
      {
        regex = IPRegexCache.getIPRegex().getRegex(item.Key);
        if (regex.IsMatch(lookfor))
        {
          matched = true;
          // The value is a replacement pattern, so group references such as $1 expand. With
          // matchAll each later pattern runs on the rewritten text: for keys a→b visited before
          // b→c, input a yields b, or c with matchAll.
          lookfor = regex.Replace(lookfor, item.Value);
          if (!matchAll)
            return lookfor;
        }
      }
      if (matched)
        return lookfor;
      return "NULL_VALUE";
    }
  }
}
