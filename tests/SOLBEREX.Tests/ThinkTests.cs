/*
 * Tests Think's reply rules without any window, by calling GetThinkMsg with fresh User objects
 * while a default Config is swapped into the static MainWnd.configer. It also checks that SaveData
 * followed by LoadData brings back the answers, records and settings. Test parallelization is
 * turned off for the whole assembly because these tests and JobTests share static state: configer,
 * Think's dictionaries, the working directory and the default web proxy.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SOLBEREX.Tests
{
    /// <summary>
    /// Think 不用窗口的规则；用自己的好友号和一份不开 SimSimi 的设置
    /// </summary>
    public class ThinkTests
    {
        /// <summary>
        /// Only un and nk are set; the save test later finds its record with the same un and an
        /// empty nickname.
        /// </summary>
        static User NewUser(string un, string nk)
        {
            User u = new User();
            u.un = un;
            u.nk = nk;
            return u;
        }

        /// <summary>
        /// The fresh Config is in place only for this call, and the old one comes back even if
        /// GetThinkMsg throws.
        /// </summary>
        static string Ask(string msg, User u)
        {
            Config old = MainWnd.configer;
            MainWnd.configer = new Config();
            try
            {
                return Think.GetThinkMsg(msg, u);
            }
            finally
            {
                MainWnd.configer = old;
            }
        }

        [Fact]
        public void TeachThenFuzzyQuestionAndBadForm()
        {
            User a = NewUser("t-a", "甲");
            Assert.StartsWith("谢谢你教我", Ask("Teach:明天下雨吗:带伞吧", a));
            // A question with an extra word still matches the taught one; an unknown question
            // returns the "Help:" marker.
            Assert.Equal("带伞吧", Ask("明天会下雨吗", a));
            Assert.Equal("Help:", Ask("火车几点开", a));
            Config old = MainWnd.configer;
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            // SimSimi is switched on, but the proxy makes it unreachable, so the answer must still
            // fall back to "Help:"; the proxy and the settings are restored afterwards.
            MainWnd.configer = new Config { isUseSimsimiAPI = true, simsimiAPIKey = "trial-key" };
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1");//SimSimi 连不上
            try
            {
                Assert.Equal("Help:", Think.GetThinkMsg("飞机几点飞", a));
            }
            finally
            {
                MainWnd.configer = old;
                WebRequest.DefaultWebProxy = proxy;
            }
            // A Teach with no answer part is reported as a format error.
            Assert.StartsWith("格式错误", Ask("Teach:只有问题", a));
        }

        [Fact]
        public void OtherFriendsRecordIsQuotedWithNickname()
        {
            User a = NewUser("t-b", "乙");
            User b = NewUser("t-c", "丙");
            Ask("Teach:晚上好:晚上好啊朋友", a);
            Ask("Teach:睡了没:还没有睡", a);
            Assert.Equal("晚上好啊朋友", Ask("晚上好", a));
            Ask("睡了没", a);
            // When b sends the bot's earlier answer to a, the reply quotes, under a's nickname,
            // what a said after getting that answer.
            Assert.Equal("乙 曾经对 我曰过，睡了没", Ask("晚上好啊朋友", b));
        }

        [Fact]
        public void SaveDataThenLoadDataBringsBackEverything()
        {
            string old = Directory.GetCurrentDirectory();
            // A fresh temp directory is made current so the saved files land in a new place and
            // are read back from there.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            Directory.SetCurrentDirectory(dir);
            Config oldConfig = MainWnd.configer;
            Dictionary<string, string> oldQA = Think.QuestionAnswerDic;
            Dictionary<User, List<Record>> oldURD = Think.UserRecordDic;
            try
            {
                Think.QuestionAnswerDic = new Dictionary<string, string> { { "问", "答" } };
                Think.UserRecordDic = new Dictionary<User, List<Record>> { { NewUser("t-d", "丁"), new List<Record> { new Record { msg = "记录" } } } };
                MainWnd.configer = new Config { chatSecend = 7, simsimiAPIKey = "k" };
                Think.SaveData();
                // Everything is set to null before LoadData, which proves the values come back
                // from disk and not from memory.
                Think.QuestionAnswerDic = null;
                Think.UserRecordDic = null;
                MainWnd.configer = null;
                Think.LoadData();
                Assert.Equal("答", Think.QuestionAnswerDic["问"]);
                Assert.Equal("记录", Think.UserRecordDic[NewUser("t-d", "")][0].msg);
                Assert.Equal(7, MainWnd.configer.chatSecend);
                Assert.Equal("k", MainWnd.configer.simsimiAPIKey);
            }
            finally
            {
                Directory.SetCurrentDirectory(old);
                MainWnd.configer = oldConfig;
                Think.QuestionAnswerDic = oldQA;
                Think.UserRecordDic = oldURD;
            }
        }
    }
}
