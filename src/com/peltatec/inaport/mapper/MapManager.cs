/*
 * Loads and saves XML files of MapSet objects and keeps each loaded set in a process-wide cache,
 * so repeated requests share one instance. A bare file name gets an .xml extension when it has
 * none. When it has no directory separator it is placed in the last directory recorded in the UI
 * configuration. GetMapManager must run before UnloadFromCache, since it creates the cache
 * dictionary.
 */
using Ingres.Client;

using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Xml.Schema;

using com.peltatec.inaport.config;
using com.peltatec.inaport.db;
using com.peltatec.inaport.mapper;
using com.peltatec.inaport.profile;
using log4net;

namespace com.peltatec.inaport.mapper
{
  ////////////////////////////////////////////////////////////////////
  // MapManager - Maintains Maps.

  public class MapManager
  {
    private static log4net.ILog dlog = LogManager.GetLogger("debug." + typeof(MapManager).FullName);

    // member variables
    private static Dictionary<string, MapSet> m_loadedMaps;
    private static MapManager m_handle;
    // constructor

    private MapManager()
    {
    }

    /// <summary>
    /// singleton design pattern - please use always
    /// </summary>
    public static MapManager GetMapManager()
    {
      // The instance and the cache are created together, on the first call only.
      if (m_handle == null)
      {
        m_handle = new MapManager();
        m_loadedMaps = new Dictionary<string, MapSet>();
      }

      return m_handle;
    }
    /// <summary>
    /// Unload a mapset from the cache (useful when doing mapping test and loading a file over and over again)
    /// </summary>
    public static void UnloadFromCache(string filename)
    {
      // Uses the same lower-cased key as GetMapSet, so the next GetMapSet for this name builds the
      // set afresh.
      string key = filename.ToLowerInvariant();
      if (m_loadedMaps.ContainsKey(key))
      {
        m_loadedMaps.Remove(key);
      }
    }
    /// <summary>
    /// MapSet
    /// </summary>
    public MapSet GetMapSet(string filename)
    {
      // CASE INSENSITIVE FILE NAMES PLEASE!!!
      string key = filename.ToLowerInvariant();
      if (dlog.IsDebugEnabled) dlog.Debug("GetMapSet: filename: " + filename);

      if (String.IsNullOrEmpty(Path.GetExtension(filename)))
      {
        filename += ".xml";
      }
      MapSet maps = null;

      if (filename.Contains(Path.DirectorySeparatorChar.ToString()) == false)
      {
        filename = IPConfigData.getIPConfigData().getUIData().getLastIPIDir() + Path.DirectorySeparatorChar.ToString() + filename;
        if (dlog.IsDebugEnabled) dlog.Debug("GetMapSet: full path: " + filename);
      }

      // The key comes from the name as passed, before the extension and directory are added, so
      // requests that differ only in case share an entry.
      if (m_loadedMaps.ContainsKey(key))
      {
        maps = m_loadedMaps[key];
      }
      else
      {
        if (File.Exists(filename))
        {
          XmlSerializer ser = new XmlSerializer(typeof(MapSet));
          FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
          maps = (MapSet)ser.Deserialize(fs);
          fs.Close();
        }
        else
        {
          if (dlog.IsDebugEnabled) dlog.Debug("GetMapSet: filename: " + filename + "   does not exist");
          // A missing file yields an empty set named New Map Set, which is cached just like a
          // loaded one.
          maps = new MapSet();
          maps.MapSetName = "New Map Set";
        }
        m_loadedMaps.Add(key, maps);
      }
      return maps;

    }

    public MapBase GetMap(string filename, string mapname)
    {
      MapSet maps = this.GetMapSet(filename);

      if (maps != null)
        return maps.GetMap(mapname);
      else
        return null;

    }

    public void SaveMapSet(string filename, MapSet maps)
    {
      string key = filename.ToLowerInvariant();
      if (dlog.IsDebugEnabled) dlog.Debug("SaveMapSet: filename: " + filename);

      foreach (MapBase map in maps.Maps)
      {
        // Map is ignored by the serializer, so each map copies its dictionary into XmlMap before
        // writing.
        map.Persist();
      }

      if (String.IsNullOrEmpty(Path.GetExtension(filename)))
      {
        filename += ".xml";
      }
      if (filename.Contains(Path.DirectorySeparatorChar.ToString()) == false)
      {
        filename = IPConfigData.getIPConfigData().getUIData().getLastIPIDir() + Path.DirectorySeparatorChar.ToString() + filename;
        if (dlog.IsDebugEnabled) dlog.Debug("SaveMapSet: full path: " + filename);
      }


      // The cache is updated only for a name already cached; a set saved under a new name is not
      // added.
      if (m_loadedMaps.ContainsKey(key))
      {
        m_loadedMaps[key] = maps;
      }
      // StreamWriter replaces any existing file at the resolved path.
      StreamWriter sw = new StreamWriter(filename);
      XmlSerializer ser = new XmlSerializer(typeof(MapSet));
      ser.Serialize(sw, maps);
      sw.Close();


    }


  }

}
