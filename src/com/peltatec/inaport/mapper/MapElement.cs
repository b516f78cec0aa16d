using System;
using System.Xml.Serialization;
using System.Xml.Schema;

using com.peltatec.inaport.db;
using com.peltatec.inaport.mapper;
using com.peltatec.inaport.config;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.mapper
{
  /// <summary>
  /// MapElement represents one mapping. "If x then y" where x = lookup value y = value to return if x.
  /// Key = X  Val = Y
  /// </summary>
  [Serializable]
  public class MapElement
  {
    /// <summary>
    /// Key is the value looked up and Val is the value returned for it. Key must be unique and
    /// non-null within a map, or building MapBase.Map throws.
    /// </summary>
    private string m_key;
    private string m_val;

    /// <summary>
    /// Required by XmlSerializer.
    /// </summary>
    public MapElement() { }
    public MapElement(string key, string val)
    {
      m_key = key;
      m_val = val;
    }
    public string Key
    {
      get
      {
        return m_key;
      }
      set
      {
        m_key = value;
      }
    }
    public string Val
    {
      get
      {
        return m_val;
      }
      set
      {
        m_val = value;
      }
    }
  }
}
