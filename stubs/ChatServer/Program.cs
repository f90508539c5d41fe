// 替身（stand-in）：代替 MainWnd.url 那台拿不到的聊天服务器，兼做 Think.GetSimimAnswer 要问的
// SimSimi 网页服务（/request.p）。不是真服务器：账号读自旁边的 accounts.txt，状态只在内存里，
// 只做程序用到的命令。用法：mono ChatServer.exe 端口
// 程序要用 http_proxy 指到这里，SimSimi 的请求才会到这里来，所以它收任何主机名的请求。
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace ChatServer
{
    /// <summary>
    /// 一个账号
    /// </summary>
    public class Account
    {
        public string un, pwd, nk, sx, ag;
        public List<string> friends = new List<string>();
        public bool takesRequests;
        public bool isOnline;
        public bool needCheck;
        public string check = "";
        public List<string[]> queue = new List<string[]>();
    }

    public class Program
    {
        static public Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        static public List<string> keys = new List<string>();
        static private Random random = new Random();

        static void Main(string[] args)
        {
            Start(int.Parse(args[0]));
            Console.WriteLine("聊天服务器替身在 http://127.0.0.1:" + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// 读账号，开始在端口上听
        /// </summary>
        static public void Start(int port)
        {
            foreach (string line in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "accounts.txt")))
            {
                string[] s = line.Split(',');
                if (line.StartsWith("#") || s.Length < 2)
                {
                    continue;
                }
                if (s[0] == "key")
                {
                    keys.Add(s[1]);
                    continue;
                }
                Account a = new Account { un = s[0], pwd = s[1], nk = s[2], sx = s[3], ag = s[4], takesRequests = s[6] == "1" };
                a.friends.AddRange(s[5].Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
                accounts[a.un] = a;
            }
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://+:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext ctx = listener.GetContext();
                    ThreadPool.QueueUserWorkItem(o => Serve(ctx));
                }
            }) { IsBackground = true }.Start();
        }

        static void Serve(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath;
            byte[] data;
            if (path.StartsWith("/check/"))
            {
                data = CheckPicture(Path.GetFileNameWithoutExtension(path));
                ctx.Response.ContentType = "image/png";
            }
            else if (path == "/request.p")
            {
                Dictionary<string, string> q = new Dictionary<string, string>();
                foreach (string kv in ctx.Request.Url.Query.TrimStart('?').Split('&'))
                {
                    string[] p = kv.Split(new char[] { '=' }, 2);
                    q[p[0]] = p.Length > 1 ? Uri.UnescapeDataString(p[1]) : "";
                }
                data = Encoding.UTF8.GetBytes(Simsimi(Get(q, "key"), Get(q, "text")));
            }
            else
            {
                string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                string answer;
                lock (accounts)
                {
                    answer = Answer(Parse(body), "http://" + ctx.Request.Url.Authority);
                }
                data = Encoding.UTF8.GetBytes(answer);
            }
            ctx.Response.ContentLength64 = data.Length;
            ctx.Response.OutputStream.Write(data, 0, data.Length);
            ctx.Response.Close();
        }

        /// <summary>
        /// 读 KEY=value&amp;... 的请求；MG、RS、CKE 在最后，值一直到结尾
        /// </summary>
        static public Dictionary<string, string> Parse(string body)
        {
            Dictionary<string, string> q = new Dictionary<string, string>();
            int i = 0;
            while (i < body.Length)
            {
                int eq = body.IndexOf('=', i);
                if (eq < 0)
                {
                    break;
                }
                string key = body.Substring(i, eq - i);
                int end = key == "MG" || key == "RS" || key == "CKE" ? -1 : body.IndexOf('&', eq);
                if (end < 0)
                {
                    end = body.Length;
                }
                q[key] = body.Substring(eq + 1, end - eq - 1);
                i = end + 1;
            }
            return q;
        }

        static string Get(Dictionary<string, string> q, string key)
        {
            return q.ContainsKey(key) ? q[key] : "";
        }

        /// <summary>
        /// 做一条命令，回 KEY=value&amp;... ；RS=0 成功
        /// </summary>
        static string Answer(Dictionary<string, string> q, string host)
        {
            string uin = Get(q, "UIN");
            Account me, other;
            if (!accounts.TryGetValue(uin, out me))
            {
                return "RS=1";
            }
            accounts.TryGetValue(Get(q, "UN"), out other);
            switch (Get(q, "CMD"))
            {
                case "Login":
                    //输错过密码的号要先输对验证码
                    if (me.needCheck)
                    {
                        if (me.check == "" || Get(q, "CKE") != me.check)
                        {
                            me.check = random.Next(1000, 10000).ToString();
                            return "RS=2&CKU=" + host + "/check/" + uin + ".png";
                        }
                        me.check = "";
                    }
                    if (Get(q, "PS") != MD5(me.pwd))
                    {
                        me.needCheck = true;
                        return "RS=1";
                    }
                    me.needCheck = false;
                    SetOnline(me, true);
                    return "RS=0";
                case "Logout":
                    SetOnline(me, false);
                    return "RS=0";
                case "List":
                    return "RS=0&UN=" + string.Join(",", me.friends);
                case "Query_Stat":
                    return "RS=0&UN=" + string.Join(",", me.friends.Where(f => accounts[f].isOnline));
                case "GetInfo":
                    if (other == null)
                    {
                        return "RS=1";
                    }
                    return "RS=0&FC=0&NK=" + other.nk + "&SX=" + other.sx + "&AG=" + other.ag;
                case "CLTMSG":
                    Queue(other, "9", uin, Get(q, "MG"));
                    return "RS=0";
                case "GetMsgEx":
                    List<string[]> msgs = me.queue;
                    me.queue = new List<string[]>();
                    return "RS=0&MT=" + string.Join(",", msgs.Select(m => m[0])) + "&UN=" + string.Join(",", msgs.Select(m => m[1])) + "&MG=" + string.Join(",", msgs.Select(m => m[2]));
                case "Ack_AddToList":
                    if (other == null)
                    {
                        return "RS=1";
                    }
                    string cd = Get(q, "CD");
                    if (cd == "2")
                    {
                        if (!other.takesRequests)
                        {
                            return "CD=3";
                        }
                        Queue(other, "2", uin, Get(q, "RS"));
                    }
                    else if (cd == "0")
                    {
                        if (!me.friends.Contains(other.un))
                        {
                            me.friends.Add(other.un);
                            other.friends.Add(uin);
                        }
                        Queue(other, "3", uin, "");
                    }
                    else if (cd == "1")
                    {
                        Queue(other, "4", uin, "");
                    }
                    return "CD=" + cd;
            }
            return "RS=1";
        }

        static void Queue(Account to, string mt, string from, string mg)
        {
            if (to != null)
            {
                to.queue.Add(new string[] { mt, from, mg });
            }
        }

        /// <summary>
        /// 上线下线，告诉在线的好友（MT 99，MG 10 在线，20 离线）
        /// </summary>
        static void SetOnline(Account me, bool isOnline)
        {
            me.isOnline = isOnline;
            foreach (string f in me.friends)
            {
                if (accounts[f].isOnline)
                {
                    Queue(accounts[f], "99", me.un, isOnline ? "10" : "20");
                }
            }
        }

        static string MD5(string s)
        {
            byte[] hash = System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(s));
            return BitConverter.ToString(hash).Replace("-", "").ToLower();
        }

        /// <summary>
        /// 画出验证码图片
        /// </summary>
        static byte[] CheckPicture(string uin)
        {
            string code;
            lock (accounts)
            {
                code = accounts.ContainsKey(uin) ? accounts[uin].check : "";
            }
            using (Bitmap bmp = new Bitmap(130, 53))
            using (Graphics g = Graphics.FromImage(bmp))
            using (MemoryStream ms = new MemoryStream())
            {
                g.Clear(Color.White);
                g.DrawString(code, new Font(FontFamily.GenericSansSerif, 24), Brushes.Black, 10, 8);
                bmp.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// SimSimi 的替身：认得 key 就用送来的话造一句回答（result 100），不认得就没有回答
        /// </summary>
        static string Simsimi(string key, string text)
        {
            if (keys.Contains(key))
            {
                return JsonConvert.SerializeObject(new { result = 100, response = "你说“" + text + "”，是什么意思呀？", msg = "OK." });
            }
            return JsonConvert.SerializeObject(new { result = 509, msg = "Invalid key" });
        }
    }
}
