/*
 * Exercises HttpClient against a real loopback HTTP server built on HttpListener, so the method,
 * headers, cookies, body and progress-bar updates are checked end to end. Each test starts a
 * Server whose handler records what arrived and answers through Respond. Respond always sets a
 * session cookie, and it picks a fixed length or chunked transfer by path. The GET and POST
 * theories run once without and once with a ProgressBar. DownFile, failure text, the MD5 helpers
 * and CovParam each get their own fact.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace 余票查询2.Tests
{
    public class HttpClientTests
    {
        // Longer than one 256-char read, so the progress-bar loops run more than once.
        static readonly string Page = new StringBuilder().Insert(0, "<p>余票查询 T15 北京西-广州</p>", 40).ToString();

        // The test's own server: an HttpListener on loopback, a free port, one handler for every request.
        sealed class Server : IDisposable
        {
            readonly HttpListener listener = new HttpListener();
            /// <summary>
            /// The port is chosen once per server, when this field initializer runs, before the
            /// constructor registers the prefix.
            /// </summary>
            public readonly string Url = "http://127.0.0.1:" + FreePort() + "/";

            public Server(Action<HttpListenerContext> handle)
            {
                listener.Prefixes.Add(Url);
                listener.Start();
                // The accept loop runs on a background thread so the test thread can call the
                // client synchronously, and it cannot keep the test process alive.
                new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            // GetContext blocks until a request arrives; once Dispose closes the
                            // listener it throws, and the empty catch ends the loop quietly.
                            HttpListenerContext c = listener.GetContext();
                            handle(c);
                            // Closing ends the response, and for chunked output it also writes the
                            // final empty chunk, so the client's read can finish.
                            c.Response.Close();
                        }
                    }
                    catch (Exception) { }
                }) { IsBackground = true }.Start();
            }

            public void Dispose() { listener.Close(); }
        }

        /// <summary>
        /// Binding port 0 makes the OS pick an unused port, which is read back and released at once
        /// so the caller can bind it, or rely on nothing listening there.
        /// </summary>
        static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        static void Respond(HttpListenerContext c, byte[] body)
        {
            // The cookie lets the tests check that the client pulls the session id value, abc123,
            // out of Set-Cookie.
            c.Response.AppendHeader("Set-Cookie", "ASP.NET_SessionId=abc123; path=/");
            // "/chunked" sends no length, so the client sees ContentLength -1.
            if (c.Request.Url.AbsolutePath == "/chunked")
                c.Response.SendChunked = true;
            else
                c.Response.ContentLength64 = body.Length;
            c.Response.OutputStream.Write(body, 0, body.Length);
        }

        [Theory, InlineData(false), InlineData(true)]
        public void GetData_returns_the_page_sends_the_Referer_and_keeps_the_session_id(bool withBar)
        {
            string method = null, referer = null, length = null;
            // The handler stores what it saw before it writes any body, so the values are set by
            // the time the client call returns and the asserts read them.
            using (Server server = new Server(c => { method = c.Request.HttpMethod; referer = c.Request.Headers["Referer"]; length = c.Request.Headers["Content-Length"]; Respond(c, Encoding.UTF8.GetBytes(Page)); }))
            {
                HttpClient client = new HttpClient();
                client.Referer = server.Url + "list";
                ProgressBar bar = new ProgressBar();

                // The page contains Chinese text, so a wrong decoding would show up as a mismatch.
                Assert.Equal(Page, withBar ? client.GetData(server.Url, "from=BJP", bar) : client.GetData(server.Url, "from=BJP"));
                Assert.Equal("GET", method);
                Assert.Equal(server.Url + "list", referer);
                // No Content-Length header means the GET carries no body, even though a parameter
                // string is passed.
                Assert.Null(length);
                Assert.Equal("abc123", client.ASPSessionID);
                if (withBar)
                {
                    // Maximum is the body's byte count plus 20: this page is 40 copies of a
                    // 40-byte UTF-8 string, so 1600 + 20 = 1620, and a finished read leaves Value
                    // at Maximum.
                    Assert.Equal(Encoding.UTF8.GetByteCount(Page) + 20, bar.Maximum);
                    Assert.Equal(bar.Maximum, bar.Value);
                    // The chunked path reports no length, which checks that the whole body still
                    // comes back.
                    Assert.Equal(Page, client.GetData(server.Url + "chunked", "from=BJP", bar));
                }
            }
        }

        [Theory, InlineData(false), InlineData(true)]
        public void PostData_sends_the_form_and_returns_the_page(bool withBar)
        {
            string method = null, type = null, body = null;
            using (Server server = new Server(c =>
            {
                method = c.Request.HttpMethod;
                type = c.Request.ContentType;
                body = new StreamReader(c.Request.InputStream).ReadToEnd();
                Respond(c, Encoding.UTF8.GetBytes(Page));
            }))
            {
                HttpClient client = new HttpClient();
                ProgressBar bar = new ProgressBar();
                // The parameter is already percent-encoded, and the server must receive it
                // unchanged as the form body.
                string param = "from=BJP&to=%E5%B9%BF%E5%B7%9E";

                Assert.Equal(Page, withBar ? client.PostData(server.Url, param, bar) : client.PostData(server.Url, param));
                Assert.Equal("POST", method);
                Assert.Equal("application/x-www-form-urlencoded", type);
                Assert.Equal(param, body);
                Assert.Equal("abc123", client.ASPSessionID);
                if (withBar)
                {
                    Assert.Equal(Encoding.UTF8.GetByteCount(Page) + 20, bar.Maximum);
                    Assert.Equal(bar.Maximum, bar.Value);
                    Assert.Equal(Page, client.PostData(server.Url + "chunked", param, bar));
                }
            }
        }

        [Fact]
        public void DownFile_saves_the_body_and_refuses_an_empty_one()
        {
            // A fixed seed gives the same 3000 bytes each run, and comparing arbitrary bytes shows
            // the file is written as raw bytes.
            byte[] data = new byte[3000];
            new Random(1).NextBytes(data);
            string body = null;
            using (Server server = new Server(c =>
            {
                body = new StreamReader(c.Request.InputStream).ReadToEnd();
                Respond(c, c.Request.Url.AbsolutePath == "/empty" ? new byte[0] : data);
            }))
            {
                string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bin");
                ProgressBar bar = new ProgressBar();
                try
                {
                    Assert.True(new HttpClient().DownFile(server.Url + "file", "id=7", file, bar));
                    Assert.Equal("id=7", body);
                    Assert.Equal(data, File.ReadAllBytes(file));
                    // Unlike GetData and PostData, the bar ends at the byte count itself, here
                    // 3000, with no extra 20.
                    Assert.Equal(data.Length, bar.Value);
                    File.Delete(file);

                    Assert.True(new HttpClient().DownFile(server.Url + "chunked", "id=7", file, bar));
                    Assert.Equal(data, File.ReadAllBytes(file));
                    File.Delete(file);

                    // A zero-length body must make DownFile return false and leave no file behind.
                    Assert.False(new HttpClient().DownFile(server.Url + "empty", "id=7", file, bar));
                    Assert.False(File.Exists(file));
                }
                finally
                {
                    // This covers an assert that fails before the inline deletes; File.Delete does
                    // nothing when the file is absent.
                    File.Delete(file);
                }
            }
        }

        [Fact]
        public void Failures_come_back_as_text_that_starts_with_minus_one()
        {
            // A port just released by FreePort has no listener, so the connection is refused.
            string refused = "http://127.0.0.1:" + FreePort() + "/";
            HttpClient client = new HttpClient();

            Assert.StartsWith("-1", client.GetData(refused, ""));
            Assert.StartsWith("-1", client.PostData(refused, "a=1"));
            // A string that is not a URI must also come back as -1 text rather than as an
            // exception.
            Assert.StartsWith("-1", client.GetData("no uri", ""));
            Assert.StartsWith("-1", client.PostData("no uri", "a=1"));
        }

        [Fact]
        public void Md5_digests_give_the_known_vectors()
        {
            // The first is the standard MD5 test vector for abc, as upper-case hex.
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", HttpClient.GetMd5Str32("abc"));
            Assert.Equal("1BC547004A51EC8F0A3AE322C29D36A6", HttpClient.GetMd5Str32("余票"));
            // GetMd5Str16 keeps the middle 16 hex digits, characters 8 to 23 of the 32-digit form,
            // grouped in fours with dashes.
            Assert.Equal("3CD2-4FB0-D696-3F7D", HttpClient.GetMd5Str16("abc"));
            // GetCTMSMD5 gives the same digest in lower case, and empty input gives an empty
            // string rather than the digest of no bytes.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", HttpClient.GetCTMSMD5("abc"));
            Assert.Equal("", HttpClient.GetCTMSMD5(""));
        }

        [Fact]
        public void CovParam_marks_escaped_equals_and_less_than_only()
        {
            // %3D in either case becomes (~*~), %3C in either case becomes (_!_), and %26 is left
            // as it is.
            Assert.Equal("a(~*~)1&b(~*~)2&c(_!_)3&d(_!_)4&e%263", HttpClient.CovParam("a%3D1&b%3d2&c%3C3&d%3c4&e%263"));
        }
    }
}
