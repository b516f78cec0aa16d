// Stand-in for nsoftware.IPWorks (Mime, Netcode, Htmlmailer), which can't be had here.
// Only the members that com/peltatec/utils/MimeEmail.cs calls; the MIME parsing and the
// transfer decodings are handed to MimeKit.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using MimeKit;
using MimeKit.Encodings;

namespace nsoftware.IPWorks
{
  public enum MimePartEncodings { pe7Bit, peQuotedPrintable, peBase64, pe8Bit, peBinary, peUUEncode }

  public enum NetcodeFormats { fmtBase64, fmtQP }

  public class IPWorksMimeException : Exception
  {
    public IPWorksMimeException(string msg, Exception inner) : base(msg, inner) { }
  }

  public class IPWorksNetcodeException : Exception
  {
    public IPWorksNetcodeException(string msg, Exception inner) : base(msg, inner) { }
  }

  /// <summary>
  /// Splits a MIME message into parts. A multipart message has one part per child of its top
  /// entity (a nested multipart stays one part: its headers and raw body); any other message is one
  /// part, the body itself. The decoded string and file follow the part's current PartEncoding, so
  /// setting pe7Bit gives the content as it stands in the message.
  /// </summary>
  public class Mime
  {
    private class Part
    {
      public string contentType, disposition, filename, headers, decodedFile;
      public MimePartEncodings encoding;
      public byte[] raw;
      public Encoding charset;
    }

    private Part[] m_parts = new Part[0];

    public string Message { get; set; }
    public string MessageHeaders { get; private set; }
    public string ContentType { get; private set; }
    public int PartCount { get { return m_parts.Length; } }

    public PartDecodedStringIndexer PartDecodedString { get { return new PartDecodedStringIndexer(this); } }
    public PartDecodedFileIndexer PartDecodedFile { get { return new PartDecodedFileIndexer(this); } }
    public PartFilenameIndexer PartFilename { get { return new PartFilenameIndexer(this); } }
    public PartContentTypeIndexer PartContentType { get { return new PartContentTypeIndexer(this); } }
    public PartContentDispositionIndexer PartContentDisposition { get { return new PartContentDispositionIndexer(this); } }
    public PartEncodingIndexer PartEncoding { get { return new PartEncodingIndexer(this); } }
    public PartHeadersIndexer PartHeaders { get { return new PartHeadersIndexer(this); } }

    public void DecodeFromString()
    {
      try
      {
        MimeMessage msg;
        using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(Message ?? "")))
          msg = MimeMessage.Load(ms);
        // the header block as it stands in the message, up to the blank line
        Match blank = Regex.Match(Message ?? "", "\r?\n\r?\n");
        MessageHeaders = blank.Success ? Message.Substring(0, blank.Index + (Message[blank.Index] == '\r' ? 2 : 1)) : Message;
        ContentType = msg.Body.ContentType.MimeType;
        Multipart multi = msg.Body as Multipart;
        if (multi == null)
          m_parts = new Part[] { toPart(msg.Body) };
        else
        {
          m_parts = new Part[multi.Count];
          for (int i = 0; i < multi.Count; i++)
            m_parts[i] = toPart(multi[i]);
        }
      }
      catch (Exception e)
      {
        throw new IPWorksMimeException(e.Message, e);
      }
    }

    private static Part toPart(MimeEntity ent)
    {
      Part p = new Part();
      p.contentType = ent.ContentType.MimeType;
      p.disposition = ent.ContentDisposition == null ? "" : ent.ContentDisposition.Disposition;
      MimePart mp = ent as MimePart;
      p.filename = (mp == null ? null : mp.FileName) ?? "";
      p.encoding = mp == null ? MimePartEncodings.pe7Bit : toEncoding(mp.ContentTransferEncoding);
      p.headers = Encoding.UTF8.GetString(writeOut((o, s) => ent.Headers.WriteTo(o, s)));
      if (p.headers.EndsWith("\r\n"))
        p.headers = p.headers.Substring(0, p.headers.Length - 2);   // without the blank line
      p.raw = writeOut((o, s) => ent.WriteTo(o, s, true));
      p.charset = ent.ContentType.CharsetEncoding ?? Encoding.UTF8;
      return p;
    }

    private static byte[] writeOut(Action<FormatOptions, Stream> write)
    {
      FormatOptions opts = FormatOptions.Default.Clone();
      opts.NewLineFormat = NewLineFormat.Dos;
      using (var ms = new MemoryStream())
      {
        write(opts, ms);
        return ms.ToArray();
      }
    }

    private static MimePartEncodings toEncoding(ContentEncoding ce)
    {
      switch (ce)
      {
        case ContentEncoding.QuotedPrintable: return MimePartEncodings.peQuotedPrintable;
        case ContentEncoding.Base64: return MimePartEncodings.peBase64;
        case ContentEncoding.EightBit: return MimePartEncodings.pe8Bit;
        case ContentEncoding.Binary: return MimePartEncodings.peBinary;
        case ContentEncoding.UUEncode: return MimePartEncodings.peUUEncode;
        default: return MimePartEncodings.pe7Bit;
      }
    }

    private byte[] decoded(int i)
    {
      Part p = m_parts[i];
      IMimeDecoder dec;
      switch (p.encoding)
      {
        case MimePartEncodings.peBase64: dec = new Base64Decoder(); break;
        case MimePartEncodings.peQuotedPrintable: dec = new QuotedPrintableDecoder(); break;
        case MimePartEncodings.peUUEncode: dec = new UUDecoder(); break;
        default: return p.raw;
      }
      byte[] output = new byte[dec.EstimateOutputLength(p.raw.Length)];
      int len = dec.Decode(p.raw, 0, p.raw.Length, output);
      Array.Resize(ref output, len);
      return output;
    }

    // Transfer-encoded content decodes to bytes in the part's charset; any other content is the
    // UTF-8 that the Message string was read as.
    private Encoding charsetOf(int i)
    {
      Part p = m_parts[i];
      bool encoded = p.encoding == MimePartEncodings.peBase64 || p.encoding == MimePartEncodings.peQuotedPrintable
                     || p.encoding == MimePartEncodings.peUUEncode;
      return encoded ? p.charset : Encoding.UTF8;
    }

    public class PartDecodedStringIndexer
    {
      private Mime m;
      internal PartDecodedStringIndexer(Mime m) { this.m = m; }
      public string this[int i] { get { return m.charsetOf(i).GetString(m.decoded(i)); } }
    }

    /// <summary>Writes the decoded part to a temp file once and returns its path.</summary>
    public class PartDecodedFileIndexer
    {
      private Mime m;
      internal PartDecodedFileIndexer(Mime m) { this.m = m; }
      public string this[int i]
      {
        get
        {
          Part p = m.m_parts[i];
          if (p.decodedFile == null)
          {
            p.decodedFile = Path.GetTempFileName();
            File.WriteAllBytes(p.decodedFile, m.decoded(i));
          }
          return p.decodedFile;
        }
      }
    }

    public class PartFilenameIndexer
    {
      private Mime m;
      internal PartFilenameIndexer(Mime m) { this.m = m; }
      public string this[int i] { get { return m.m_parts[i].filename; } }
    }

    public class PartContentTypeIndexer
    {
      private Mime m;
      internal PartContentTypeIndexer(Mime m) { this.m = m; }
      public string this[int i] { get { return m.m_parts[i].contentType; } set { m.m_parts[i].contentType = value; } }
    }

    public class PartContentDispositionIndexer
    {
      private Mime m;
      internal PartContentDispositionIndexer(Mime m) { this.m = m; }
      public string this[int i] { get { return m.m_parts[i].disposition; } }
    }

    public class PartEncodingIndexer
    {
      private Mime m;
      internal PartEncodingIndexer(Mime m) { this.m = m; }
      public MimePartEncodings this[int i] { get { return m.m_parts[i].encoding; } set { m.m_parts[i].encoding = value; } }
    }

    public class PartHeadersIndexer
    {
      private Mime m;
      internal PartHeadersIndexer(Mime m) { this.m = m; }
      public string this[int i] { get { return m.m_parts[i].headers; } }
    }
  }

  /// <summary>Decodes base64 or quoted-printable text; the result is read as UTF-8.</summary>
  public class Netcode
  {
    public NetcodeFormats Format { get; set; }
    public string EncodedData { get; set; }
    public string DecodedData { get; private set; }

    public void DecodeToString()
    {
      byte[] data = Encoding.UTF8.GetBytes(EncodedData ?? "");
      if (Format == NetcodeFormats.fmtBase64)
      {
        try
        {
          data = Convert.FromBase64String(Regex.Replace(EncodedData ?? "", @"\s", ""));
        }
        catch (FormatException e)
        {
          throw new IPWorksNetcodeException(e.Message, e);
        }
      }
      else
      {
        var dec = new QuotedPrintableDecoder();
        byte[] output = new byte[dec.EstimateOutputLength(data.Length)];
        Array.Resize(ref output, dec.Decode(data, 0, data.Length, output));
        data = output;
      }
      DecodedData = Encoding.UTF8.GetString(data);
    }
  }

  /// <summary>Only the plain text view of an HTML message: head, style and script dropped,
  /// line breaks kept, tags removed, entities decoded.</summary>
  public class Htmlmailer
  {
    public string MessageHTML { get; set; }

    public string MessageText
    {
      get
      {
        string s = Regex.Replace(MessageHTML ?? "", @"<(head|style|script)\b.*?</\1\s*>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
        s = Regex.Replace(s, @"<(br|/p|/div|/tr|/h\d|/li)\b[^>]*>", "\r\n", RegexOptions.IgnoreCase);
        s = Regex.Replace(s, @"<[^>]*>", "");
        return WebUtility.HtmlDecode(s).Trim();
      }
    }
  }
}
