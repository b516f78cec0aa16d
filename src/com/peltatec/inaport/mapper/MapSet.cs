/*
 * Holds a named, ordered list of MapBase objects, serialized as the Maps array, with helpers to
 * add maps, find one by name and make an independent copy.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Xml.Schema;

using com.peltatec.inaport.db;
using com.peltatec.inaport.mapper;
using com.peltatec.inaport.config;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.mapper
{
  /// <summary>
  /// A MapSet is comprised of a Set of Maps
  /// </summary>
  public class MapSet
  {
    private string m_setname;
    private ArrayList m_maps = new ArrayList();

    public MapSet()
    {
    }

    public MapSet DeepCopy()
    {
      MapSet copy = new MapSet();
      copy.MapSetName = MapSetName;
      // Each map is copied through MapBase.DeepCopy, so edits to the copy leave this set's maps
      // untouched.
      foreach (MapBase map in m_maps)
      {
        copy.m_maps.Add(map.DeepCopy());
      }
      return copy;
    }

    public string MapSetName
    {
      get
      {
        return m_setname;
      }
      set
      {
        m_setname = value;
      }
    }

    [XmlArray]
    [XmlArrayItem(typeof(MapBase))]
    public ArrayList Maps
    {
      get
      {
        return m_maps;
      }
      set
      {
        m_maps = value;
      }
    }
    public MapBase AddMap()
    {
      // The default name counts the existing maps: with two maps it is Map 3. Names are not
      // checked for uniqueness.
      string name = "Map " + (m_maps.Count + 1);
      return AddMap(name);
    }
    public MapBase AddMap(string name)
    {
      MapBase newmap = new MapBase(name);
      m_maps.Add(newmap);
      return newmap;

    }
    public MapBase AddMap(MapBase mapbase)
    {
      // The given instance itself is stored, not a copy.
      m_maps.Add(mapbase);
      return mapbase;
    }
    public MapBase GetMap(string mapname)
    {
      foreach (MapBase map in m_maps)
      {
        // The comparison is ordinal and ignores case; with duplicate names the earliest map in the
        // list wins.
        if (map.Name.Equals(mapname, StringComparison.OrdinalIgnoreCase))
        {
          return map;
        }
      }
      return null; // not found
    }

  }


}
