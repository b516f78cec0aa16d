using System;
using System.Text;

using com.peltatec.utils;

using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db.indexes
{
  /// <summary>
  /// Identity of one target row. A single-field index keeps one value in m_pkVal. A multi-field
  /// index keeps the field values in m_pkFldVals, in the order of the manager's m_pkFldNames.
  /// </summary>
  public class TablePrimaryKey
  {
    private static log4net.ILog dlog = log4net.LogManager.GetLogger("debug." + typeof(TablePrimaryKey).FullName);

    private TableIndexManager m_tim; //needed so we can compare match exprs as objects
    private string[] m_pkFldVals;     //nice and simple - if we only have a single field PK, there's no need for one of these
    private string m_pkVal;          //PK of table, OR if we have multiple child rows for a single parent row, this is the parent row PK

    private string m_childKeyVal;

    /// <summary>
    /// builds the key from the field values of a record
    /// </summary>
    /// <param name="tim"></param>
    /// <param name="fldVals"></param>
    /// <param name="mapNamesToIndex"></param>
    public TablePrimaryKey(TableIndexManager tim, String[] fldVals, IPStrToInt mapNamesToIndex)
    {
      m_tim = tim;
      // The match value is always computed through the manager's key expression, even for
      // multi-field keys.
      m_pkVal = m_tim.getPKExpr().doIndexExpr(fldVals, mapNamesToIndex);

      // For child rows the extra child key value is taken too. getValFor then returns it instead
      // of the parent key.
      if (m_tim.m_childKeyFldName != null)
        m_childKeyVal = fldVals[mapNamesToIndex.getInt(m_tim.m_childKeyFldName)];

      if (!m_tim.m_indexIsSingleField)
      {
        m_pkFldVals = new string[m_tim.m_pkFldNames.Length];

        string currPKName;
        for (int i = 0; i < m_tim.m_pkFldNames.Length; ++i)
        {
          currPKName = m_tim.m_pkFldNames[i];
          m_pkFldVals[i] = fldVals[mapNamesToIndex.getInt(currPKName)];

          if (dlog.IsDebugEnabled)
            dlog.Debug("TablePrimaryKey.ctor: fldName: " + currPKName + "   val: " + m_pkFldVals[i]);
        }
      }
    }

    public TablePrimaryKey(TableIndexManager tim, ITRecord rec)
    {
      m_tim = tim;
      m_pkVal = m_tim.getPKExpr().doIndexExpr(rec);

      if (m_tim.m_childKeyFldName != null)
        m_childKeyVal = rec.getFieldValAsStr(m_tim.m_childKeyFldName);

      if (dlog.IsDebugEnabled)
        dlog.Debug("TablePrimaryKey.ctor2: m_tim.m_indexIsSingleField = " + m_tim.m_indexIsSingleField.ToString()
                                              + "  m_pkVal = " + m_pkVal
                                              + "  m_childKeyVal = " + m_childKeyVal);

      if (!m_tim.m_indexIsSingleField)
      {
        m_pkFldVals = new string[m_tim.m_pkFldNames.Length];

        string currPKName;
        for (int i = 0; i < m_tim.m_pkFldNames.Length; ++i)
        {
          currPKName = m_tim.m_pkFldNames[i];
          m_pkFldVals[i] = rec.getFieldValAsStr(currPKName);
        }
      }
    }

    /// <summary>
    /// for db2 based things, where we don't get all the recs at once
    /// </summary>
    /// <param name="tim"></param>
    /// <param name="fldVal"></param>
    public TablePrimaryKey(TableIndexManager tim, string fldVal)
    {
      m_tim = tim;
      m_pkVal = fldVal;
    }

    /// <summary>
    /// makes a copy of fldVals and creates a TablePrimaryKey based on them
    /// fldVals must correspond in size and order to pkFldNames
    /// (this one is meant for getting TablePrimaryKeys out of database)
    /// </summary>
    /// <param name="tim"></param>
    /// <param name="fldVals"></param>
    public TablePrimaryKey(TableIndexManager tim, String[] fldVals)
    {
      if (dlog.IsDebugEnabled)
      {
        dlog.Debug("TablePrimaryKey.ctor:  managerID: " + tim.GetHashCode().ToString());
        if (tim == null)
          dlog.Debug("TablePrimaryKey.ctor:  tim is NULL");
        if (tim != null && tim.m_pkFldNames == null)
          dlog.Debug("TablePrimaryKey.ctor:  tim.pkFldNames is NULL");
        if (fldVals == null)
          dlog.Debug("TablePrimaryKey.ctor:  fldVals is NULL");
      }
      m_tim = tim;

      // For a single-field index only the first element is used and any extra values are ignored.
      if (m_tim.m_indexIsSingleField)
      {
        m_pkVal = fldVals[0];
        return;
      }

      // Values are matched to field names by position, so a length mismatch is rejected with error
      // 54011.
      if (fldVals.Length != tim.m_pkFldNames.Length)
        throw new DBRowException(MVErrors.INDEX_PKSQLMISMATCH, new String[] { tim.getTableNode().getPhysTableName(), tim.getPKExpr().ToString() });

      m_pkFldVals = new string[m_tim.m_pkFldNames.Length];

      for (int i = 0; i < m_tim.m_pkFldNames.Length; ++i)
      {
        m_pkFldVals[i] = fldVals[i];
        if (dlog.IsDebugEnabled)
          dlog.Debug("TablePrimaryKey.ctor:  pk field: " + m_tim.m_pkFldNames[i] + "  value: '" + fldVals[i] + "'");
      }
    }



    /// <summary>
    /// two keys are equal when their key values are equal - the single value for single field indexes,
    /// otherwise every field value in order
    /// </summary>
    /// <param name="s">object to compare with</param>
    /// <returns></returns>
    public override bool Equals(Object s)
    {
      if (this == s)
        return true;
      if (s == null)
        return false;

      if (s is TablePrimaryKey)
      {
        string currVal1, currVal2;

        TablePrimaryKey tpk = (TablePrimaryKey)s;
        // Keys are compared by their values, not by manager. Two keys are unequal when one manager
        // is single-field and the other is not.
        if (m_tim.m_indexIsSingleField)
        {
          if (!tpk.m_tim.m_indexIsSingleField)
            return false;

          if (m_pkVal != null)
          {
            if (tpk.m_pkVal == null)
              return false;
            else if (!m_pkVal.Equals(tpk.m_pkVal))
              return false;
          }
          else if (tpk.m_pkVal != null)
            return false;
          return true;
        }
        else
        {
          if (m_pkFldVals.Length != tpk.m_pkFldVals.Length)
            return false;

          for (int i = 0; i < m_pkFldVals.Length; ++i)
          {
            currVal1 = m_pkFldVals[i];
            currVal2 = tpk.m_pkFldVals[i];

            //covers null
            if (currVal1 != null)
            {
              if (currVal2 == null)
                return false;
              else if (!currVal1.Equals(currVal2))
                return false;
            }
            else if (currVal2 != null)
              return false;
          }

          return true;
        }
      }
      else
        return false;
    }

    /// <summary>
    /// Must agree with Equals. Multi-field values are concatenated with no separator, so ("ab","c")
    /// and ("a","bc") share a hash code, while Equals still tells them apart.
    /// </summary>
    public override int GetHashCode()
    {
      if (m_tim.m_indexIsSingleField)
      {
        if (m_pkVal != null)
          return m_pkVal.GetHashCode();
        else
          return base.GetHashCode();
      }
      else
      {
        StringBuilder sb = new StringBuilder();

        for (int i = 0; i < m_pkFldVals.Length; ++i)
        {
          sb.Append(m_pkFldVals[i]);
        }

        string tempString = sb.ToString();
        return (tempString.GetHashCode());
      }
    }

    public String getMatchVal()
    {
      return (m_pkVal);
    }

    public string getChildKeyVal()
    {
      return m_childKeyVal;
    }

    public String getValFor(String fldName)
    {
      if (m_tim.m_indexIsSingleField)
      {
        if (m_childKeyVal != null)
          return m_childKeyVal;
        else
          return m_pkVal;
      }

      // Field names are matched by exact, case-sensitive comparison. An unknown name gives null.
      for (int i = 0; i < m_pkFldVals.Length; ++i)
      {
        if (m_tim.m_pkFldNames[i].Equals(fldName))
          return m_pkFldVals[i];
      }
      return null;
    }

    /// <summary>
    /// builds a where clause selecting the row with this key
    /// </summary>
    /// <returns></returns>
    public String buildWhere()
    {
      StringBuilder sb = new StringBuilder();
      // Every value is written as a quoted string literal, passed through Utils.chkQuotes. A
      // two-field key gives: A = '1' AND B = '2'.
      if (m_tim.m_indexIsSingleField)
      {
        sb.Append(m_tim.m_pkFldName);
        sb.Append(" = '");
        sb.Append(Utils.chkQuotes(m_pkVal));
        sb.Append("'");
      }
      else
      {
        for (int i = 0; i < m_pkFldVals.Length; ++i)
        {
          sb.Append(m_tim.m_pkFldNames[i]);
          sb.Append(" = '");
          sb.Append(Utils.chkQuotes(m_pkFldVals[i]));
          sb.Append("'");
          if (i < m_pkFldVals.Length - 1)
            sb.Append(" AND ");
        }
      }

      return sb.ToString();
    }

    /// <summary>
    /// debug method - returns the where clause for this key
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      // The where clause doubles as the text form, so it is what debug logs and error messages
      // show.
      return buildWhere();
    }
  }
}
