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
        static LoginWnd login;

        [Fact]
        public void A1_WrongPasswordIsSaidAndLoginStaysOpen()
        {
            LogIn("10002", "222222");
            LogIn("10003", "333333");
            login = Start();
            Ctl<TextBox>(login, "textBox1").Text = "10001";
            Ctl<TextBox>(login, "textBox2").Text = "bad";
            Click(login, "button1");
            Assert.Equal("密码错误", Answer());
            Assert.True(login.Visible);
            Assert.False(login.isLogin);
        }

        [Fact]
        public void A2_CheckCodeThenRightPasswordLogsIn()
        {
            Ctl<TextBox>(login, "textBox2").Text = "123456";
            Click(login, "button1");
            CheckWnd check = Wait(() => Open<CheckWnd>());
            Assert.NotNull(Ctl<PictureBox>(check, "pictureBox1").Image);
            Ctl<TextBox>(check, "textBox1").Text = ChatServer.Program.accounts["10001"].check;
            Click(check, "button1");
            Wait(() => MainWnd.fm != null && MainWnd.fm.Visible);
            Assert.Equal("10001", MainWnd.ac);
        }

        [Fact]
        public void B1_FriendListShowsInfoOnlineFirst()
        {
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
            Post("CMD=Logout&UIN=10004");
            Wait(() => ListText().Contains("王五[男：30：离线]"));
        }

        [Fact]
        public void C1_SettingsAreApplied()
        {
            string picture = Path.Combine(dir, "bg.png");
            new Bitmap(4, 4).Save(picture, ImageFormat.Png);
            Click(MainWnd.fm, "button2");
            SetWnd set = Wait(() => Open<SetWnd>());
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
            Assert.True(MainWnd.userList.All(u => u.isAutoChat));
        }

        [Fact]
        public void D1_MessageOpensTabAndBotAnswers()
        {
            Say("10003", "10001", "Teach:天气:今天晴天");
            Assert.Contains("Teach:天气:今天晴天", Tab("10003").Controls[0].Text);
            Receive("10003", m => m[2].StartsWith("谢谢你教我"));
            Say("10003", "10001", "今天天气");
            Receive("10003", m => m[2] == "今天晴天");
        }

        [Fact]
        public void D2_UnknownQuestionIsRelayedAndSimsimiAnswers()
        {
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
                MainWnd.fm.listView1.Items.Cast<ListViewItem>().First(i => ((User)i.Tag).un == "10004").Selected = true;
                typeof(MainWnd).GetMethod("listView1_MouseDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(MainWnd.fm, new object[] { null, null });
            });
            UserControl1 tab = Tab("10004");
            Ui(() => Ctl<TextBox>(tab, "textBox1").Text = "在吗");
            Click(tab, "button1");
            Receive("10004", m => m[2] == "在吗");
            Assert.Contains("在吗", Ctl<RTextBox>(tab, "rTextBox1").Text);
        }
    }
}
