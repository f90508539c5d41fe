/*
 * Runs the main chat window. After a modal login dialog, it fetches the friend list from one
 * server using form-encoded POST requests. It fills a list view with User objects and starts
 * background threads that poll for messages, re-sort the list by online state and send automatic
 * chat messages. Every request goes through Send, and GetData reads the replies as key=value pairs
 * joined by '&'. The static fields ac, userList and fm are shared by these threads and by SendMsg,
 * so the form must be built and loaded before they run. listView1.Items serves as the lock that
 * keeps sorting from moving items while other loops index into them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Newtonsoft.Json;
using System.Threading;

namespace SOLBEREX
{
    public class MainWnd : Form
    {
        #region 变量
        static public CheckWnd checkWnd = null;
        static public SetWnd setWnd = null;
        /// <summary>
        /// Must be set before MainWnd is constructed, because the constructor reads
        /// backgroundImagePath from it straight away.
        /// </summary>
        static public Config configer = null;
        /// <summary>
        /// Set only at the end of the constructor; SendMsg reaches tabControl1 and listView1
        /// through it, so SendMsg cannot run before then.
        /// </summary>
        static public MainWnd fm = null;
        /// <summary>
        /// Account id from the login dialog, sent as UIN in every request.
        /// </summary>
        static public string ac = "";
        /// <summary>
        /// Kept as typed in the login dialog; it is hashed only when Login builds a request.
        /// </summary>
        static public string pwd = "";
        /// <summary>
        /// The single endpoint that every request is posted to.
        /// </summary>
        static public string url = "http://121.14.102.159:14000";
        static public Random random = new Random();
        /// <summary>
        /// Every User known to the client. The list view items' Tag fields hold these same objects,
        /// so a change made through either is seen by both; Form1_Load also hands this list to
        /// configer as userConfigList.
        /// </summary>
        static public List<User> userList = new List<User>();
        static public WebRequest clientFriend = null;
        static public WebRequest clientMsg = null;
        /// <summary>
        /// Static fields; SortFriends declares locals with the same names that hide these.
        /// </summary>
        static private User u1 = new User();
        static private User u2 = new User();
        static public bool exit = false;
        /// <summary>
        /// Counts Chat ticks of about one second since the last chat message arrived. ReceiveMsg
        /// resets it on each message of type 9 or 10, and Chat resets it when it fires or while
        /// auto-chat is off.
        /// </summary>
        private int NoMsgSecond;
        /// <summary>
        /// Makes only the first ReceiveMsg call wait five seconds before polling.
        /// </summary>
        private bool isFirst = true;
        /// <summary>
        /// Counts failed friend-list fetches, so GetAllFriends stops retrying after a fixed number
        /// of attempts.
        /// </summary>
        private int getFriendsTimes;
        #endregion

        public MainWnd()
        {
            // Lets the polling and sorting threads set control text and colours directly, without
            // WinForms raising cross-thread exceptions.
            CheckForIllegalCrossThreadCalls = false;
            Think.LoadData();
            try
            {
                // An empty path means no custom background. Any failure to load the bitmap is
                // shown in a message box, and startup continues with the default image.
                if (configer.backgroundImagePath != "")
                {
                    SetWnd.backgroundImage = new Bitmap(configer.backgroundImagePath);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            // Login runs modally before the form's controls exist. On success, the account and
            // password are copied into the statics that every later request uses.
            LoginWnd lw = new LoginWnd();
            lw.ShowDialog();
            if (lw.isLogin)
            {
                ac = lw.uin;
                pwd = lw.pwd;
            }
            else
            {
                // A cancelled login closes the form, though InitializeComponent below still runs.
                this.Close();
            }
            InitializeComponent();
            // Published only after the controls are built, since SendMsg reaches the tab control
            // and list view through it.
            fm = this;
        }

        #region 网络通信
        /// <summary>
        /// Posts postValues as the request body and returns the whole response text. Any exception
        /// (timeout, network or server error) is swallowed and yields "", which every caller treats
        /// as "no reply". The client argument is replaced by a fresh request on each call.
        /// </summary>
        static public string Send(WebRequest client, string url, string postValues)
        {
            string res = "";
            try
            {

                client = WebRequest.Create(url);
                client.Method = "POST";
                // Checks the whole body, so any request containing "Login" anywhere, including a
                // chat message with that text, gets the 5000 ms timeout instead of 1500 ms.
                if (postValues.Contains("Login"))
                {
                    client.Timeout = 5000;
                }
                else
                {
                    client.Timeout = 1500;
                }
                // The body is written as StreamWriter's default UTF-8 text, with values exactly as
                // the callers concatenated them.
                StreamWriter sw = new StreamWriter(client.GetRequestStream());
                sw.Write(postValues);
                sw.Flush();
                sw.Close();
                StreamReader sr = new StreamReader(client.GetResponse().GetResponseStream());
                res = sr.ReadToEnd();
                sr.Close();
            }
            catch
            {

            }
            return res;
        }

        /// <summary>
        /// 登陆
        /// </summary>
        /// <param name="uin"></param>
        /// <param name="pwd"></param>
        /// <param name="check"></param>
        /// <returns></returns>
        static public string Login(string uin, string pwd, string check)
        {
            // The password goes out as a 32-character lowercase hex MD5 digest in PS, not as typed
            // text.
            pwd = MD5(pwd);
            // SEQ is a random number from 0 to 999998, because Random.Next excludes its upper
            // bound; the check argument is sent as CKE.
            string request = @"VER=1.4&CON=1&CMD=Login&SEQ=" + random.Next(0, 999999) + "&UIN=" + uin + "&PS=" + pwd + "&M5=1&LG=0" +
                             "&LC=812822641C978097&GD=EX4RLS2GFYGR6T1R&CKE=" + check;
            return Send(clientFriend, url, request);
        }
        /// <summary>
        /// 获得现有好友
        /// </summary>
        /// <param name="uin"></param>
        /// <returns></returns>
        static public string GetFriends(string uin)
        {
            // GetAllFriends parses the reply by taking the text after its last '=' as a
            // comma-separated list of account names.
            string request = @"VER=1.1&CMD=List&SEQ="+random.Next(0,999999)+"&UIN=" + uin + "&TN=160&UN=0";
            return Send(clientFriend, url, request);
        }
        /// <summary>
        /// 获得所有在线好友
        /// </summary>
        /// <param name="uin"></param>
        /// <returns></returns>
        static public string GetOnlineFriends(string uin)
        {
            // GetAllFriendsState parses the reply the same way, reading the ids after the last '='
            // as the online set.
            string request = @"VER=1.1&CMD=Query_Stat&SEQ=" + random.Next(0, 999999) + "&UIN=" + uin + "&TN=50&UN=0";
            return Send(clientFriend, url, request);
        }
        /// <summary>
        /// 获得好友信息
        /// </summary>
        /// <param name="uin"></param>
        /// <param name="un"></param>
        /// <returns></returns>
        static public string GetFriendInfo(string uin, string un)
        {
            // Callers read the profile fields FC, NK, SX and AG from the reply with GetData.
            string request = @"VER=1.1&CMD=GetInfo&SEQ=" + random.Next(0, 999999) + "&UIN=" + uin + "&LV=2&UN=" + un;
            return Send(clientFriend, url, request);
        }
        /// <summary>
        /// 获得消息
        /// </summary>
        /// <returns></returns>
        static public string GetMsg(string uin)
        {
            // A single reply can carry several messages; ReceiveMsg reads MT, UN and MG as
            // comma-separated lists aligned by position.
            string request = "VER=1.1&CMD=GetMsgEx&SEQ=" + random.Next(0, 999999) + "&UIN=" + uin;
            return Send(clientMsg, url, request);
        }
        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="uin"></param>
        /// <param name="un"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        static public string SendMsg(string uin, string un, string msg)
        {
            // The message is appended raw to the body, so an '&' or '=' inside msg becomes part of
            // the field syntax that the server splits on.
            string request = "VER=1.1&CMD=CLTMSG&SEQ=" + random.Next(0, 999999) + "&UIN=" + uin + "&UN=" + un + "&MG=" + msg;
            // The per-recipient list is created on the first message and appended to afterwards.
            if (Think.UnSendMsgDic.Keys.Contains(un))
            {
                Think.UnSendMsgDic[un].Add(msg);
            }
            else
            {
                Think.UnSendMsgDic.Add(un, new List<string>());
                Think.UnSendMsgDic[un].Add(msg);
            }
            // Find returns null when un is not in userList, so the recipient must already be a
            // known user before this is called.
            User user = userList.Find(u => u.un == un);
            // Chat reads this flag to choose which text to send in its next round.
            user.isMeLast = true;
            // If a chat tab is open for this user, the message is shown there and the request is
            // sent at once; the list item is not recoloured in that case.
            foreach (TabPage tp in fm.tabControl1.TabPages)
            {
                if (tp.Tag != null && tp.Tag.Equals(user))
                {
                    ((UserControl1)tp.Controls[0]).SendMsg(msg);
                    // Adds the "。。" marker once to the title of an open tab that is not selected;
                    // the tab-switch handler strips it. Nothing is marked when no tab is selected.
                    if (fm.tabControl1.SelectedTab != null && fm.tabControl1.SelectedTab.Text != tp.Text && !tp.Text.Contains("。。"))
                    {
                        tp.Text += "。。";
                    }
                    return Send(clientFriend, url, request);
                }
            }
            // With no open tab, the sent line is appended to msgRecord with "我" as the speaker and
            // a local "G" timestamp, and the list item gets the have-message colour.
            for (int i = 0; i < fm.listView1.Items.Count; i++)
            {
                ListViewItem lvi = fm.listView1.Items[i];
                User u = lvi.Tag as User;
                if (u.un == user.un)
                {
                    lvi.ForeColor = configer.HaveMsgColor;
                    user.isHaveMsg = true;
                    user.msgRecord += "我" + "  " + DateTime.Now.ToString("G") + "\n" + msg + "\n";
                    break;
                }
            }
            // The UI is updated before the post, so msg shows as sent even when Send returns "".
            return Send(clientFriend, url, request);
        }
        /// <summary>
        /// 挂起
        /// </summary>
        /// <param name="uin"></param>
        /// <returns></returns>
        static public string Quiet(string uin)
        {
            // Sends the Logout command with an empty SID and a fixed XP value.
            string request = @"VER=1.4&CON=1&CMD=Logout&SEQ=" + random.Next(0, 999999) + "&UIN=" + uin + "&SID=&XP=C4CA4238A0B92382";
            return Send(clientFriend, url, request);
        }
        /// <summary>
        /// 添加好友
        /// </summary>
        /// <param name="uin"></param>
        /// <param name="un"></param>
        /// <param name="rs"></param>
        /// <param name="cd">0接受 1拒绝 2发起 3孤立 4不修改</param>
        /// <returns></returns>
        static public string AddFriend(string uin,string un,string rs,int cd)
        {
            // cd follows the codes in the parameter note. SEQ here ranges only from 0 to 998.
            // button1_Click checks the reply for "CD=" codes.
            string request = "VER=1.4&CMD=Ack_AddToList&SEQ=" + random.Next(0, 999) + "&UIN=" + uin + "&UN=" + un + "&CD=" + cd + "&RS=" + rs;
            return Send(clientFriend, url, request);
        }
        #endregion

        #region 公用方法
        /// <summary>
        /// MD5加密方法
        /// </summary>
        /// <param name="toCryString"></param>
        /// <returns></returns>
        static public string MD5(string toCryString)
        {
            // Encoding.Default is the system ANSI code page on .NET Framework, so non-ASCII input
            // hashes differently under different locales. BitConverter gives "AB-CD-..."; removing
            // the dashes and lowering the case leaves 32 lowercase hex characters.
            MD5CryptoServiceProvider md5CSP = new MD5CryptoServiceProvider();
            return BitConverter.ToString(md5CSP.ComputeHash(System.Text.Encoding.Default.GetBytes(toCryString))).Replace("-", "").ToLower();
        }
        /// <summary>
        /// 按Key获得数据
        /// </summary>
        /// <param name="res"></param>
        /// <param name="tab"></param>
        /// <returns></returns>
        static public string GetData(string res, string tab)
        {
            // Finds the first "tab=" and returns the text after it up to the next '&' or the end,
            // or "" when the key is absent. For res "A=1&FC=7&NK=x" and tab "FC", the tail is
            // "7&NK=x", '&' is at index 1, and the result is "7". A key also matches where it ends
            // a longer key.
            int startIndex = res.IndexOf(tab + "=");
            if (startIndex == -1)
            {
                return "";
            }
            res = res.Substring(startIndex + tab.Length + 1);
            int endIndex = res.IndexOf("&");
            if (endIndex != -1)
            {
                res = res.Substring(0, endIndex);
            }
            return res;
        }
        #endregion

        #region 系统功能
        /// <summary>
        /// 获得所有好友的个人信息
        /// </summary>
        private void GetAllFriendsInfo()
        {
            // Runs on a background thread and fetches each friend's profile in turn. The lock is
            // taken per item, so the sort thread cannot swap items between reading the Tag and
            // writing the text.
            for (int i = 0; i < listView1.Items.Count; i++)
            {
                lock (listView1.Items)//排序线程会换动列表项
                {
                    User user = listView1.Items[i].Tag as User;
                    string str = GetFriendInfo(ac, user.un);
                    if (str != "")
                    {
                        user.fc = GetData(str, "FC");
                        user.nk = GetData(str, "NK");
                        user.sx = GetData(str, "SX");
                        user.ag = GetData(str, "AG");
                        // The label shows the nickname, 男 when SX is "0" and 女 otherwise
                        // (including empty), then the age or "0", then the state. For nk "A", sx
                        // "0", ag "" and online, it reads "A[男：0：在线]".
                        listView1.Items[i].Text = user.nk + "[" + (user.sx == "0" ? "男：" : "女：") + (user.ag==""?"0：":user.ag+"：") + (user.isOnline ? "在线]" : "离线]");
                    }
                    else
                    {
                        // An empty reply repeats the same index, so this item is asked for again
                        // until a reply arrives.
                        i--;
                        continue;
                    }
                }
            }
        }
        /// <summary>
        /// 获得所有好友的在线状态
        /// </summary>
        private void GetAllFriendsState()
        {
            string str = GetOnlineFriends(ac);
            if (str == "")
            {
                return;
            }
            // Only the text after the last '=' is used. A reply ending "UN=111,222," gives
            // ["111","222",""], and the empty entries are skipped below.
            string[] usersAll = str.Split(new char[] { '=' });
            string usersName = usersAll[usersAll.Length - 1];
            usersAll = usersName.Split(new char[] { ',' });
            // For each online id, every item is scanned: a matching item is marked online, and an
            // item whose id is nowhere in the online set is marked offline. If the set has no ids,
            // nothing changes.
            foreach (string usName in usersAll)
            {
                if (usName != "")
                {
                    for (int i = 0; i < listView1.Items.Count; i++)
                    {
                        User user = listView1.Items[i].Tag as User;
                        if (usName == user.un)
                        {
                            user.isOnline = true;
                            listView1.Items[i].Text = user.nk + "[" + (user.sx == "0" ? "男：" : "女：") + (user.ag == "" ? "0：" : user.ag + "：") + (user.isOnline ? "在线]" : "离线]");
                        }
                        else if (!usersAll.Contains(user.un))
                        {
                            user.isOnline = false;
                            listView1.Items[i].Text = user.nk + "[" + (user.sx == "0" ? "男：" : "女：") + (user.ag == "" ? "0：" : user.ag + "：") + (user.isOnline ? "在线]" : "离线]");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 得到好友列表
        /// </summary>
        private void GetAllFriends()
        {
            // Builds one placeholder User per id, with the nickname set to the id;
            // GetAllFriendsInfo later fills in the profile. A duplicate id in the reply gives two
            // Users and two items.
            string str = GetFriends(ac);

            if (str != "")
            {
                string[] usersAll = str.Split(new char[] { '=' });
                string usersName = usersAll[usersAll.Length - 1];
                usersAll = usersName.Split(new char[] { ',' });
                foreach (string usName in usersAll)
                {
                    if (usName != "")
                    {
                        User user = new User();
                        user.un = usName;
                        user.fc = "";
                        user.nk = usName;
                        user.sx = "";
                        user.ag = "";
                        userList.Add(user);
                        ListViewItem lvi = new ListViewItem();
                        lvi.Tag = user;
                        lvi.Text = usName;
                        listView1.Items.Add(lvi);
                    }
                }
            }
            else if (getFriendsTimes++ < 5)//网络不通时不无限重试
            {
                GetAllFriends();
            }
            else
            {
                MessageBox.Show("获取好友列表失败");
            }
        }
        /// <summary>
        /// 处理系统消息
        /// </summary>
        /// <param name="mt">消息类型</param>
        /// <param name="un">发来的人</param>
        /// <param name="msg">消息内容</param>
        private void ProccessSysMsg(string mt, string un, string msg, out bool isProccess)
        {
            // Sets isProccess for types 3, 2, 4 and 99 only. For any other type it stays false,
            // and ReceiveMsg queues the entry as a message from sysUser.
            isProccess = false;
            // Type 3 adds the user with a fresh profile, marked online. checkBox2 suppresses the
            // notice box.
            if (mt == "3")
            {
                isProccess = true;
                User user = new User();
                user.un = un;
                string userString = GetFriendInfo(ac, user.un);
                user.fc = GetData(userString, "FC");
                user.nk = GetData(userString, "NK");
                user.sx = GetData(userString, "SX");
                user.ag = GetData(userString, "AG");
                user.isOnline = true;
                ListViewItem lvi = new ListViewItem();
                lvi.Tag = user;
                lvi.Text = user.nk + "[" + (user.sx == "0" ? "男：" : "女：") + (user.ag == "" ? "0：" : user.ag + "：") + (user.isOnline ? "在线]" : "离线]");
                listView1.Items.Add(lvi);
                userList.Add(user);
                if (checkBox2.Checked)
                {
                    return;
                }
                MessageBox.Show(un + "同意了您的添加好友请求\n附加消息:" + msg);
            }
            else if (mt == "2")
            {
                isProccess = true;
                if (checkBox1.Checked)
                {
                    AddFriend(ac, un, "", (int)CD.accept);
                    User user = new User();
                    user.un = un;
                    string userString = GetFriendInfo(ac, user.un);
                    user.fc = GetData(userString, "FC");
                    user.nk = GetData(userString, "NK");
                    user.sx = GetData(userString, "SX");
                    user.ag = GetData(userString, "AG");
                    user.isOnline = true;
                    ListViewItem lvi = new ListViewItem();
                    lvi.Tag = user;
                    lvi.Text = user.nk + "[" + (user.sx == "0" ? "男：" : "女：") + (user.ag == "" ? "0：" : user.ag + "：") + (user.isOnline ? "在线]" : "离线]");
                    listView1.Items.Add(lvi);
                    userList.Add(user);
                    AddFriend(ac, un, "", (int)CD.send);
                }
                else
                {
                    // This box opens on the polling thread, so no new messages are fetched until
                    // it is answered.
                    if (MessageBox.Show(un + " 想要添加你为好友,是否接受并添加对方为好友？ \n附加消息:" + msg, "询问", MessageBoxButtons.YesNo,MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                    {
                        AddFriend(ac, un, "", (int)CD.accept);
                        User user = new User();
                        user.un = un;
                        string userString = GetFriendInfo(ac, user.un);
                        user.fc = GetData(userString, "FC");
                        user.nk = GetData(userString, "NK");
                        user.sx = GetData(userString, "SX");
                        user.ag = GetData(userString, "AG");
                        user.isOnline = true;
                        ListViewItem lvi = new ListViewItem();
                        lvi.Tag = user;
                        lvi.Text = user.nk + "[" + (user.sx == "0" ? "男：" : "女：") + (user.ag == "" ? "0：" : user.ag + "：") + (user.isOnline ? "在线]" : "离线]");
                        listView1.Items.Add(lvi);
                        userList.Add(user);
                        AddFriend(ac, un, "", (int)CD.send);
                    }
                    else
                    {
                        AddFriend(ac, un,"",1);
                    }
                }
            }
            else if (mt == "4")
            {
                isProccess = true;
                if (checkBox2.Checked)
                {
                    return;
                }
                MessageBox.Show(un + "拒绝了您的添加好友请求\n附加消息:" + msg);
            }
            else if (mt == "99")
            {
                isProccess = true;
                lock (listView1.Items)
                {
                    for (int i = 0; i < listView1.Items.Count; i++)
                    {
                        User user = listView1.Items[i].Tag as User;
                        if (user.un == un)
                        {
                            ListViewItem lvi = listView1.Items[i];
                            if (msg == "10" || msg == "30")
                            {
                                user.isOnline = true;
                            }
                            else
                            {
                                user.isOnline = false;
                            }
                            lvi.Text = user.nk + "[" + (user.sx == "0" ? "男：" : "女：") + (user.ag == "" ? "0：" : user.ag + "：") + (user.isOnline ? "在线]" : "离线]");
                            break;
                        }
                    }
                }
            }

        }
        /// <summary>
        /// 接受消息
        /// </summary>
        private void ReceiveMsg()
        {
            // The catch-all drops the rest of a batch on any error, such as UN or MG having fewer
            // entries than MT, but keeps the polling loop alive.
            try
            {
                if(isFirst)
                {
                    Thread.Sleep(5000);
                    isFirst = false;
                }
                List<Msg> msgList = new List<Msg>();
                string res = GetMsg(ac);
                if (res == "")
                {
                    return;
                }
                string mt = GetData(res, "MT");//消息类型
                string unData = GetData(res, "UN");//消息来源
                string msgData = GetData(res, "MG");//消息内容
                string[] mtData = mt.Split(new char[] { ',' });
                string[] unDatas = unData.Split(new char[] { ',' });
                string[] msgDatas = msgData.Split(new char[] { ',' });
                for (int i = 0; i < mtData.Length; i++)
                {
                    if (mtData[i] == "")
                    {
                        continue;
                    }
                    Msg msgOne = new Msg();
                    // Types 9 and 10 are chat messages. Other types go to ProccessSysMsg, and any
                    // type it does not handle is kept with the whole raw reply as its text.
                    if (mtData[i] != "9" && mtData[i] != "10")//为系统消息
                    {
                        msgOne.fromUser = User.sysUser;
                        msgOne.mg = res;
                        bool isOver;
                        ProccessSysMsg(mtData[i], unDatas[i], msgDatas[i], out isOver);
                        if (isOver)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        // An incoming chat message resets the idle count, which postpones Chat's
                        // next round.
                        NoMsgSecond = 0;
                        // A sender not in userList gets a profile fetched and is added to both the
                        // list view and userList.
                        msgOne.fromUser = userList.Find(u => u.un == unDatas[i]);
                        if (msgOne.fromUser == null)
                        {
                            User user = new User();
                            user.un = unDatas[i];
                            string userString = GetFriendInfo(ac, user.un);
                            user.fc = GetData(userString, "FC");
                            user.nk = GetData(userString, "NK");
                            user.sx = GetData(userString, "SX");
                            user.ag = GetData(userString, "AG");
                            user.isOnline = true;
                            ListViewItem lvi = new ListViewItem();
                            lvi.Tag = user;
                            lvi.Text = user.nk + "[" + (user.sx == "0" ? "男：" : "女：") + (user.ag == "" ? "0：" : user.ag + "：") + (user.isOnline ? "在线]" : "离线]");
                            listView1.Items.Add(lvi);
                            msgOne.fromUser = user;
                            userList.Add(user);
                        }
                        msgOne.mg = msgDatas[i];
                    }
                    msgList.Add(msgOne);
                }
                // Second pass: colours the sender's item unless their tab is selected, then
                // appends a line with nickname and time to msgRecord.
                foreach (Msg msgOne in msgList)
                {
                    User user = msgOne.fromUser;
                    lock (listView1.Items)
                    {
                        for (int i = 0; i < listView1.Items.Count; i++)
                        {
                            ListViewItem lvi = listView1.Items[i];
                            User u = lvi.Tag as User;
                            if (u.un == user.un)
                            {
                                if (tabControl1.SelectedTab == null || (tabControl1.SelectedTab.Tag as User).un != u.un)
                                {
                                    lvi.ForeColor = configer.HaveMsgColor;
                                    u.isHaveMsg = true;
                                }
                                u.msgRecord += u.nk + "  " + DateTime.Now.ToString("G") + "\n" + msgOne.mg + "\n";
                                break;
                            }
                        }
                    }
                    // If a tab for the sender is open, the message goes there and user is cleared
                    // so that no second tab is created.
                    foreach (TabPage tp in tabControl1.TabPages)
                    {
                        if (tp.Tag != null && tp.Tag.Equals(user))
                        {
                            ((UserControl1)tp.Controls[0]).GetMsg(msgOne.mg);
                            if (tabControl1.SelectedTab != null && tabControl1.SelectedTab.Text != tp.Text && !tp.Text.Contains("。。"))
                            {
                                tp.Text += "。。";
                            }
                            user = null;//已在聊天页显示
                            break;
                        }
                    }
                    if (user != null)
                    {
                        // Invoke runs CreateTabPage on the UI thread and blocks the polling thread
                        // until the tab exists.
                        Invoke(new CreateTabPageDel(CreateTabPage), user, msgOne.mg, false);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 重新排序好友列表
        /// </summary>
        private void SortFriends()
        {
            // Moves online users ahead of offline ones by swapping the Tag, text and colour of
            // item pairs, not the items themselves. For [A off, B on, C on], pair (0,1) gives [B,
            // A, C] and pair (1,2) gives [B, C, A].
            lock (listView1.Items)
            {
                for (int i = 0; i < listView1.Items.Count - 1; i++)
                {
                    for (int j = i + 1; j < listView1.Items.Count; j++)
                    {
                        User u1 = listView1.Items[i].Tag as User;
                        User u2 = listView1.Items[j].Tag as User;
                        if (u2.isOnline && !u1.isOnline)
                        {
                            listView1.Items[i].Tag = u2;
                            listView1.Items[j].Tag = u1;
                            listView1.Items[i].Text = u2.nk + "[" + (u2.sx == "0" ? "男：" : "女：") + (u2.ag == "" ? "0：" : u2.ag + "：") + (u2.isOnline ? "在线]" : "离线]");
                            listView1.Items[j].Text = u1.nk + "[" + (u1.sx == "0" ? "男：" : "女：") + (u1.ag == "" ? "0：" : u1.ag + "：") + (u1.isOnline ? "在线]" : "离线]");
                            // Colour belongs to the item rather than the User, so it is recomputed
                            // from isHaveMsg after each swap.
                            listView1.Items[i].ForeColor = u2.isHaveMsg ? configer.HaveMsgColor : configer.NoMsgColor;
                            listView1.Items[j].ForeColor = u1.isHaveMsg ? configer.HaveMsgColor : configer.NoMsgColor;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Matches CreateTabPage so ReceiveMsg can marshal tab creation onto the UI thread.
        /// </summary>
        public delegate void CreateTabPageDel(User user, string msg, bool isSend);
        /// <summary>
        /// 创建聊天页
        /// </summary>
        /// <param name="user"></param>
        /// <param name="msg"></param>
        /// <param name="isSend">是否发送消息</param>
        public void CreateTabPage(User user, string msg, bool isSend)
        {
            // Other code finds a user's tab by comparing Tag with Equals. Unlike double-click, the
            // new tab is not selected. isSend decides whether msg is shown as sent or received.
            TabPage newTabPage = new TabPage(user.nk);
            newTabPage.Tag = user;
            UserControl1 uc = new UserControl1();
            uc.user = user;
            uc.Dock = DockStyle.Fill;
            newTabPage.Controls.Add(uc);
            tabControl1.TabPages.Add(newTabPage);
            if (isSend)
            {
                uc.SendMsg(msg);
            }
            else
            {
                uc.GetMsg(msg);
            }
            tabControl1.Visible = true;
        }
        #endregion

        /// <summary>
        /// 窗体加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form1_Load(object sender, EventArgs e)
        {
            if (SetWnd.backgroundImage != null)
            {
                this.BackgroundImage = SetWnd.backgroundImage;
                listView1.BackgroundImage = SetWnd.backgroundImage;
            }
            // Applies the configured colours to the controls before the list is filled.
            SetColor(Controls);
            listView1.ForeColor = configer.NoMsgColor;
            // sysUser stands in as the sender of messages that ProccessSysMsg does not handle.
            User.sysUser.ag = "100";
            User.sysUser.fc = "123";
            User.sysUser.isOnline = false;
            User.sysUser.nk = "其他消息";
            User.sysUser.sx = "0";
            User.sysUser.un = "10000";
            listView1.View = View.List;
            // Runs synchronously on the UI thread, so userList is filled before the config merge
            // below.
            GetAllFriends();
            if (configer.userConfigList != null)
            {
                // Copies the saved font colour and size onto matching friends, then replaces the
                // saved list with the live userList. Entries not in the current friend list are
                // dropped at the next save.
                userList.ForEach(u =>
                {
                    User uc = configer.userConfigList.Find(uc2 => uc2.un == u.un);
                    if (uc != null)
                    {
                        u.fontColor = uc.fontColor;
                        u.fontSize = uc.fontSize;
                    }
                });
                configer.userConfigList = userList;
            }
            else
            {
                configer.userConfigList = userList;
            }
            configer.IsAllAutoChat = configer.IsAllAutoChat;
            // The first state fetch and sort happen before the background threads start.
            GetAllFriendsState();
            SortFriends();
            // The profile fetch gets its own thread because it makes one request per friend.
            new Thread(new ThreadStart(() =>
            {
                GetAllFriendsInfo();
            }))
            {
                IsBackground = true
            }.Start();
            // Polls again 500 ms after each call returns; all of these threads are background
            // threads, so they end with the process.
            new Thread(new ThreadStart(() =>
            {
                while (true)
                {
                    ReceiveMsg();
                    Thread.Sleep(500);
                }
            }))
            {
                IsBackground = true
            }.Start();
            // Re-sorts every three seconds so that online-state changes move items up the list.
            new Thread(new ThreadStart(() =>
            {
                while (true)
                {
                    SortFriends();
                    Thread.Sleep(3000);
                }
            }))
            {
                IsBackground = true
            }.Start();
            timer1.Start();
            // Chat's counter works in seconds because this loop ticks about once per second.
            new Thread(new ThreadStart(() =>
            {
                while (true)
                {
                    Chat();
                    Thread.Sleep(1000);
                }
            }))
            {
                IsBackground = true
            }.Start();
        }
        /// <summary>
        /// 用户列表双击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listView1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Clears the have-message state, then switches to the user's existing tab or creates
            // and selects a new one.
            if (listView1.SelectedItems != null)
            {
                if (listView1.SelectedItems.Count > 0)
                {
                    ListViewItem lvi = listView1.SelectedItems[0];
                    User user = lvi.Tag as User;
                    lvi.ForeColor = configer.NoMsgColor;
                    user.isHaveMsg = false;
                    foreach (TabPage tp in tabControl1.TabPages)
                    {
                        if (tp.Tag != null && tp.Tag.Equals(user))
                        {
                            tabControl1.SelectedTab = tp;
                            return;
                        }
                    }
                    TabPage newTabPage = new TabPage(user.nk);
                    newTabPage.Tag = user;
                    UserControl1 uc = new UserControl1();
                    uc.user = user;
                    uc.Dock = DockStyle.Fill;
                    newTabPage.Controls.Add(uc);
                    tabControl1.TabPages.Add(newTabPage);
                    tabControl1.SelectedTab = newTabPage;
                    tabControl1.Visible = true;
                }
            }
        }
        /// <summary>
        /// 标签切换事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControl1.SelectedTab != null)
            {
                // Removes the unread marker that SendMsg and ReceiveMsg append to titles.
                tabControl1.SelectedTab.Text = tabControl1.SelectedTab.Text.Replace("。。", "");
                User user = tabControl1.SelectedTab.Tag as User;
                if (user != null)
                {
                    for (int i = 0; i < listView1.Items.Count; i++)
                    {
                        ListViewItem lvi = listView1.Items[i];
                        User u = lvi.Tag as User;
                        if (u.un == user.un)
                        {
                            lvi.ForeColor = configer.NoMsgColor;
                            user.isHaveMsg = false;
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 添加好友按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, EventArgs e)
        {
            // Checks the reply for the CD.accept code (added directly) and the CD.orphan code (no
            // one may add). Any other reply, including "" from a failed request, is reported as
            // sent.
            string res = AddFriend(ac, textBox1.Text, textBox2.Text, (int)CD.send);
            if (res.Contains("CD=" + (int)CD.accept))//被对方添加
            {
                User user = new User();
                user.un = textBox1.Text;
                string userString = GetFriendInfo(ac, user.un);
                user.fc = GetData(userString, "FC");
                user.nk = GetData(userString, "NK");
                user.sx = GetData(userString, "SX");
                user.ag = GetData(userString, "AG");
                user.isOnline = true;
                ListViewItem lvi = new ListViewItem();
                lvi.Tag = user;
                lvi.Text = user.nk + "[" + (user.sx == "0" ? "男：" : "女：") + (user.ag == "" ? "0：" : user.ag + "：") + (user.isOnline ? "在线]" : "离线]");
                listView1.Items.Add(lvi);
                userList.Add(user);
                if (checkBox2.Checked)
                {
                    return;
                }
                MessageBox.Show("好友添加成功，请重新登录");
            }
            else if (res.Contains("CD=" + (int)CD.orphan))
            {
                if (checkBox2.Checked)
                {
                    return;
                }
                MessageBox.Show("不接受任何人添加好友");
            }
            else
            {
                if (checkBox2.Checked)
                {
                    return;
                }
                MessageBox.Show("添加好友请求发送成功");
            }
        }
        /// <summary>
        /// 窗体关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs Think.SaveData as the window closes.
            Think.SaveData();
        }
        /// <summary>
        /// 主动聊天
        /// </summary>
        private void Chat()
        {
            // Each tick adds one. With chatSecend at 30, a round fires on the 31st tick and the
            // count restarts at zero.
            if (checkBox3.Checked)
            {
                NoMsgSecond++;
                if (NoMsgSecond > configer.chatSecend)
                {
                    NoMsgSecond = 0;
                    lock (listView1.Items)
                    {
                        for (int i = 0; i < listView1.Items.Count; i++)
                        {
                            User user = listView1.Items[i].Tag as User;
                            if (user.isOnline && user.isAutoChat)
                            {
                                // SendMsg sets isMeLast to true, and nothing in this class sets it
                                // back, so after a user's first round each later round sends them
                                // the second text.
                                if (!user.isMeLast)
                                {
                                    string str = "好无聊。。\n好想失身。。";
                                    if (Think.QuestionAnswerDic.Count != 0)
                                    {
                                        // Next(0, Count) picks an index from 0 to Count-1 among
                                        // the question keys.
                                        str = Think.QuestionAnswerDic.Keys.ToList()[random.Next(0, Think.QuestionAnswerDic.Count)];
                                    }
                                    SendMsg(ac, user.un, str);
                                }
                                else
                                {
                                    SendMsg(ac, user.un, "干嘛不理我啊T_T");
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Turning auto-chat off clears the count, so turning it back on starts from zero.
                if (NoMsgSecond != 0)
                {
                    NoMsgSecond = 0;
                }
            }
        }

        /// <summary>
        /// 设置按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button2_Click(object sender, EventArgs e)
        {
            // Stored in the static so other code can reach the open settings window.
            SetWnd sw = new SetWnd();
            setWnd = sw;
            sw.ShowDialog();
        }
        #region 窗体控件
        /// <summary>
        /// 颜色设置
        /// </summary>
        /// <param name="controls"></param>
        static public void SetColor(Control.ControlCollection controls)
        {
            // Walks the controls recursively, descending only into GroupBox, TabControl, TabPage
            // and UserControl1. Any exception, such as a list item whose Tag is not a User, ends
            // the walk there.
            try
            {
                foreach (Control c in controls)
                {
                    if (c is Label)
                    {
                        c.ForeColor = configer.LabelFontColor;
                    }
                    else if (c is Button)
                    {
                        c.ForeColor = configer.ButtonFontColor;
                    }
                    else if (c is GroupBox)
                    {
                        c.ForeColor = configer.GroupBoxFontColor;
                        SetColor(c.Controls);
                    }
                    else if (c is TabControl)
                    {
                        SetColor(c.Controls);
                    }
                    else if (c is TabPage)
                    {
                        SetColor(c.Controls);
                    }
                    else if (c is UserControl1)
                    {
                        SetColor(c.Controls);
                    }
                    else if (c is Splitter)
                    {
                        c.BackColor = configer.SpliterColor;
                    }
                    else if (c is CheckBox)
                    {
                        c.ForeColor = configer.LabelFontColor;
                    }
                    else if (c is ListView)
                    {
                        ListView lv = c as ListView;
                        foreach (ListViewItem lvi in lv.Items)
                        {
                            User u = lvi.Tag as User;
                            if (u.isHaveMsg)
                            {
                                lvi.ForeColor = configer.HaveMsgColor;
                            }
                            else
                            {
                                lvi.ForeColor = configer.NoMsgColor;
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }
        #endregion

        #region 窗体设计
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.CheckBox checkBox3;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Button button2;
        public System.Windows.Forms.TabControl tabControl1;
        public System.Windows.Forms.ListView listView1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the friend list docks on the right, checkBox1 and checkBox2 start
        /// checked, and tabControl1 stays hidden until a tab is added.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainWnd));
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.button2 = new System.Windows.Forms.Button();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.listView1 = new System.Windows.Forms.ListView();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.Color.Transparent;
            this.groupBox2.Controls.Add(this.button2);
            this.groupBox2.Controls.Add(this.checkBox3);
            this.groupBox2.Controls.Add(this.checkBox2);
            this.groupBox2.Controls.Add(this.checkBox1);
            this.groupBox2.Controls.Add(this.textBox2);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.textBox1);
            this.groupBox2.Controls.Add(this.button1);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox2.Location = new System.Drawing.Point(3, 17);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(555, 76);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            // 
            // button2
            // 
            this.button2.ForeColor = System.Drawing.Color.Blue;
            this.button2.Location = new System.Drawing.Point(385, 20);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 8;
            this.button2.Text = "设置";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // checkBox3
            // 
            this.checkBox3.AutoSize = true;
            this.checkBox3.ForeColor = System.Drawing.Color.FromArgb(0, 192, 0);
            this.checkBox3.Location = new System.Drawing.Point(283, 54);
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.Size = new System.Drawing.Size(96, 16);
            this.checkBox3.TabIndex = 7;
            this.checkBox3.Text = "开启主动聊天";
            this.checkBox3.UseVisualStyleBackColor = true;
            // 
            // checkBox2
            // 
            this.checkBox2.AutoSize = true;
            this.checkBox2.Checked = true;
            this.checkBox2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox2.ForeColor = System.Drawing.Color.FromArgb(0, 192, 0);
            this.checkBox2.Location = new System.Drawing.Point(151, 54);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(132, 16);
            this.checkBox2.TabIndex = 6;
            this.checkBox2.Text = "不提示好友添加消息";
            this.checkBox2.UseVisualStyleBackColor = true;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Checked = true;
            this.checkBox1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox1.ForeColor = System.Drawing.Color.FromArgb(0, 192, 0);
            this.checkBox1.Location = new System.Drawing.Point(13, 54);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(132, 16);
            this.checkBox1.TabIndex = 5;
            this.checkBox1.Text = "自动接收加好友请求";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(197, 22);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(97, 21);
            this.textBox2.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.FromArgb(0, 192, 0);
            this.label2.Location = new System.Drawing.Point(138, 25);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "附加消息";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.FromArgb(0, 192, 0);
            this.label1.Location = new System.Drawing.Point(6, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(23, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "QQ:";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(35, 22);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(97, 21);
            this.textBox1.TabIndex = 1;
            // 
            // button1
            // 
            this.button1.ForeColor = System.Drawing.Color.Blue;
            this.button1.Location = new System.Drawing.Point(304, 20);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "添加好友";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(3, 17);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.Size = new System.Drawing.Size(549, 415);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.Visible = false;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.BackColor = System.Drawing.Color.Transparent;
            this.groupBox3.Controls.Add(this.tabControl1);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox3.Location = new System.Drawing.Point(3, 93);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(555, 435);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            // 
            // listView1
            // 
            this.listView1.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.listView1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listView1.BackgroundImage")));
            this.listView1.BackgroundImageTiled = true;
            this.listView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.listView1.ForeColor = System.Drawing.Color.FromArgb(0, 192, 0);
            this.listView1.Location = new System.Drawing.Point(3, 17);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(194, 511);
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseDoubleClick);
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.listView1);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Right;
            this.groupBox1.Location = new System.Drawing.Point(561, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(200, 531);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // groupBox4
            // 
            this.groupBox4.BackColor = System.Drawing.Color.Transparent;
            this.groupBox4.Controls.Add(this.groupBox3);
            this.groupBox4.Controls.Add(this.groupBox2);
            this.groupBox4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox4.Location = new System.Drawing.Point(0, 0);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(561, 531);
            this.groupBox4.TabIndex = 3;
            this.groupBox4.TabStop = false;
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.Color.Magenta;
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitter1.Location = new System.Drawing.Point(558, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 531);
            this.splitter1.TabIndex = 4;
            this.splitter1.TabStop = false;
            // 
            // MainWnd
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(761, 531);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox1);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(691, 38);
            this.Name = "MainWnd";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "幻景QQ";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

    }
}
