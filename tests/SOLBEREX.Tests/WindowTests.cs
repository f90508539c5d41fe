using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

namespace SOLBEREX.Tests
{
    /// <summary>
    /// 按方法名的顺序跑：窗口只有一个，后面的测试接着前面的状态
    /// </summary>
    public class ByName : ITestCaseOrderer
    {
        public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : ITestCase
        {
            // Sorting by method name means the letter-and-digit prefixes (A1, A2, … Z2) set the
            // run order.
            return testCases.OrderBy(t => t.TestMethod.Method.Name);
        }
    }

    /// <summary>
    /// 在回环端口上开聊天服务器替身，像 Program.Main 那样开程序；好友由测试用 HTTP 扮演
    /// </summary>
    public class App
    {
        static public string url;
        /// <summary>
        /// A new temp folder that becomes the program's working directory on every Start, so a
        /// restart finds what the previous run saved.
        /// </summary>
        static public string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        static public Thread ui;
        static public Exception error;

        static App()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            ChatServer.Program.Start(port);
            url = "http://127.0.0.1:" + port;
            WebRequest.DefaultWebProxy = new WebProxy(url);
            Directory.CreateDirectory(dir);
        }

        /// <summary>
        /// 像用户那样启动程序，登录窗口出来为止
        /// </summary>
        static public LoginWnd Start()
        {
            Directory.SetCurrentDirectory(dir);
            ui = new Thread(() =>
            {
                try
                {
                    // Calls the program's Main with the server URL as its only argument; any
                    // exception is stored in error for Z2 to check.
                    typeof(MainWnd).Assembly.EntryPoint.Invoke(null, new object[] { new string[] { url } });
                }
                catch (Exception e)
                {
                    error = e;
                }
            });
            // WinForms windows need an STA thread.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            return Wait(() => Open<LoginWnd>());
        }

        /// <summary>
        /// 关掉主窗口，清掉上次运行留在内存里的东西，像重新开程序那样再启动
        /// </summary>
        static public LoginWnd Restart()
        {
            // Closing the main window ends the UI thread. The statics are then reset to what a new
            // process would have before starting again.
            Ui(() => MainWnd.fm.Close());
            Assert.True(ui.Join(15000));
            MainWnd.userList.Clear();
            MainWnd.configer = null;
            MainWnd.fm = null;
            MainWnd.ac = "";
            SetWnd.backgroundImage = null;
            Think.QuestionAnswerDic.Clear();
            Think.UserRecordDic.Clear();
            Think.UnSendMsgDic.Clear();
            UserControl1.HelpList.Clear();
            return Start();
        }

        /// <summary>
        /// Calls f every 100 ms until it returns something that is neither null nor false; an
        /// exception from f counts as not ready yet. Throws TimeoutException after the given
        /// seconds. Example: Wait(() =&gt; Open&lt;CheckWnd&gt;()) returns the window once it is
        /// visible.
        /// </summary>
        static public T Wait<T>(Func<T> f, int seconds = 15)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (true)
            {
                T t = default(T);
                try
                {
                    t = f();
                }
                catch (Exception)
                {
                }
                if (t != null && !t.Equals(false))
                {
                    return t;
                }
                if (DateTime.Now > end)
                {
                    throw new TimeoutException();
                }
                Thread.Sleep(100);
            }
        }

        static public T Open<T>() where T : Form
        {
            // The first open form of that type that is visible, or null.
            return Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
        }

        /// <summary>
        /// 等弹出的消息框，返回它的文字后按下写着 button 的按钮
        /// </summary>
        static public string Answer(string button = "OK")
        {
            // Finds the program's message box by its type name and reads its text from the private
            // msgbox_text field. It then clicks the first button whose text contains the given
            // word, on the box's own thread, and waits until the box is hidden.
            Form box = Wait(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible));
            string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            Button b = box.Controls.OfType<Button>().First(c => c.Text.Contains(button));
            box.BeginInvoke(new Action(() => b.PerformClick()));
            Wait(() => !box.Visible);
            return text;
        }

        static public T Ctl<T>(Control parent, string name) where T : Control
        {
            // Gets a control by its public or private field name, as declared in the window class.
            return (T)parent.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(parent);
        }

        /// <summary>
        /// 在窗口的线程上点一下，不等它（它可能弹出对话框）
        /// </summary>
        static public void Click(Control parent, string name)
        {
            Button b = Ctl<Button>(parent, name);
            parent.BeginInvoke(new Action(() => b.PerformClick()));
        }

        static public void Ui(Action a)
        {
            // Runs the action synchronously on the main window's thread, so MainWnd.fm must
            // already exist.
            MainWnd.fm.Invoke(a);
        }

        /// <summary>
        /// 扮演好友：把请求直接发给替身
        /// </summary>
        static public string Post(string body)
        {
            using (WebClient wc = new WebClient())
            {
                wc.Encoding = System.Text.Encoding.UTF8;
                return wc.UploadString(url, body);
            }
        }

        static public void LogIn(string un, string pwd)
        {
            // Sends the MD5 of the password with an empty CKE and expects RS=0.
            Assert.Equal("RS=0", Post("CMD=Login&UIN=" + un + "&PS=" + MainWnd.MD5(pwd) + "&CKE="));
        }

        static public void Say(string from, string to, string msg)
        {
            Post("CMD=CLTMSG&UIN=" + from + "&UN=" + to + "&MG=" + msg);
        }

        /// <summary>
        /// 好友收到的消息，直到有一条满足 f
        /// </summary>
        static public List<string[]> Receive(string un, Func<string[], bool> f)
        {
            // got keeps messages from every poll, so a message seen in an earlier poll still
            // counts. The reply's MT, UN and MG fields are comma lists matched by index, and empty
            // MT items are skipped. Waits up to 20 s.
            List<string[]> got = new List<string[]>();
            Wait(() =>
            {
                string res = Post("CMD=GetMsgEx&UIN=" + un);
                string[] mt = MainWnd.GetData(res, "MT").Split(','), from = MainWnd.GetData(res, "UN").Split(','), mg = MainWnd.GetData(res, "MG").Split(',');
                for (int i = 0; i < mt.Length; i++)
                {
                    if (mt[i] != "")
                    {
                        got.Add(new string[] { mt[i], from[i], mg[i] });
                    }
                }
                return got.Any(f);
            }, 20);
            return got;
        }

        static public string ListText()
        {
            string s = "";
            // Row texts joined with '|', read on the UI thread.
            Ui(() => s = string.Join("|", MainWnd.fm.listView1.Items.Cast<ListViewItem>().Select(i => i.Text)));
            return s;
        }

        static public UserControl1 Tab(string un)
        {
            // Waits until a tab whose Tag user has this un exists, then returns the UserControl1
            // that is its first child.
            return Wait(() =>
            {
                UserControl1 uc = null;
                Ui(() => uc = MainWnd.fm.tabControl1.TabPages.Cast<TabPage>().Where(tp => ((User)tp.Tag).un == un).Select(tp => (UserControl1)tp.Controls[0]).FirstOrDefault());
                return uc;
            });
        }
    }
}
