#region Using directives
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Net.Mail;

using nsoftware.IPWorks;

using log4net;

using com.peltatec.inaport.db;
using com.peltatec.inaport.exceptions;
#endregion

namespace com.peltatec.utils
{
  /// <summary>
  /// This class is used to encapsulate a Mime email and provides methods to retrieve a variety of information
  /// such as the body text, the attached files, etc.  It also figures out the Html part of the 
  /// multi-part mime email, if it exists and makes this available to the caller.
  /// The basic approach used is to create an instance of the Mime class, and then extract the body parts in
  /// memory.
  /// </summary>
  public class MimeEmail 
  {
    private static ILog dlog = LogManager.GetLogger("debug."+typeof(MimeEmail).FullName);

    private bool m_isGoldMine;
    private DateTime m_date;
    private string m_msgHeader;
    private string m_msgBody;
    private string m_subject;
    private string m_to;
    private string m_from;
    private string m_cc;
    private string m_bcc;
    private bool m_msgBodyIsHtml;
    private ArrayList m_filePaths;
    private ArrayList m_fileNames;
    private Hashtable m_attachFileStatus;
    private static Regex rxSubjectLine;
    private static Regex rxFromLine;
    private static Regex rxToLine;
    private static Regex rxCCLine;
    private static Regex rxBCCLine;
    private static Regex rxEmail;
    private static Regex rxDate;
    private static string NL = "\r\n";

    /// <summary>
    /// The constructor does all the work - it processes the mime stream and extracts various parts from 
    /// it.  Extract parts includes the main message body, date, to/from etc.  If the email is multi-part,
    /// it treats the first part as the body, and any other attached or inline file parts are treated as
    /// attached files.
    /// If mimeStr is null or the empty string, the attributes of the object are left unset.
    /// </summary>
    /// <param name="mimeStr">String containing mime encoded entity</param>
    /// <param name="isGoldMine">Indicates whether the source email is GoldMine email</param>
    public MimeEmail(string mimeStr, bool isGoldMine)
    {
      // With a null or empty string, every field keeps its default: strings and lists are null,
      // flags are false and the date is DateTime.MinValue. hasAttachments() then returns false,
      // but string getters return null instead of "".
      if (String.IsNullOrEmpty(mimeStr))
      {
        if (dlog.IsDebugEnabled)
          dlog.Debug("MimeEmail: isGoldMine = " + isGoldMine + "  mimeStr: is NULL or EMPTY");
        return;
      }

      if (dlog.IsDebugEnabled)
        dlog.Debug("MimeEmail: isGoldMine = " + isGoldMine + 
                  "  mimeStr: " + 
                          "\r\n ------------------------  email text --------------------------------------------------------------------------------------------------------------" +
                          mimeStr + "\r\n-----------------------------------------------------------------------------------------------------------------");
      
      m_isGoldMine = isGoldMine;

      MimePartEncodings encoding;
      Mime.PartDecodedStringIndexer pStr = null;
      Mime.PartDecodedFileIndexer pFile = null;
      Mime.PartFilenameIndexer pFileName = null;
      Mime.PartContentTypeIndexer pConType = null;
      Mime.PartContentDispositionIndexer pConDisp = null;
      Mime.PartEncodingIndexer pEncoding = null;

      Mime itsMime = new Mime();

      string msgBody;
      string partType;
      string disposition;
      string tmpFilePath;
      string tmpFileName;
      string partHeader;
      string tmpHeaders;
      ArrayList mime_filePaths;
      ArrayList mime_fileNames;
      int partCount = 0;

      try
      {
        itsMime.Message = mimeStr;   // the encoded email
        itsMime.DecodeFromString();  // decode, so the attachment if any, is saved in a temp dir

        pStr = itsMime.PartDecodedString;
        pFile = itsMime.PartDecodedFile;
        pFileName = itsMime.PartFilename;
        pConType = itsMime.PartContentType;
        pConDisp = itsMime.PartContentDisposition;
        pEncoding = itsMime.PartEncoding;

        mime_filePaths = new ArrayList();
        m_attachFileStatus = new Hashtable();
        mime_fileNames = new ArrayList();
        m_msgHeader = itsMime.MessageHeaders;
        
        // Workaround for IPWorks bug - seems to prefix a '?' at the begining of the header
        if (m_msgHeader.StartsWith("?"))
          m_msgHeader = m_msgHeader.Substring(1);
        
        if (dlog.IsDebugEnabled)
          dlog.Debug("MimeEmail:   msg hdr: " + m_msgHeader);

        m_date = mime_Date(m_msgHeader);
        m_subject = mime_SubjectLine(m_msgHeader);
        m_to = mime_ToEmailLine(m_msgHeader);
        m_from = mime_FromEmailLine(m_msgHeader);
        m_cc = mime_CCEmailLine(m_msgHeader);
        m_bcc = mime_BCCEmailLine(m_msgHeader);

        msgBody = "";
        partCount = itsMime.PartCount;

        { // Dump some information to the debug log for dev analysis purposes
          string partsInfo = "";
          for (int i = 0; i < partCount; i++)
            partsInfo += string.Format("partype: {0}   disp: {1}  encoding: {2} " + NL, pConType[i], pConDisp[i], pEncoding[i]);
          dlog.Debug(partsInfo);
        }

        // Index 0 is read without checking PartCount. An email the library reports with no parts
        // throws here and is wrapped as DBRowException.
        disposition = pConDisp[0];
        partType = pConType[0];
        encoding = pEncoding[0];
        if (dlog.IsDebugEnabled)
          dlog.Debug("MimeEmail: contentType = " + itsMime.ContentType + "  partCount = " + partCount +
                    "  partType(0) = " + partType + "  partDispisition = " + disposition +
                    "  encoding(0) = " + encoding);

        // If the first part is multipart, that part's header and body are available at [0]
        // So we create a new Mime objet for the sub-part and parse the body and the parts
        // These are processed differently depending on the content type
        if (partType.StartsWith("multipart"))
        {
          msgBody = pStr[0];
          partHeader = itsMime.PartHeaders[0];
          // The nested multipart's header and body are joined again into one message, so a second
          // Mime instance can split the sub parts.
          tmpHeaders = partHeader + "\r\n" + msgBody;

          if (dlog.IsDebugEnabled)
          {
            dlog.Debug("======= Part 00 Header============================================================================================================================================================");
            dlog.Debug("Headers:  ::" + partHeader + "::");
            dlog.Debug("-------  Part 00 Body-------------------------------------------------------------------------------");
            dlog.Debug(tmpHeaders);
            dlog.Debug("=======  End Part 00============================================================================================================================================================");
          }

          Mime mimePart0 = new Mime();
          mimePart0.Message = tmpHeaders;
          mimePart0.DecodeFromString();
          Mime.PartDecodedStringIndexer pStr0 = mimePart0.PartDecodedString;
          Mime.PartDecodedFileIndexer pFile0 = mimePart0.PartDecodedFile;
          Mime.PartFilenameIndexer pFileName0 = mimePart0.PartFilename;
          Mime.PartContentTypeIndexer pConType0 = mimePart0.PartContentType;
          Mime.PartContentDispositionIndexer pConDisp0 = mimePart0.PartContentDisposition;
          Mime.PartEncodingIndexer pEncoding0 = mimePart0.PartEncoding;

          int partCount0 = mimePart0.PartCount;

          if (dlog.IsDebugEnabled)
            dlog.Debug("MimeEmail for multipart part 0: partCount = " + partCount0 +
                 "  partType(0) = " + pConType0[0]);

          // For multipart/alternative, we either use the text body or the HTML body
          // When there are two parts, the second one is used
          // For multipart/related, we don't use the second part or beyond content - no support for
          // content in the content.
          // multipart/mixed is primarily used by Outlook - it deos not have a body text in it's own
          // right.  The body is the first part in several parts, each being a separate entity.
          // When Outlook adds an attachment to the first part, it creates a multipart/mixed body, and
          // the previous body of multipart/alternative is converted to a sub-part, so there are at least
          // two sub-parts.  Each of these are parts, unless m_isGoldMine is true - in which case,
          // the part is changed to text/plain, and then added as an attachment
          if (partType.Equals("multipart/alternative"))
          {
            // The flag is set from the first alternative and may be overwritten below when a
            // second alternative exists.
            m_msgBodyIsHtml = pConType0[0].Equals("text/html", StringComparison.OrdinalIgnoreCase) ;
            if (isGoldMine)
            {
              // In GoldMine mode the part's type and encoding are rewritten before its decoded
              // string is read.
              pConType0[0] = "text/plain"; // Sort out the multiple-part ridiculosity
              pEncoding0[0] = MimePartEncodings.pe7Bit;
            }
            msgBody = pStr0[0];
            // With exactly two alternatives the second part replaces both the body and the HTML
            // flag. Any other count keeps part 0.
            if (mimePart0.PartCount == 2)
            {
              m_msgBodyIsHtml = pConType0[1].Equals("text/html", StringComparison.OrdinalIgnoreCase);
              if (isGoldMine)
              {
                pConType0[1] = "text/plain"; // Sort out the multiple-part ridiculosity
                pEncoding0[1] = MimePartEncodings.pe7Bit;
              }
              msgBody = pStr0[1];
            }
          }
          else if (partType.Equals("multipart/related"))
          {
            m_msgBodyIsHtml = pConType0[0].Equals("text/html", StringComparison.OrdinalIgnoreCase);
            if (isGoldMine)
                pEncoding0[0] = MimePartEncodings.pe7Bit;
            msgBody = pStr0[0];
            for (int i = 1; i < partCount0; i++)
            {
              dlog.Debug("Sub PartNo: " + i + "  type = " + pConType0[i] +
                        "  disposition = " + pConDisp0[i]);

              disposition = pConDisp0[i];
              // In GoldMine mode a sub part is recorded by its decoded content (pStr0), not by a
              // temp file path. The Contains check keeps the same value from reaching
              // Hashtable.Add twice, because Hashtable.Add throws on a duplicate key.
              if (isGoldMine && !mime_filePaths.Contains(pStr0[i])) // Convert all sub parts into text/plain
              {
                mimePart0.PartContentType[i] = "text/plain";
                mimePart0.PartEncoding[i] = MimePartEncodings.pe7Bit;
                tmpFilePath = pStr0[i];
                mime_filePaths.Add(tmpFilePath);
                // The status "false" tells cleanup() not to delete this entry, since it was never
                // written as a file.
                m_attachFileStatus.Add(tmpFilePath, "false");
                dlog.Debug("MimeEmail: adding file path " + tmpFilePath);
              }
              else
              {
                if (disposition.Equals("attachment", StringComparison.OrdinalIgnoreCase))
                {
                  tmpFilePath = pFile0[i];
                  mime_filePaths.Add(tmpFilePath);
                  // The status "true" marks a temp file written during decoding, which cleanup()
                  // deletes. A second attachment with the same path would make Hashtable.Add
                  // throw, which ends in DBRowException.
                  m_attachFileStatus.Add(tmpFilePath, "true");
                  tmpFileName = pFileName0[i];
                  mime_fileNames.Add(tmpFileName);
                  dlog.Debug("MimeEmail: adding file name: " + tmpFileName + "  file path: " + tmpFilePath);
                }
              }
            }
          }
        }
        else
        { // Not a multipart email, process accordingly
          if (dlog.IsDebugEnabled)
            dlog.Debug("MimeEmail: In non-multipart processing: partCount = " + partCount +
                     "  partType = " + partType +
                     "  partDisposition = " + disposition +
                     "  pEncoding = " + encoding);

          m_msgBodyIsHtml = partType.Equals("text/html", StringComparison.OrdinalIgnoreCase);

          // A GoldMine message made of one attached part has no body. The decoded part is kept in
          // the file list instead.
          if (isGoldMine && partCount == 1 && disposition.Equals("attachment"))
          {
            if (!mime_filePaths.Contains(pStr[0]))
            {
              msgBody = "";
              itsMime.PartContentType[0] = "text/plain";
              itsMime.PartEncoding[0] = MimePartEncodings.pe7Bit;
              tmpFilePath = pStr[0];
              mime_filePaths.Add(tmpFilePath);
              m_attachFileStatus.Add(tmpFilePath, "false");
              dlog.Debug("MimeEmail: adding file path " + tmpFilePath);
            }
          }
          // Single part multipart/mixed captures all the email source, as the grsource contains all
          // the formatting or links to images embedded in the message.
          else if (partCount == 1 && !partType.Equals("multipart/mixed", StringComparison.OrdinalIgnoreCase))
          {
            msgBody = mimeStr;
            // If the header text appears anywhere in the source, the first header-length
            // characters are cut off. For example, a 300-character header leaves mimeStr from
            // index 300 onwards as the body.
            if (msgBody.IndexOf(m_msgHeader) != -1)
              msgBody = msgBody.Substring(m_msgHeader.Length);

            // The body passes through decode(), which only changes base64 or quoted-printable
            // text and returns the input unchanged otherwise or when decoding fails.
            msgBody = decode(encoding, msgBody);
          }
          else
          {
            if (isGoldMine)
            {
              if (dlog.IsDebugEnabled)
                dlog.Debug("MimeEmail: adjusting PartContentType for GoldMine part");
              itsMime.PartContentType[0] = "text/plain";
              itsMime.PartEncoding[0] = MimePartEncodings.pe7Bit;
            }
            msgBody = pStr[0];
          }
        }

        // Only one leading CRLF is removed. A blank line between the header and the body would
        // otherwise start the body.
        if (msgBody.StartsWith("\r\n"))
          msgBody = msgBody.Substring(2);
        m_msgBody = msgBody;

        if (dlog.IsDebugEnabled)
        {
          int len = m_msgBody.Length;
          len = Math.Min(len, 20);
          dlog.Debug("MessageBody: isHTML = " + m_msgBodyIsHtml + "  Starts with:  " + m_msgBody.Substring(0, len));
        }

        // Now that the message body is extracted, extract the files, if any
        // Start with 1, as the body is the 0th element.
        for (int i = 1; i < partCount; i++)
        {
          dlog.Debug("PartNo: " + i + "  type = " + pConType[i] + 
                      "  disposition = " + pConDisp[i] + "  encoding = " + pEncoding[i]);

          disposition = pConDisp[i];
          if (isGoldMine)
          {
            itsMime.PartContentType[i] = "text/plain";
            itsMime.PartEncoding[i] = MimePartEncodings.pe7Bit;
            tmpFilePath = pStr[i];
            dlog.DebugFormat("  tmpFilePath: {0}  in mime_filepaths: {1}", tmpFilePath, mime_filePaths.Contains(tmpFilePath));
            if (!mime_filePaths.Contains(tmpFilePath))
            {
              mime_filePaths.Add(tmpFilePath);
              m_attachFileStatus.Add(tmpFilePath, "false");
              dlog.Debug("MimeEmail: adding file path " + tmpFilePath);
            }
          }
          else
          {
            if (disposition.Equals("attachment", StringComparison.OrdinalIgnoreCase))
            {
              tmpFilePath = pFile[i];
              mime_filePaths.Add(tmpFilePath);
              m_attachFileStatus.Add(tmpFilePath, "true");
              tmpFileName = pFileName[i];
              mime_fileNames.Add(tmpFileName);
              dlog.Debug("MimeEmail: adding file name: " + tmpFileName + "  file path: " + tmpFilePath);
            }
          }
        }
        dlog.Debug("MimeEmail: exit:  mime_filePaths.count = " + mime_filePaths.Count);

        // The lists are assigned only after a successful parse, so they stay null when an
        // exception is thrown.
        m_filePaths = mime_filePaths;
        m_fileNames = mime_fileNames;
      }
      catch (nsoftware.IPWorks.IPWorksMimeException imime)
      {
        if (dlog.IsDebugEnabled)
          dlog.Debug("nsoftware.IPWorks.IPWorksMimeException trying to parse email.\nError message:  " 
                + imime.Message + "\nStack: " + imime.StackTrace);

        // Every failure while parsing is rethrown as DBRowException 84025. That includes a
        // duplicate key passed to Hashtable.Add, so callers never see an IPWorksMimeException or a
        // raw exception from this constructor.
        throw new DBRowException(MVErrors.DBROW_DATAERR, 
            new string[] { "Mime error trying to parse email: " + imime.Message });
      }
      catch (Exception e)
      {
        if (dlog.IsDebugEnabled)
          dlog.Debug("System.Exception trying to parse email.\nError message:  " 
                    + e.Message + "\nStack: " + e.StackTrace);

        throw new DBRowException(MVErrors.DBROW_DATAERR,
              new string[] { "Data error trying to parse email: " + e.Message });
      }
    }

    /// <summary>
    /// Returns the text unchanged for any other encoding, and also when decoding throws; that
    /// failure is only logged.
    /// </summary>
    private string decode(MimePartEncodings pEncoding, string text)
    {
      if (pEncoding == MimePartEncodings.peBase64 || 
         pEncoding == MimePartEncodings.peQuotedPrintable)
      {  
        try
        {
          Netcode nc = new Netcode();
          // Netcode is used only for these two encodings; the outer check has already filtered
          // every other value.
          if (pEncoding == MimePartEncodings.peBase64) 
            nc.Format = NetcodeFormats.fmtBase64;
          else if (pEncoding == MimePartEncodings.peQuotedPrintable)
            nc.Format = NetcodeFormats.fmtQP;
          nc.EncodedData = text;
          nc.DecodeToString();
          return nc.DecodedData;
        }
        catch (IPWorksNetcodeException e)
        {
          dlog.Debug("Exception in decoding msg body - encoding is " + pEncoding + 
                      " msgBody: " + text + "  Exception: " + e.Message);
        }
      }
      return text;
    }
                       
    /// <summary>
    /// Returns the date for the email message
    /// </summary>
    /// <returns>DateTime object for message</returns>
    public DateTime getDate()
    {
      return m_date;
    }

    /// <summary>
    /// Returns the entire Email message header as a string
    /// </summary>
    /// <returns>Message Header as a string</returns>
    public string getMsgHeader()
    {
      return m_msgHeader;
    }

    /// <summary>
    /// Returns the body of the message.  If the message is a multi-part email message, any attached 
    /// file is excluded.
    /// </summary>
    /// <returns>The message body as a string</returns>
    public string getMsgBody()
    {
      return m_msgBody;
    }

    /// <summary>
    /// Returns a 'clean' message body string with the control characters 0x19 to 0x1d removed.  
    /// Characters of special interest include 0x1a (ctrl Z) - Some email servers don't handle this well, 
    /// and might truncate the text when sending.  
    /// Internally used for sending emails
    /// </summary>
    /// <returns>The message body without the control characters</returns>
    public string getMsgBodyClean()
    {
      StringBuilder sb = new StringBuilder(m_msgBody.Length);
      for (int i = 0; i < m_msgBody.Length; ++i)
      {
                int charCode = m_msgBody[i];
        if (charCode != 26 && // ctrl Z
            charCode != 27 && 
            charCode != 28 &&
            charCode != 25 &&
            charCode != 29)
          sb.Append((char)charCode);
      }
      return sb.ToString();
    }

    /// <summary>
    /// Returns the email subject line as string
    /// </summary>
    /// <returns>Subject line as a string</returns>
    public string getSubject()
    {
      return m_subject;
    }
    /// <summary>
    /// Returns the To: line of the message.  This is the full string that makes up the TO line, and might
    /// contain both names and email addresses.  Use getAllEmails() for clean set of email addresses to 
    /// determine the owners.
    /// </summary>
    /// <returns>Complete To line as a string</returns>
    public string getTo()
    {
      return m_to;
    }

    /// <summary>
    /// Returns the From: line of the message.  This is the full string that makes up the FROM line, and 
    /// might contain both names and email addresses.  
    /// </summary>
    /// <returns>Complete From line as a string</returns>
    public string getFrom()
    {
      return m_from;
    }

    /// <summary>
    /// Returns the CC: line of the message.  Returns empty string if there is no CC.
    /// </summary>
    /// <returns>Complete CC line as a string</returns>
    public string getCC()
    {
      return m_cc;
    }

    /// <summary>
    /// Returns the BCC: line of the message.  Returns empty string if there is no BCC.
    /// </summary>
    /// <returns>Complete BCC line as a string</returns>
    public string getBCC()
    {
      return m_bcc;
    }

    /// <summary>
    /// Returns true if the body part is html, false - otherwise.
    /// </summary>
    /// <returns>true or false depending on whether the body part is html</returns>
    public bool msgBodyIsHtml()
    {
      return m_msgBodyIsHtml;
    }

    /// <summary>
    /// Returns an ArrayList of file paths (fillly qualified) for one or more attached files.  
    /// Returns null if no file is attached.
    /// </summary>
    /// <returns>ArrayList of files paths or null if no file attached</returns>
    public ArrayList getFilePaths()
    {
      return m_filePaths;
    }
    /// <summary>
    /// Returns an ArrayList of file names for one or more attached files.  
    /// Returns null if no file is attached.
    /// </summary>
    /// <returns>ArrayList of file names or null if no file attached</returns>
    public ArrayList getFileNames()
    {
      return m_fileNames;
    }

    /// <summary>
    /// Returns a boolean indicating whether the current email has any attachments
    /// </summary>
    /// <returns>true or false depending on whether email has attachments</returns>
    public bool hasAttachments()
    {
      return !((m_filePaths == null) || (m_filePaths.Count == 0));
    }


    /// <summary>
    /// Convenience method to return file paths to a stringified form separated by ||s
    /// </summary>
    /// <returns>The file paths separated by ||, or the empty string if there are none</returns>
    public string getFilePathsAsStr()
    {
      if (( m_filePaths == null) || (m_filePaths.Count == 0))
      {
        return "";
      }
      bool first = true;
      StringBuilder sb = new StringBuilder();
      foreach (string fPath in m_filePaths)
      {
        if (!first)
        {
          // Entries are joined with " || " including the spaces, so ["a","b"] gives "a || b".
          sb.Append(" || ");
        }
        sb.Append(fPath);
        first = false;
      }

      return sb.ToString();
    }

    public void cleanup()
    {
      // delete the saved files that were decoded as attachments
      if (m_filePaths != null && m_filePaths.Count > 0)
      {
        string fPath;
        for (int i = 0; i < m_filePaths.Count; i++)
        {
          fPath = (string)m_filePaths[i];
          if (!String.IsNullOrEmpty(fPath))
          {
            try
            {
              // Only entries marked "true" are deleted. A path with no status entry makes the cast
              // null, and the resulting exception is logged and skipped like a failed delete.
              if (((string)m_attachFileStatus[fPath]).Equals("true"))
              {
                if (dlog.IsDebugEnabled) dlog.Debug("cleanup: deleting: " + fPath);
                System.IO.File.Delete(fPath);
              }
              else
              {
                if (dlog.IsDebugEnabled) dlog.Debug("cleanup: not deleting: " + fPath);
              }
            }
            catch (Exception e)
            {
              if (dlog.IsDebugEnabled)
              {
                string msg = "MimeEmail.cleanup: exception in File.Delete: path = " +
                              fPath + "  msg: " + Logging.BuildExceptionMsg(e);
                dlog.Debug(msg);
              }
            }
          }
        }
      }

      // cleanup the objects, so the GC can do its thing
      m_filePaths = null;
      // After cleanup the getters for paths, names, from, body, header, subject and to return
      // null. CC, BCC, the date and the HTML flag keep their values.
      m_fileNames = null;
      m_from = null;
      m_msgBody = null;    
      m_msgHeader = null;
      m_subject = null;
      m_to = null;
    }

    /// <summary>
    /// Returns an array of the email addresses contained in the To, From, CC and BCC lines
    /// </summary>
    /// <returns>ArrayList of distinct email addresses</returns>
    public ArrayList getAllEmails()
    {
      ArrayList emails = new ArrayList();
      getEmails(m_to, emails);
      getEmails(m_from, emails);
      getEmails(m_cc, emails);
      getEmails(m_bcc, emails);
      return emails;
    }
    
    /// <summary>
    /// Extracts the text from a body containing the content in html.
    /// </summary>
    /// <returns>Returns the reduced body text - text only body</returns>
    public string getHtmlBodyAsText()
    {
      string bodyStr= m_msgBody;
      int len;
      if (dlog.IsDebugEnabled)
      {
        len = bodyStr.Length;
        if (len > 200) 
          len = 200;
        dlog.Debug("getHtmlBodyAsText: starts with\r" + bodyStr.Substring(0, len));
      }
      // Leading lines that start with "Content" are dropped one CRLF-terminated line at a time. A
      // line with no CRLF after it makes IndexOf return -1, so only the first character is cut.
      while (bodyStr.StartsWith("Content"))
      {
        int pos = bodyStr.IndexOf("\r\n") + 2;
        bodyStr = bodyStr.Substring(pos);
        if (dlog.IsDebugEnabled)
        {
          len = bodyStr.Length;
          if (len > 200) 
            len = 200;
          dlog.Debug("getHtmlBodyAsText: starts with after Content snip\r" + bodyStr.Substring(0, len));
        }
      }
      
      if (bodyStr.IndexOf("<!DOCTYPE" ) != -1)
      {
        // When a DOCTYPE is present, the text is taken again from m_msgBody after its first '>',
        // so any Content lines snipped above are discarded together with the DOCTYPE tag.
        int start = m_msgBody.IndexOf(">") + 1;
        bodyStr = m_msgBody.Substring(start);

        // We often have multiple trailers defining the fonts, etc in the <style> element
        // remove this element
        int substart = bodyStr.IndexOf("<STYLE");
        if (substart != -1)
        {
          // "/STYLE>" is 7 characters, so +8 also skips the one character after the closing tag.
          int subend = bodyStr.IndexOf("/STYLE>", substart) + 8;
          bodyStr = bodyStr.Substring(0, substart) + bodyStr.Substring(subend);
        }
      }
      string text = 
        new Htmlmailer {MessageHTML = bodyStr} .MessageText;

      if (dlog.IsDebugEnabled)
        dlog.Debug("getHtmlBodyAsText: returning text = " + text);
      return text;
    }

    #region static string processing routines - parse email header routines
    /// <summary>
    /// Returns a Date object from the message header - does not guarantee the message was sent in UTC or GMT,
    /// so if doing this, convert it to GMT appropriately for your device
    /// </summary>
    /// <param name="hdr">The message header</param>
    /// <returns>The message date, or the current time if it cannot be parsed</returns>
    public static DateTime mime_Date(string hdr)
    {
      if (rxDate == null)
        rxDate = new Regex("^Date.*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);

      // With Multiline, $ matches before \n, so a trailing \r stays in the match. The Trim calls
      // in these header routines remove it.
      string s1 = rxDate.Match(hdr).Value;
      if ((s1 == null) || (s1.Length < 6))
      {
        // A header without a usable Date line yields the current local time, not an error.
        return DateTime.Now;
      }
      try
      {
        // Substring(5) removes "Date:", and the last 5 characters, the zone, are then dropped. For
        // example, "Date: Tue, 3 Jun 2008 11:05:30 -0500" becomes "Tue, 3 Jun 2008 11:05:30 ",
        // parsed as local time with no offset.
        s1 = s1.Substring(5).Trim();  // strip off the Date: string at the beginning and the zone at the end.
        s1 = s1.Substring(0, s1.Length - 5);

        DateTimeFormatInfo dtFormatInfo = new DateTimeFormatInfo();
        dtFormatInfo.FullDateTimePattern = "ddd, d MMM yyyy h:mm:ss";
        return DateTime.Parse(s1, dtFormatInfo);
      }
      catch (Exception e)
      {
        // ignore Date exception - use Now()
        string s = e.Message;
        return DateTime.Now;
      }
    }

    /// <summary>
    /// Returns the subject line from the given mime email header.  
    /// If no 'subject line', returns the empty string ""
    /// assumes subject line if present will be found in the start of a line by itself
    /// </summary>
    /// <param name="hdr">The message header</param>
    /// <returns>The subject line</returns>
    public static string mime_SubjectLine(string hdr)
    {
      if (rxSubjectLine == null)
        rxSubjectLine = new Regex("^Subject.*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);

      string s1 = rxSubjectLine.Match(hdr).Value;
      // Length 9 covers "Subject:" plus at least one character. The first line starting with
      // "Subject" in any case is used.
      if ((s1 == null) || (s1.Length < 9))  // Subject: followed by empty string
        return "";

      return s1.Substring(8).Trim();  // strip off the Subject: string at the beginning
    }


    /// <summary>
    /// Returns the From line from the given mime email header.  
    /// If no 'From line', returns the empty string ""
    /// assumes From line if present will be found in the start of a line by itself
    /// </summary>
    /// <param name="hdr">The message header</param>
    /// <returns>The From line</returns>
    public static string mime_FromEmailLine(string hdr)
    {
      if (rxFromLine == null)
        rxFromLine = new Regex("^From.*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);

      string s1 = rxFromLine.Match(hdr).Value;
      // The first line beginning with "From" in any case is used, and the 5 characters of "From:"
      // are stripped.
      if ((s1 == null) || (s1.Length < 6))  // From: followed by empty string
        return "";

      return s1.Substring(5).Trim();  // strip off the From: string at the beginning
    }

    /// <summary>
    /// Returns the complete To line from the message header as a string
    /// </summary>
    /// <param name="hdr">The message header</param>
    /// <returns>The To line</returns>
    public static string mime_ToEmailLine(string hdr)
    {
      if (rxToLine == null)
        rxToLine = new Regex("^To.*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);

      string s1 = rxToLine.Match(hdr).Value;

      // Any line starting with "To" in any case matches, and the first one found is used.
      if ((s1 == null) || (s1.Length < 4))  // To: followed by empty string
        return "";

      return s1.Substring(3).Trim();  // strip off the To: string at the beginning
    }

    public static string mime_CCEmailLine(string hdr)
    {
      if (rxCCLine == null)
        rxCCLine = new Regex("^CC.*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);

      string s1 = rxCCLine.Match(hdr).Value;

      // The first line starting with "CC" in any case is used, and 3 characters are stripped for
      // "CC:".
      if ((s1 == null) || (s1.Length < 4))  // CC: followed by empty string
        return "";

      return s1.Substring(3).Trim();  // strip off the CC: string at the beginning
    }

    public static string mime_BCCEmailLine(string hdr)
    {
      if (rxBCCLine == null)
        rxBCCLine = new Regex("^BCC.*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);

      string s1 = rxBCCLine.Match(hdr).Value;

      // The first line starting with "BCC" in any case is used, and 4 characters are stripped for
      // "BCC:".
      if ((s1 == null) || (s1.Length < 5))  // BCC: followed by empty string
        return "";

      return s1.Substring(4).Trim();  // strip off the BCC: string at the beginning
    }

    /// <summary>
    /// Method to extract a list of email addresses from a given string with a list of email address.  The 
    /// full email can contain other text as well - so this method strips those out.  
    /// arg email
    /// arg name, email@address
    /// arg name &lt;email@address&gt;
    /// This method handle all the cases above - and adds each address not yet in the list.
    /// </summary>
    /// <param name="src">The string to search for email addresses</param>
    /// <param name="emails">The list the addresses are added to</param>
    /// <returns>The list passed in as emails</returns>
    public static ArrayList getEmails(string src, ArrayList emails)
    {
      // A null source leaves the list unchanged. The same list is returned so calls can be chained
      // across To, From, CC and BCC.
      if (src == null)
        return emails;

      if (rxEmail == null) 
        rxEmail = new Regex("[A-Za-z0-9\\._-]+"+"\\@"+"[A-Za-z0-9\\._-]+");
      MatchCollection mc = rxEmail.Matches(src);

      string s1;
      for (int i = 0; i < mc.Count; ++i)
      {
        s1 = mc[i].Value;
        // Duplicates are skipped by exact, case-sensitive comparison, so "A@x" and "a@x" are both
        // kept.
        if (!emails.Contains(s1))
          emails.Add(s1);
      }
      return emails;
    }
    #endregion
}
}
