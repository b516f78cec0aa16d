/*
 * Tests mailing of run logs and parsing of MIME mail. SmtpSink listens on a free loopback port and
 * answers one client with just enough SMTP to take a message, keeping the MAIL and RCPT lines and
 * the DATA text. The tests point EmailConfig at that port, send, wait on Done, then parse the
 * captured text with MimeEmail to check headers, body and attachment. Other tests check the error
 * numbers for missing settings, decode a nested multipart mail, and run a whole profile whose log
 * is mailed through the configured server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using com.peltatec.inaport.common;
using com.peltatec.inaport.config;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.profile;
using com.peltatec.utils;
using Xunit;

namespace InaPort.Tests
{
    public class EmailTests
    {
        // One-connection SMTP sink on 127.0.0.1: records the envelope and the DATA, then stops.
        private class SmtpSink
        {
            /// <summary>
            /// Port 0 lets the system choose a free port, which the constructor reads back after
            /// Start, so sinks never need a fixed port.
            /// </summary>
            private readonly TcpListener m_listener = new TcpListener(IPAddress.Loopback, 0);
            public readonly List<string> Envelope = new List<string>();
            public string Data;
            public int Port;
            public Task Done;

            public SmtpSink()
            {
                m_listener.Start();
                Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
                // Serving starts on a background task at once; Done completes when the one
                // conversation ends or no client arrives, and the finally stops the listener in
                // either case.
                Done = Task.Run(() => serve());
            }

            private void serve()
            {
                try
                {
                    var accept = m_listener.AcceptTcpClientAsync();
                    // With no connection after 15 seconds the sink gives up and leaves Data null,
                    // so a test waiting on Done does not hang.
                    if (!accept.Wait(15000)) return;
                    using (TcpClient client = accept.Result)
                    {
                        // The read timeout keeps a silent client from blocking ReadLine without
                        // end.
                        client.ReceiveTimeout = 15000;
                        var stream = client.GetStream();
                        var r = new StreamReader(stream, Encoding.ASCII);
                        // SMTP lines end in CRLF and each reply must reach the client at once,
                        // hence the NewLine and AutoFlush settings.
                        var w = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                        w.WriteLine("220 sink");
                        string line;
                        while ((line = r.ReadLine()) != null)
                        {
                            string cmd = line.ToUpperInvariant();
                            if (cmd.StartsWith("DATA"))
                            {
                                w.WriteLine("354 go on");
                                var sb = new StringBuilder();
                                // The message ends at a line holding a single dot; a leading dot
                                // on any other line is SMTP dot-stuffing and is removed, and each
                                // line gets its CRLF back.
                                while ((line = r.ReadLine()) != null && line != ".")
                                    sb.Append(line.StartsWith(".") ? line.Substring(1) : line).Append("\r\n");
                                Data = sb.ToString();
                                w.WriteLine("250 queued");
                            }
                            else if (cmd.StartsWith("QUIT")) { w.WriteLine("221 bye"); break; }
                            else
                            {
                                // Only MAIL and RCPT lines are recorded; any other command, such
                                // as the greeting, just gets 250.
                                if (cmd.StartsWith("MAIL") || cmd.StartsWith("RCPT")) Envelope.Add(line);
                                w.WriteLine("250 ok");
                            }
                        }
                    }
                }
                finally { m_listener.Stop(); }
            }
        }

        [Fact]
        public void RunLogIsMailedWithTheProfileSettingsAndTheLogAttached()
        {
            string dir = Path.Combine(Path.GetTempPath(), "h7mail" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string log = Path.Combine(dir, "prof1.log");
            File.WriteAllText(log, "Records read: 3\r\nData errors: 1\r\n");
            var sink = new SmtpSink();

            var ec = new EmailConfig();
            ec.setServerName("127.0.0.1");
            ec.setPortNo(sink.Port);
            // The To list holds two addresses split by a semicolon, and the third address goes as
            // CC; all of them, with the sender, must reach the envelope.
            ec.sendMsg("ops@example.com;boss@example.com", "inaport@example.com", "audit@example.com",
                       "Inaport Profile prof1 20240105 1200", "Profile prof1 ended with data errors", new[] { log });
            Assert.True(sink.Done.Wait(15000));

            string env = string.Join("\n", sink.Envelope);
            // The CC address must be in the envelope as a recipient even though it is not in To.
            foreach (string a in new[] { "inaport@", "ops@", "boss@", "audit@" })
                Assert.Contains(a, env);

            var me = new MimeEmail(sink.Data, false);
            Assert.Equal("Inaport Profile prof1 20240105 1200", me.getSubject());
            Assert.Contains("inaport@example.com", me.getFrom());
            Assert.Contains("boss@example.com", me.getTo());
            Assert.Contains("audit@example.com", me.getCC());
            Assert.Equal("Profile prof1 ended with data errors", me.getMsgBody().Trim());
            // getFileNames gives the attachment's name without its folder, and getFilePaths a file
            // MimeEmail wrote with the decoded content, which cleanup deletes.
            Assert.Equal("prof1.log", (string)me.getFileNames()[0]);
            string attached = (string)me.getFilePaths()[0];
            Assert.Equal("Records read: 3\r\nData errors: 1\r\n", File.ReadAllText(attached));
            me.cleanup();
            Assert.False(File.Exists(attached));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void MissingSettingsAndMissingLogGiveTheEmailErrors()
        {
            var ec = new EmailConfig();
            // Both addresses are valid here, so the error can only come from the missing server
            // name.
            var e = Assert.Throws<MVException>(() => ec.sendMsg("a@example.com", "b@example.com", null, "s", "m", null));
            Assert.Equal(MVErrors.EMAIL_NO_SERVER, e.getErrNo());

            ec.setServerName("127.0.0.1");
            // Once the server is set, an empty From address gives EMAIL_NO_TOFROM.
            e = Assert.Throws<MVException>(() => ec.sendMsg("a@example.com", "", null, "s", "m", null));
            Assert.Equal(MVErrors.EMAIL_NO_TOFROM, e.getErrNo());

            // the attachment is read before any connection is made
            e = Assert.Throws<MVException>(() => ec.sendMsg("a@example.com", "b@example.com", null, "s", "m",
                                                             new[] { "/nonexistent/h7/run.log" }));
            // A missing attachment surfaces as the general EMAIL_FAIL, not as a file error of its
            // own.
            Assert.Equal(MVErrors.EMAIL_FAIL, e.getErrNo());
        }

        [Fact]
        public void OutlookMailTakesTheHtmlAlternativeAsBodyAndKeepsTheAttachment()
        {
            // A mixed part holds a plain and an HTML alternative plus a binary attachment, using
            // quoted-printable, base64 and a UTF-8 euro sign, so each decoding path is exercised.
            string mime =
                "From: Ann <ann@example.com>\r\nTo: bob2@example.com\r\nSubject: Quote\r\n" +
                "Date: Tue, 3 Jun 2008 11:05:30 -0500\r\nMIME-Version: 1.0\r\n" +
                "Content-Type: multipart/mixed; boundary=\"outer\"\r\n\r\n" +
                "--outer\r\nContent-Type: multipart/alternative; boundary=\"inner\"\r\n\r\n" +
                "--inner\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Transfer-Encoding: quoted-printable\r\n\r\n" +
                "Price: 5 =E2=82=AC\r\n" +
                "--inner\r\nContent-Type: text/html; charset=utf-8\r\nContent-Transfer-Encoding: base64\r\n\r\n" +
                Convert.ToBase64String(Encoding.UTF8.GetBytes("<html><head><style>p{}</style></head><body><p>Price: 5 &euro;</p></body></html>")) + "\r\n" +
                "--inner--\r\n" +
                "--outer\r\nContent-Type: application/pdf; name=\"q.pdf\"\r\nContent-Disposition: attachment; filename=\"q.pdf\"\r\n" +
                "Content-Transfer-Encoding: base64\r\n\r\n" + Convert.ToBase64String(new byte[] { 37, 80, 68, 70, 0, 255 }) + "\r\n" +
                "--outer--\r\n";

            var me = new MimeEmail(mime, false);
            // With both alternatives present, the HTML one is taken as the body.
            Assert.True(me.msgBodyIsHtml());
            Assert.StartsWith("<html>", me.getMsgBody());
            // getHtmlBodyAsText drops the head with its style and turns the entity into its
            // character.
            Assert.Equal("Price: 5 \u20ac", me.getHtmlBodyAsText());
            Assert.Equal("q.pdf", (string)me.getFileNames()[0]);
            // The bytes include 0 and 255, so an exact match shows the part was decoded as binary
            // and not as text.
            Assert.Equal(new byte[] { 37, 80, 68, 70, 0, 255 }, File.ReadAllBytes((string)me.getFilePaths()[0]));
            // getAllEmails lists the To address before the From address, and From is reduced to
            // the bare address without the display name.
            Assert.Equal(new[] { "bob2@example.com", "ann@example.com" }, me.getAllEmails().ToArray());
            me.cleanup();

            // a plain text mail of one part is decoded too
            me = new MimeEmail("From: ann@example.com\r\nSubject: Quote\r\nContent-Type: text/plain; charset=utf-8\r\n" +
                               "Content-Transfer-Encoding: quoted-printable\r\n\r\nPrice: 5 =E2=82=AC\r\n", false);
            Assert.Equal("Price: 5 \u20ac", me.getMsgBody().Trim());
        }

        [Fact]
        public void AProfileRunMailsItsLogThroughTheConfiguredServer()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ipmailrun" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string config = Path.Combine(dir, "IPConfigData.xml");
            // The run works on a temporary copy of the start configuration.
            File.Copy(Path.Combine(Path.GetDirectoryName(DataFile()), "data", "start", "IPConfigData.xml"), config);
            // The path file beside the application is written without a byte order mark and points
            // at that copy.
            File.WriteAllText(Path.Combine(Application.StartupPath, "IPConfigDataFilePath.txt"), config, new UTF8Encoding(false));
            Logging.Init(Path.Combine(Path.GetDirectoryName(typeof(EmailTests).Assembly.Location), "LoggingConfig.xml"));
            // The email settings belong to the loaded configuration, so the server and port set
            // here are the ones the run uses.
            EmailConfig ec = IPConfigData.getIPConfigData(config).getEmailConfig();
            ec.setServerName("127.0.0.1");

            var p = new IPProfileData();
            p.setLoggingEnabled(true);
            p.setLogFileName(Path.Combine(dir, "p.log"));
            p.setLogEmailEnabled(true);
            p.setLogEmailOp(IPProfileData.LOGOP_EMAIL_ALWAYS);
            p.setLogEmailTo("ops@example.com");
            p.setLogEmailFrom("inaport@example.com");
            p.setLogEmailSubject("Run of p");
            p.setLogEmailAttachFile(true);
            p.setTargConnectorName("targ");
            // a second run in the process writes and mails its own log: the first mail let go of the file
            foreach (string src in new[] { "src1", "src2" })
            {
                var sink = new SmtpSink();
                // Each pass gets its own sink on a new port, and the shared email settings are
                // pointed at it before the run.
                ec.setPortNo(sink.Port);
                p.setSrcConnectorName(src);
                var run = new IPRun_Profile();
                run.setProfileData(p, Path.Combine(dir, "p.ipp"));

                // no licence here: the run stops at the check, and its log is mailed all the same
                Assert.Equal("Stopped due to errors", run.doIt(new InaportNoGui()).Result);
                Assert.True(sink.Done.Wait(15000));
                var me = new MimeEmail(sink.Data, false);
                Assert.Equal("Run of p", me.getSubject());
                Assert.Contains("Result: Stopped due to errors", me.getMsgBody());
                string log = File.ReadAllText((string)me.getFilePaths()[0]);
                Assert.Contains("No license file specified", log);
                Assert.Contains("Source connector:     " + src, log);
                me.cleanup();
            }
        }

        /// <summary>
        /// The compiler fills src with the path of this source file, which locates the test data
        /// folder beside it.
        /// </summary>
        private static string DataFile([System.Runtime.CompilerServices.CallerFilePath] string src = "")
        {
            return src;
        }
    }
}
