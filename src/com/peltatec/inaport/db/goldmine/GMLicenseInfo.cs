/*
 * Reads a license record in one of two forms and keeps its fields for the accessors. The byte
 * constructor picks a fixed-offset layout by version and fills only the licensee, license number
 * and site name. The XML constructor reads every field from named data nodes under a Return node.
 * Any parse error there is logged and swallowed, leaving the remaining fields at their defaults.
 */
using System;
using com.peltatec.utils;
using log4net;

namespace com.peltatec.inaport.db.goldmine {
    public class GMLicenseInfo
    {

        private string m_licensee;
        private string m_licNo;
        private string m_siteName;
        /// <summary>
        /// Set only by the XML constructor; the byte constructor leaves this and the other counts
        /// and flags at 0.
        /// </summary>
        internal int licUsers;
        private int sqlUsers;
        private int gsSites;
        private int m_isDemo;
        private int m_isServerLic;
        private int m_isRemoteLic;
        private int m_isUSALic;
        private int dllVersion;

        public GMLicenseInfo (byte[] gmLic, int gmVer)
        {
            if (dlog.IsDebugEnabled) {
                dlog.Debug("GMLicenseInfo.ctor: gmVer = " + gmVer.ToString());
            }

            // Only version 7 uses the shorter layout; any other value, such as 5 or 8, goes to the
            // version 6 layout.
            if (gmVer == 7)
                this.buildV7Lic(gmLic);
            else
                this.buildV6Lic(gmLic);

            dlog.Debug("GMLicenseInfo.ctor: licensee: " + m_licensee + " " + "licNo: " + m_licNo +
                       " " + " siteName: " + m_siteName);
        }

        private void buildV6Lic(byte[] gmLic)
        {
            // Version 6 layout: bytes 0–59 licensee, 60–79 license number, 80–99 site name.
            m_licensee = this.getString(gmLic, 0, 60);
            m_licensee = m_licensee.Trim();
            m_licNo = this.getString(gmLic, 60, 80);
            m_licNo = m_licNo.Trim();
            m_siteName = this.getString(gmLic, 80, 100);
        }

        private void buildV7Lic(byte[] gmLic)
        {
            m_licensee = this.getString(gmLic, 0, 60);
            m_licensee = m_licensee.Trim();
            // Version 7 layout: the license number takes bytes 60–96 (37 bytes), and no site name
            // is stored.
            m_licNo = this.getString(gmLic, 60, 97);
            m_licNo = m_licNo.Trim();
            m_siteName = "No site";
        }

        private string getString(byte[] bytes, int start, int stop)
        {
            // Reads at most stop − start bytes and stops early at the first zero byte. For bytes
            // "AB",0,"C" with start 0 and stop 4, the result is "AB". Each byte is cast straight
            // to a char, so values 1–255 become U+0001–U+00FF. The array must reach index stop − 1
            // unless a zero byte comes first, or an IndexOutOfRangeException is thrown.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            for (int i = 0; (i < (stop - start)) && (bytes[i + start] > 0); ++i) {
                sb.Append((char) bytes[i + start]);
            }

            return sb.ToString();
        }

        public GMLicenseInfo(System.Xml.XmlDocument xmlLicInfo)
        {
            try {
                if (dlog.IsDebugEnabled) {
                    dlog.Debug("GMLicenseInfo ctor: XML");
                }

                // Expects the root element to hold a data node named Return, with one data child
                // for each field. A missing node gives a null and then a NullReferenceException on
                // InnerText.
                System.Xml.XmlNode rtrn = xmlLicInfo.DocumentElement.SelectSingleNode("data[@name='Return']");
                System.Xml.XmlNode xmlData = (System.Xml.XmlNode) rtrn.SelectSingleNode("data[@name='Licensee']");
                m_licensee = xmlData.InnerText;
                xmlData = (System.Xml.XmlNode) rtrn.SelectSingleNode("data[@name='LicNo']");
                m_licNo = xmlData.InnerText;

                if (dlog.IsDebugEnabled) {
                    dlog.Debug("GMLicenseInfo ctor: license = " + m_licensee + "  licNo = " + m_licNo);
                }

                xmlData = (System.Xml.XmlNode) rtrn.SelectSingleNode("data[@name='SiteName']");
                this.m_siteName = xmlData.InnerText;
                xmlData = (System.Xml.XmlNode) rtrn.SelectSingleNode("data[@name='LicUsers']");
                // Convert.ToInt32 throws a FormatException on non-numeric text. That lands in the
                // catch below, so the fields already read keep their values and the later ones
                // stay 0.
                this.licUsers = System.Convert.ToInt32(xmlData.InnerText);
                xmlData = (System.Xml.XmlNode) rtrn.SelectSingleNode("data[@name='SQLUsers']");
                this.sqlUsers = System.Convert.ToInt32(xmlData.InnerText);
                xmlData = (System.Xml.XmlNode) rtrn.SelectSingleNode("data[@name='GSSites']");
                this.gsSites = System.Convert.ToInt32(xmlData.InnerText);
                xmlData = (System.Xml.XmlNode) rtrn.SelectSingleNode("data[@name='IsDemo']");
                this.m_isDemo = System.Convert.ToInt32(xmlData.InnerText);
                xmlData = (System.Xml.XmlNode) rtrn.SelectSingleNode("data[@name='IsServerLic']");
                this.m_isServerLic = System.Convert.ToInt32(xmlData.InnerText);
                xmlData = (System.Xml.XmlNode) rtrn.SelectSingleNode("data[@name='IsRemoteLic']");
                this.m_isRemoteLic = System.Convert.ToInt32(xmlData.InnerText);
                xmlData = (System.Xml.XmlNode) rtrn.SelectSingleNode("data[@name='IsUSALicense']");
                this.m_isUSALic = System.Convert.ToInt32(xmlData.InnerText);
                xmlData = (System.Xml.XmlNode) rtrn.SelectSingleNode("data[@name='DLLVersion']");
                this.dllVersion = System.Convert.ToInt32(xmlData.InnerText);

                if (dlog.IsDebugEnabled) {
                    dlog.Debug("GMLicenseInfo ctor: exit");
                }
            }
            catch (Exception e) {
                string err = "GMLicenseInfo XML ctor: " + Logging.BuildExceptionMsg(e);
                dlog.Debug(err);
            }
        }

        /*****
         * Accessors
         */

        public string getSiteName()
        {
            return m_siteName;
        }

        public string getLicNo()
        {
            return m_licNo;
        }

        public bool isDemo()
        {
            // True only for a stored 1; any other value, including 0 from the byte constructor,
            // gives false.
            return m_isDemo == 1;
        }


        // Debugging logger
        private static readonly ILog dlog = LogManager.GetLogger("debug." + typeof(GMLicenseInfo).FullName);
    }
}
