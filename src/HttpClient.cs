/*
 * Wraps HttpWebRequest to send form-encoded POST or GET requests and return the response body as
 * UTF-8 text, to save a POST response to a file, and to produce MD5 hex strings and a substitution
 * on escaped parameters. Each request method builds the request, writes the ASCII body for POST,
 * reads the response, and scans Set-Cookie headers to update the shared ASPSessionID field, which
 * later calls can read. Most failures come back as a string beginning with "-1" followed by the
 * error message rather than as exceptions, so callers must check that prefix. The overloads taking
 * a ProgressBar update it and call Application.DoEvents on the calling thread, so they belong on
 * the UI thread that owns the bar.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.IO;
using System.Windows.Forms;
using System.Security.Cryptography;


namespace 余票查询2
{

    public class HttpClient
    {
        private Dictionary<string, string> _cooks = null;
        /// <summary>
        /// Starts empty and holds the last ASP.NET_SessionId value seen in a Set-Cookie header by
        /// any request method; a response without one leaves it unchanged.
        /// </summary>
        public String ASPSessionID = "";
        public String JSESSIONID = "";

        /// <summary>
        /// Sent as the Referer header only by the two GetData overloads; empty by default.
        /// </summary>
        private string _Referer = "";

        public string Referer
        {
            get { return _Referer; }
            set { _Referer = value; }
        }
        private string _UserAgent = "";

        public string UserAgent
        {
            get { return _UserAgent; }
            set { _UserAgent = value; }
        }

        //返回相应地MD5值
        public static string GetMd5Str32(string str)
        {
            // Builds the digest of the UTF-8 bytes of str as 32 uppercase hex characters, two per
            // byte, so the byte 0x0A becomes "0A".
            string pwd = "";
            MD5 md5 = MD5.Create(); //实例化一个md5对像
            // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　 
            byte[] s = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
            for (int i = 0; i < s.Length; i++)
            {
                // 将得到的字符串使用十六进制类型格式。格式后的字符是小写的字母，如果使用大写（X）则格式后的字符是大写字符
                pwd = pwd + s[i].ToString("X2");
            }

            return pwd;


        }


        /// <summary>
        /// Hashes the Encoding.Default (system ANSI code page) bytes, so for non-ASCII input the
        /// result can differ from GetMd5Str32 and between machines.
        /// </summary>
        public static string GetMd5Str16(string ConvertString)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            // Keeps only bytes 4 to 11 of the 16-byte digest, formatted by BitConverter as
            // "AA-BB-..." in uppercase.
            string t2 = BitConverter.ToString(md5.ComputeHash(Encoding.Default.GetBytes(ConvertString)), 4, 8);
            t2 = t2.Replace("-", "");
            // With 16 hex characters, inserting at 0, 5, 10 and 15 gives "-xxxx-xxxx-xxxx-xxxx";
            // removing the leading dash then yields "xxxx-xxxx-xxxx-xxxx", 19 characters.
            for (int i = 0; i < 4; i++)
                t2 = t2.Insert(i * 5, "-");
            t2 = t2.Remove(0, 1);
            return t2;

        }

        public static string GetCTMSMD5(string str)
        {
            // Empty input is returned unchanged instead of hashed; otherwise the result is 32
            // lowercase hex digits of the Encoding.Default bytes, differing from GetMd5Str32 in
            // both case and encoding.
            if (str == "")
                return str;
            string pwd = "";
            MD5 m = MD5.Create();

            //get ByteArray
            byte[] p = m.ComputeHash(Encoding.Default.GetBytes(str));
            m = null;
            //create string
            for (int i = 0; i < p.Length; i++)
            {
                pwd = pwd + p[i].ToString("x2");
            }
            return pwd;
        }

        public static string CovParam(string param)
        {
            // Both hex cases are replaced because percent-encoding may use either; for example
            // "a%3Db%3cc" becomes "a(~*~)b(_!_)c", and the replacement texts contain no '%' so the
            // order of steps does not matter.
            string str = param.Replace("%3D", "(~*~)");
            str = str.Replace("%3d", "(~*~)");
            str = str.Replace("%3C", "(_!_)");
            str = str.Replace("%3c", "(_!_)");

            return str;
        }

        /// <summary>
        /// Sends param as the form body with a 10-second timeout and returns the whole body, or
        /// "-1" plus a message when creating, sending or receiving fails or the status is not 200.
        /// </summary>
        public string PostData(string url, string param)//获取页面源码
        {
            // ASCII gives exactly one byte per char, with non-ASCII chars becoming '?', so
            // postBytes.Length equals param.Length, which the ContentLength below relies on.
            byte[] postBytes = Encoding.ASCII.GetBytes(param);
            HttpWebRequest rqst;
            try
            {
                // A malformed URL throws a UriFormatException here, which becomes a "-1" result
                // instead of reaching the caller.
                rqst = (HttpWebRequest)HttpWebRequest.Create(new Uri(url));
            }
            catch (Exception exp)
            {
                return "-1" + exp.Message;
            }
            rqst.Method = "POST";
            rqst.ContentType = "application/x-www-form-urlencoded";

            rqst.ContentLength = param.Length;
            // With buffering off the body is streamed straight out, so ContentLength must be set
            // before GetRequestStream and match the bytes written exactly.
            rqst.AllowWriteStreamBuffering = false;

            //网络超时时间
            rqst.Timeout = 10000;


            System.IO.Stream stream = null;
            try
            {
                // Only WebException is caught while writing the body; other exceptions pass to the
                // caller.
                stream = rqst.GetRequestStream();
                stream.Write(postBytes, 0, postBytes.Length);
                stream.Close();
            }
            catch (WebException excpt)
            {
                stream = null;
                return "-1" + excpt.Message;
            }
            string[] s = new string[] { };
            HttpWebResponse rps;
            try
            {
                // GetResponse throws WebException for timeouts and error statuses such as 404 or
                // 500, which are turned into "-1" results here.
                rps = (HttpWebResponse)rqst.GetResponse();
            }
            catch (WebException excpt)
            {
                stream = null;
                return "-1" + excpt.Message;
            }
            // Only ASPSessionID is updated here. Each Set-Cookie header is split on ';', and the
            // value after "ASP.NET_SessionId=" in any segment naming it is kept. The last
            // match wins. For example, "ASP.NET_SessionId=abc123; path=/" yields "abc123".
            for (int i = 0; i < rps.Headers.Keys.Count; i++)
            {
                if (rps.Headers.Keys[i].IndexOf("Set-Cookie") >= 0)
                {
                    s = rps.Headers[i].Split(';');
                    foreach (string c in s)
                    {
                        if (c.IndexOf("ASP.NET_SessionId") >= 0)
                        {
                            string c1 = c.Substring(c.IndexOf("ASP.NET_SessionId"));
                            ASPSessionID = c1.Substring(c1.IndexOf("=") + 1, c1.Length - c1.IndexOf("=") - 1);
                        }
                    }
                }
            }
            
            // Compares the enum name, so only 200 passes; a 204 response, for example, returns
            // "-1No Content".
            if (rps.StatusCode.ToString() != "OK")
                return "-1" + rps.StatusDescription;

            StreamReader postreqreader = null;
            try
            {
                // The body is decoded as UTF-8 whatever charset the response declares.
                postreqreader = new StreamReader(rps.GetResponseStream(), Encoding.UTF8);//获取页面源码
                return postreqreader.ReadToEnd();
            }
            finally
            {
                // The finally block runs after ReadToEnd has produced the return value, so Abort
                // only releases the connection once the body is read.
                rqst.Abort();
                rqst = null;
                postreqreader = null;
            }
        }
        /// <summary>
        /// Same flow as the other PostData overload, but reports progress and sets no Timeout, so
        /// HttpWebRequest's default of 100 seconds applies.
        /// </summary>
        public string PostData(string url, string param, ProgressBar pgb)//获取页面源码
        {
            int dwBufferSize = 256;
            int iBasePgBVal = 20;
            byte[] postBytes = Encoding.ASCII.GetBytes(param);
            HttpWebRequest rqst;
            try
            {
                rqst = (HttpWebRequest)HttpWebRequest.Create(new Uri(url));
            }
            catch (Exception exp)
            {
                return "-1" + exp.Message;
            }
            rqst.Method = "POST";
            rqst.ContentType = "application/x-www-form-urlencoded"; 
            rqst.ContentLength = param.Length;
            rqst.AllowWriteStreamBuffering = false;
            System.IO.Stream stream = null;
            try
            {
                stream = rqst.GetRequestStream();
                stream.Write(postBytes, 0, postBytes.Length);
                stream.Close();
            }
            catch (WebException excpt)
            {
                stream = null;
                return "-1" + excpt.Message;
            }
            string[] s = new string[] { };
            HttpWebResponse rps;
            try
            {
                rps = (HttpWebResponse)rqst.GetResponse();
                //进度条消息传递
                pgb.Maximum = (int)Math.Max(rps.ContentLength, 0) + iBasePgBVal;
                pgb.Minimum = 0;
                pgb.Value = iBasePgBVal;
                // Lets the form repaint the bar before the body is read, since this runs on the UI
                // thread.
                System.Windows.Forms.Application.DoEvents();
            }
            catch (WebException excpt)
            {
                stream = null;
                return "-1" + excpt.Message;
            }
            // Same Set-Cookie parsing as the first PostData overload, updating ASPSessionID.
            for (int i = 0; i < rps.Headers.Keys.Count; i++)
            {
                if (rps.Headers.Keys[i].IndexOf("Set-Cookie") >= 0)
                {
                    s = rps.Headers[i].Split(';');
                    foreach (string c in s)
                    {
                        if (c.IndexOf("ASP.NET_SessionId") >= 0)
                        {
                            string c1 = c.Substring(c.IndexOf("ASP.NET_SessionId"));
                            ASPSessionID = c1.Substring(c1.IndexOf("=") + 1, c1.Length - c1.IndexOf("=") - 1);
                        }
                    }
                }
            }
            if (rps.StatusCode.ToString() != "OK")
                return "-1" + rps.StatusDescription;

            StreamReader postreqreader = null;
            try
            {
                string sReturn = "";

                postreqreader = new StreamReader(rps.GetResponseStream(), Encoding.UTF8);//获取页面源码

                #region 进度条显示
                char[] cRead = new char[dwBufferSize];
                // The first Read may return fewer chars than the buffer holds; later ReadBlock
                // calls fill the buffer until the end, and the loop stops when a read returns 0.
                int Length = postreqreader.Read(cRead, 0, cRead.Length);
                sReturn += new string(cRead, 0, Length);
                while (Length > 0)
                {
                    // Counts the UTF-8 bytes of all text so far so progress is comparable with
                    // Content-Length in bytes, capped at Maximum; 256 ASCII chars against a length
                    // of 1000 show 276 of 1020, and with no length the bar stays at 20.
                    pgb.Value = Math.Min(System.Text.Encoding.UTF8.GetBytes(sReturn).Length + iBasePgBVal, pgb.Maximum);
                    System.Windows.Forms.Application.DoEvents();
                    Length = postreqreader.ReadBlock(cRead, 0, cRead.Length);
                    // On the final pass Length is 0, so an empty string is appended and the loop
                    // ends.
                    sReturn += new string(cRead, 0, Length);
                }
                #endregion
                return sReturn;
            }
            finally
            {
                rqst.Abort();
                rqst = null;
                postreqreader = null;
            }
        }
        /// <summary>
        /// param is not sent for GET.
        /// </summary>
        public string GetData(string url, string param)//获取页面源码
        {
            byte[] postBytes = Encoding.ASCII.GetBytes(param);
            HttpWebRequest rqst;
            try
            {
                rqst = (HttpWebRequest)HttpWebRequest.Create(new Uri(url));
            }
            catch (Exception exp)
            {
                return "-1" + exp.Message;
            }

            // The request carries no body; the Referer property is sent, as an empty header value
            // if never set.
            rqst.Method = "GET"; rqst.Referer = this._Referer;
            rqst.ContentType = "application/x-www-form-urlencoded";
            rqst.AllowWriteStreamBuffering = false;
            //网络超时时间
            rqst.Timeout = 10000;
            string[] s = new string[] { };

            HttpWebResponse rps;
            try
            {
                rps = (HttpWebResponse)rqst.GetResponse();
            }
            catch (WebException excpt)
            {
                // Same "-1" plus message convention as PostData for timeouts and error statuses.
                return "-1" + excpt.Message;
            }
            for (int i = 0; i < rps.Headers.Keys.Count; i++)
            {
                if (rps.Headers.Keys[i].IndexOf("Set-Cookie") >= 0)
                {
                    s = rps.Headers[i].Split(';');
                    foreach (string c in s)
                    {
                        if (c.IndexOf("ASP.NET_SessionId") >= 0)
                        {
                            string c1 = c.Substring(c.IndexOf("ASP.NET_SessionId"));
                            ASPSessionID = c1.Substring(c1.IndexOf("=") + 1, c1.Length - c1.IndexOf("=") - 1);
                        }
                    }
                }
            }
            if (rps.StatusCode.ToString() != "OK")
                return "-1" + rps.StatusDescription;

            StreamReader postreqreader = null;
            try
            {
                postreqreader = new StreamReader(rps.GetResponseStream(), Encoding.UTF8);//获取页面源码
                return postreqreader.ReadToEnd();
            }
            finally
            {

                postreqreader = null;
                rqst.Abort();
                rqst = null;

            }
        }
        /// <summary>
        /// GetData with the same progress reporting as the PostData overload, but keeping the
        /// 10-second timeout.
        /// </summary>
        public string GetData(string url, string param, ProgressBar pgb)
        {
            int dwBufferSize = 256;
            int iBasePgBVal = 20;
            HttpWebRequest rqst;
            try
            {
                rqst = (HttpWebRequest)HttpWebRequest.Create(new Uri(url));
            }
            catch (Exception exp)
            {
                return "-1" + exp.Message;
            }

            rqst.Method = "GET"; rqst.Referer = this._Referer;
            rqst.ContentType = "application/x-www-form-urlencoded";
            rqst.AllowWriteStreamBuffering = false;
            //网络超时时间
            rqst.Timeout = 10000;
            string[] s = new string[] { };
            HttpWebResponse rps;
            try
            {
                rps = (HttpWebResponse)rqst.GetResponse();
                //进度条消息传递
                pgb.Maximum = (int)Math.Max(rps.ContentLength, 0) + iBasePgBVal;
                pgb.Minimum = 0;
                pgb.Value = iBasePgBVal;
                System.Windows.Forms.Application.DoEvents();
            }
            catch (WebException excpt)
            {
                return "-1" + excpt.Message;
            }
            for (int i = 0; i < rps.Headers.Keys.Count; i++)
            {
                if (rps.Headers.Keys[i].IndexOf("Set-Cookie") >= 0)
                {
                    s = rps.Headers[i].Split(';');
                    foreach (string c in s)
                    {
                        if (c.IndexOf("ASP.NET_SessionId") >= 0)
                        {
                            string c1 = c.Substring(c.IndexOf("ASP.NET_SessionId"));
                            ASPSessionID = c1.Substring(c1.IndexOf("=") + 1, c1.Length - c1.IndexOf("=") - 1);
                        }
                    }
                }
            }
            if (rps.StatusCode.ToString() != "OK")
                return "-1" + rps.StatusDescription;

            StreamReader postreqreader = null;
            try
            {
                string sReturn = "";

                postreqreader = new StreamReader(rps.GetResponseStream(), Encoding.UTF8);//获取页面源码

                #region 进度条显示

                char[] cRead = new char[dwBufferSize];
                int Length = postreqreader.Read(cRead, 0, cRead.Length);
                sReturn += new string(cRead, 0, Length);
                while (Length > 0)
                {
                    // Same byte-count progress as in PostData, capped at Maximum.
                    pgb.Value = Math.Min(System.Text.Encoding.UTF8.GetBytes(sReturn).Length + iBasePgBVal, pgb.Maximum);
                    System.Windows.Forms.Application.DoEvents();
                    Length = postreqreader.ReadBlock(cRead, 0, cRead.Length);
                    sReturn += new string(cRead, 0, Length);
                }
                #endregion
                return sReturn;

            }
            finally
            {
                postreqreader = null;
                rqst.Abort();
                rqst = null;

            }
        }

        /// <summary>
        /// POSTs param and copies the response bytes to Filename, returning true only when a
        /// non-empty-length response was fully written.
        /// </summary>
        public bool DownFile(string URL, string param, string Filename, ProgressBar Prog)
        {
            bool isAccess = false;

            // Create is outside any try, so a malformed URL throws to the caller instead of
            // returning false.
            HttpWebRequest Myrq = (HttpWebRequest)HttpWebRequest.Create(URL);

            Myrq.Method = "POST";
            Myrq.ContentType = "application/x-www-form-urlencoded";
            Myrq.ContentLength = param.Length;
            Myrq.AllowWriteStreamBuffering = false;
            System.IO.Stream stream = null;
            System.Byte[] PostBytes;
            try
            {
                PostBytes = Encoding.ASCII.GetBytes(param);
                stream = Myrq.GetRequestStream();
                stream.Write(PostBytes, 0, PostBytes.Length);
                stream.Close();
            }
            catch (WebException)
            {
                stream = null;
                // A WebException while sending the body returns false before any file is touched.
                return false;
            }



            // GetResponse is not guarded here, so error statuses and timeouts throw to the caller.
            HttpWebResponse myrp = (HttpWebResponse)Myrq.GetResponse();
            // Only an explicit Content-Length of 0 skips the download; an unknown length of -1
            // still downloads, with Maximum clamped to 0 so the bar stays at 0.
            if (myrp.ContentLength != 0)
            {
                long totalBytes = myrp.ContentLength;
                //重点代码，设置进度条的最大长度，totalSIze为文件总长度，以byte为单位
                Prog.Maximum = (int)Math.Max(totalBytes, 0);

                Stream st = myrp.GetResponseStream();
                // FileMode.Create overwrites any existing file of that name.
                Stream so = new System.IO.FileStream(Filename, System.IO.FileMode.Create);

                try
                {
                    long totalDownloadedByte = 0;
                    //每次读取1k字节(即每次读取一个文件片段)
                    byte[] by = new byte[1024];
                    int osize = st.Read(by, 0, by.Length);
                    while (osize > 0)
                    {
                        totalDownloadedByte = osize + totalDownloadedByte;
                        System.Windows.Forms.Application.DoEvents();
                        so.Write(by, 0, osize);
                        //重点代码，设置进度条的当前位置，totalDownloadedByte为当前下载的字节数
                        Prog.Value = (int)Math.Min(totalDownloadedByte, Prog.Maximum);
                        osize = st.Read(by, 0, by.Length);
                    }
                }
                finally
                {
                    //完成后关闭资源
                    so.Close();
                    // Both streams are closed even if a read or write throws, in which case the
                    // exception reaches the caller and isAccess is never set.
                    st.Close();
                }

                isAccess = true;
            }
            // Reached with isAccess still false only for a zero-length response, where no file is
            // created.
            Myrq.Abort();
            myrp.Close();
            return isAccess;
        }
    }
}
