using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static SOLBEREX.Tests.App;

namespace SOLBEREX.Tests
{
    /// <summary>
    /// 每个用例是用户做的一件事，账号 10001 是机器人，10002-10006 由测试扮演
    /// </summary>
    [TestCaseOrderer("SOLBEREX.Tests.ByName", "SOLBEREX.Tests")]
    public class JobTests
    {
        /// <summary>
        /// Shared across tests: A1 sets it, A2 reuses it without reopening, and Z1 and Z2 replace
        /// it with the window each restart opens.
        /// </summary>
        static LoginWnd login;

        [Fact]
        public void A1_WrongPasswordIsSaidAndLoginStaysOpen()
        {
            // Two friends are online before the program starts, so the list seen in B1 already
            // shows them online.
            LogIn("10002", "222222");
            LogIn("10003", "333333");
            login = Start();
            Ctl<TextBox>(login, "textBox1").Text = "10001";
            Ctl<TextBox>(login, "textBox2").Text = "bad";
            // Click only queues the press and returns, so Answer has to wait for the message box
            // to appear.
            Click(login, "button1");
            Assert.Equal("密码错误", Answer());
            Assert.True(login.Visible);
            Assert.False(login.isLogin);
        }

        [Fact]
        public void A2_CheckCodeThenRightPasswordLogsIn()
        {
            // Only the password changes; the account typed in A1 is still in textBox1.
            Ctl<TextBox>(login, "textBox2").Text = "123456";
            Click(login, "button1");
            CheckWnd check = Wait(() => Open<CheckWnd>());
            Assert.NotNull(Ctl<PictureBox>(check, "pictureBox1").Image);
            Ctl<TextBox>(check, "textBox1").Text = ChatServer.Program.accounts["10001"].check;
            Click(check, "button1");
            // Login counts as done only once the static main window exists and is visible.
            Wait(() => MainWnd.fm != null && MainWnd.fm.Visible);
            Assert.Equal("10001", MainWnd.ac);
        }

        [Fact]
        public void B1_FriendListShowsInfoOnlineFirst()
        {
            // Waits for the offline entry, then checks it is third in the pipe-joined list, which
            // shows online friends are placed before offline ones.
            string list = Wait(() => ListText().Contains("王五[男：30：离线]") ? ListText() : null);
            Assert.Equal("王五[男：30：离线]", list.Split('|')[2]);
            Assert.Contains("李四[女：22：在线]", list);
            Assert.Contains("张三[男：25：在线]", list);
        }

        [Fact]
        public void B2_StatusMessagesChangeState()
        {
            LogIn("10004", "444444");
            Wait(() => ListText().Contains("王五[男：30：在线]"));
            // 10004 writes while it has no open tab, which should mark its row; its tab is then
            // opened.
            Say("10004", "10001", "在吗");
            Tab("10004");
            // After 10002 logs out, the remaining online friends must come first and 10002 moves
            // to the end.
            Post("CMD=Logout&UIN=10002");
            Wait(() => ListText().StartsWith("李四[女：22：在线]|王五"));
            Color[] colors = null;
            Ui(() => colors = MainWnd.fm.listView1.Items.Cast<ListViewItem>().Select(i => i.ForeColor).ToArray());
            // Colors in list order: only the middle row, 10004, which sent the message, uses
            // HaveMsgColor.
            Assert.Equal(new[] { MainWnd.configer.NoMsgColor, MainWnd.configer.HaveMsgColor, MainWnd.configer.NoMsgColor }, colors);
            // Puts things back for later tests, with 10002 online again and 10004 offline.
            LogIn("10002", "222222");
            Post("CMD=Logout&UIN=10004");
            Wait(() => ListText().Contains("王五[男：30：离线]"));
        }

        [Fact]
        public void C1_SettingsAreApplied()
        {
            // A 4×4 PNG is written into the program's working directory so that Z1 can load it
            // again after a restart.
            string picture = Path.Combine(dir, "bg.png");
            new Bitmap(4, 4).Save(picture, ImageFormat.Png);
            Click(MainWnd.fm, "button2");
            SetWnd set = Wait(() => Open<SetWnd>());
            // All settings controls are set in one call on the UI thread; button8 then applies
            // them and hides the window.
            Ui(() =>
            {
                Ctl<Button>(set, "button3").BackColor = Color.Orange;
                Ctl<TextBox>(set, "textBox1").Text = picture;
                Ctl<NumericUpDown>(set, "numericUpDown1").Value = 3;
                Ctl<CheckBox>(set, "checkBox1").Checked = true;
                Ctl<TextBox>(set, "textBox2").Text = "trial-key";
                Ctl<CheckBox>(set, "checkBox2").Checked = true;
            });
            Click(set, "button8");
            Wait(() => !set.Visible);
            Assert.Equal(Color.Orange, Ctl<Label>(MainWnd.fm, "label1").ForeColor);
            Assert.Same(SetWnd.backgroundImage, MainWnd.fm.listView1.BackgroundImage);
            Assert.Equal(picture, MainWnd.configer.backgroundImagePath);
            Assert.Equal(3, MainWnd.configer.chatSecend);
            // checkBox2 turns on auto-chat for every friend; Z1 checks that this is still so after
            // the restart.
            Assert.True(MainWnd.userList.All(u => u.isAutoChat));
        }

        [Fact]
        public void D1_MessageOpensTabAndBotAnswers()
        {
            // A "Teach:question:answer" message opens the sender's tab, gets a thank-you reply and
            // stores the pair in QuestionAnswerDic.
            Say("10003", "10001", "Teach:天气:今天晴天");
            Assert.Contains("Teach:天气:今天晴天", Tab("10003").Controls[0].Text);
            Receive("10003", m => m[2].StartsWith("谢谢你教我"));
            Assert.Equal("今天晴天", Think.QuestionAnswerDic["天气"]);
        }

        [Fact]
        public void D2_UnknownQuestionIsRelayedAndSimsimiAnswers()
        {
            // The asker gets an echo reply, the question is passed on to 10002 (online), and
            // 10002's answer is forwarded back to 10003.
            Say("10003", "10001", "火星上有水吗");
            Receive("10003", m => m[2] == "你说“火星上有水吗”，是什么意思呀？");
            Receive("10002", m => m[2] == "火星上有水吗");
            Say("10002", "10001", "有冰");
            Receive("10003", m => m[2] == "有冰");
            Assert.Contains(UserControl1.HelpList, h => h.helpMsg == "火星上有水吗" && !h.isNeedSend);
        }

        [Fact]
        public void E1_ChatByHand()
        {
            Ui(() =>
            {
                // Selects the row whose Tag user is 10004, then calls the private double-click
                // handler by reflection with null arguments to open its chat tab.
                MainWnd.fm.listView1.Items.Cast<ListViewItem>().First(i => ((User)i.Tag).un == "10004").Selected = true;
                typeof(MainWnd).GetMethod("listView1_MouseDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(MainWnd.fm, new object[] { null, null });
            });
            UserControl1 tab = Tab("10004");
            Ui(() => Ctl<TextBox>(tab, "textBox1").Text = "在吗");
            Click(tab, "button1");
            // The typed text must reach the friend through the server and also appear in the tab's
            // history box.
            Receive("10004", m => m[2] == "在吗");
            Assert.Contains("在吗", Ctl<RTextBox>(tab, "rTextBox1").Text);
        }
        [Fact]
        public void F1_AddFriendButtonReportsAnswer()
        {
            Ui(() => Ctl<CheckBox>(MainWnd.fm, "checkBox2").Checked = false);
            Ui(() => Ctl<TextBox>(MainWnd.fm, "textBox1").Text = "10005");
            Click(MainWnd.fm, "button1");
            Assert.Equal("不接受任何人添加好友", Answer());
            Ui(() =>
            {
                Ctl<TextBox>(MainWnd.fm, "textBox1").Text = "10006";
                Ctl<TextBox>(MainWnd.fm, "textBox2").Text = "交个朋友";
            });
            Click(MainWnd.fm, "button1");
            Assert.Equal("添加好友请求发送成功", Answer());
            // The request reaches 10006 as message type "2" from 10001, carrying the text from
            // textBox2.
            Receive("10006", m => m[0] == "2" && m[1] == "10001" && m[2] == "交个朋友");
        }

        [Fact]
        public void F2_RequestsAreAcceptedAtOnceOrAsked()
        {
            // CD=2 is a friend request to 10001. With checkBox1 still checked, it is accepted
            // without a box: 10006 gets type "3" and shows up online.
            LogIn("10006", "666666");
            Post("CMD=Ack_AddToList&UIN=10006&UN=10001&CD=2&RS=加我");
            Receive("10006", m => m[0] == "3" && m[1] == "10001");
            Wait(() => ListText().Contains("孙七[男：40：在线]"));
            // With checkBox1 cleared, the program asks first; Answer("Yes") accepts, and 10005
            // then gets type "3".
            Ui(() => Ctl<CheckBox>(MainWnd.fm, "checkBox1").Checked = false);
            LogIn("10005", "555555");
            Post("CMD=Ack_AddToList&UIN=10005&UN=10001&CD=2&RS=我是赵六");
            Assert.Contains("10005 想要添加你为好友", Answer("Yes"));
            Receive("10005", m => m[0] == "3" && m[1] == "10001");
            Wait(() => ListText().Contains("赵六[女：28：在线]"));
        }

        [Fact]
        public void F3_AcceptanceAndRefusalAreTold()
        {
            // CD=0 and CD=1 are the friends' answers to requests 10001 sent; each one is shown in
            // a message box.
            Post("CMD=Ack_AddToList&UIN=10006&UN=10001&CD=0&RS=");
            Assert.StartsWith("10006同意了您的添加好友请求", Answer());
            Post("CMD=Ack_AddToList&UIN=10005&UN=10001&CD=1&RS=");
            Assert.StartsWith("10005拒绝了您的添加好友请求", Answer());
        }

        [Fact]
        public void G1_ActiveChatWritesToOnlineAutoChatFriends()
        {
            // Ticking checkBox3 makes the bot open a chat, so 10002 (online, auto-chat on) gets
            // type "9". It is unticked again so later tests are not disturbed.
            Ui(() => Ctl<CheckBox>(MainWnd.fm, "checkBox3").Checked = true);
            Receive("10002", m => m[0] == "9" && m[1] == "10001");
            Ui(() => Ctl<CheckBox>(MainWnd.fm, "checkBox3").Checked = false);
        }

        [Fact]
        public void H1_PublicCalls()
        {
            Assert.Equal("e10adc3949ba59abbe56e057f20f883e", MainWnd.MD5("123456"));
            // GetData returns the value of the key up to the next '&', or "" when the key is
            // missing or the input is empty.
            Assert.Equal("10002,10003", MainWnd.GetData("RS=0&UN=10002,10003&MG=a,b", "UN"));
            Assert.Equal("", MainWnd.GetData("RS=1", "NK"));
            Assert.Equal("", MainWnd.GetData("", "NK"));
            // Quiet returns the server's RS=0, and the friend is then shown offline in the list.
            Assert.Equal("RS=0", MainWnd.Quiet("10002"));
            Wait(() => ListText().Contains("张三[男：25：离线]"));
        }

        [Fact]
        public void Z1_RestartBringsBackSettingsAnswersAndFont()
        {
            Tab("10003").user.fontSize = 14F;
            // Restart wipes the in-memory state, so every value asserted after this point must
            // come from saved data.
            login = Restart();
            Ctl<TextBox>(login, "textBox1").Text = "10001";
            Ctl<TextBox>(login, "textBox2").Text = "123456";
            Click(login, "button1");
            Wait(() => MainWnd.fm != null && MainWnd.fm.Visible);
            Assert.Equal(Color.Orange, Ctl<Label>(MainWnd.fm, "label1").ForeColor);
            Assert.NotNull(SetWnd.backgroundImage);
            Assert.Equal(3, MainWnd.configer.chatSecend);
            Assert.Equal(14F, MainWnd.userList.First(u => u.un == "10003").fontSize);
            bool allAutoChat = false;
            Ui(() => allAutoChat = MainWnd.fm.listView1.Items.Cast<ListViewItem>().All(i => ((User)i.Tag).isAutoChat));
            Assert.True(allAutoChat);
            Assert.Equal("今天晴天", Think.QuestionAnswerDic["天气"]);
        }

        [Fact]
        public void Z2_ClosingLoginWindowEndsProgram()
        {
            login = Restart();
            login.Invoke(new System.Action(() => login.Close()));
            // Closing the login window must end the entry point, so the UI thread finishes within
            // 15 s and nothing was thrown on it.
            Assert.True(ui.Join(15000));
            Assert.Null(error);
        }
    }
}
