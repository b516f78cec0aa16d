/*
 * Reads a file one character at a time, decoded with the given encoding's code page, and lets a
 * parser look ahead and rewind. mark starts recording the characters read, backTo and consume move
 * the position within that buffer, and read replays buffered characters before taking new ones
 * from the stream.
 */
using System.IO;
using System.Text;

namespace com.peltatec.inaport.db.text
{
	/// <summary>
	/// ILookaheadReader implementation using a .NET StreamReader.
	/// </summary>
	public class NetLookaheadReader : ILookaheadReader
	{
		public const char EOF = '\uFFFF';
		private StreamReader m_stream;
		private string m_fileName;
		private CharEncoding m_charEncoding;

		private bool m_bufferingOn;
		private StringBuilder m_buf;
		private int m_charPosn;

		public NetLookaheadReader(string fileName, CharEncoding charEncoding)
		{
			m_fileName = fileName;
			m_charEncoding = charEncoding;
			reset();
		}

		public void reset() 
		{
			if (m_stream != null) 
			{
				m_stream.Close();
			}
			Encoding enc = Encoding.GetEncoding(m_charEncoding.getCodePage() ) ;


			m_stream = new StreamReader(m_fileName, enc);

			m_buf = new StringBuilder();
			m_charPosn = 0;
			m_bufferingOn = false;
		}

		public void close() 
		{
			if (m_stream != null) 
			{
				m_stream.Close();
			}
		}
		
		public char read() 
		{
			char ch;
			if (m_charPosn >= m_buf.Length) 
			{
				 ch = (char)(m_stream.Read());
				if (m_bufferingOn) 
				{
					m_buf.Append(ch);
					m_charPosn++;
				}
			} 
			else 
			{
				ch = m_buf[m_charPosn];
				m_charPosn++;
			}
			return ch;
		}

		public void mark(char ch) 
		{
			m_bufferingOn = true;
			// Buffered characters not yet replayed are kept after ch.
			string rest = m_charPosn < m_buf.Length ? m_buf.ToString(m_charPosn, m_buf.Length - m_charPosn) : "";
			m_buf = new StringBuilder();
			m_buf.Append(ch);
			m_buf.Append(rest);
			m_charPosn = 1;
		}
		
		public void consume(int consumeChar) 
		{
			m_bufferingOn = false;
			// Stops recording; later reads replay the buffer from consumeChar before reading the
			// stream again.
			m_charPosn = consumeChar;
		}
		
		public void backTo(int posn) 
		{
			if (posn <= m_charPosn) 
			{
				m_charPosn = posn; 
			}
		}
	}
}
