/*
 * Generates chat replies and keeps what it learns in three static stores: a question-to-answer map
 * whose values hold several answers joined by ':', each user's history as Record pairs, and a
 * per-username list of pending messages that is only read here. LoadData fills the two maps and
 * MainWnd.configer from binary files in the working directory, and SaveData writes them back.
 * GetThinkMsg first files the incoming text as the reply to the user's last pending message. It
 * then handles a Teach command, or else searches history, the question map and optionally the
 * remote chat API, ranking candidates with the GetSimly character-overlap score.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Net;
using Newtonsoft.Json;

namespace SOLBEREX
{
    public class Think
    {
        //存入QA
        public static Dictionary<string, string> QuestionAnswerDic = new Dictionary<string, string>();
        //用户历史对话
        public static Dictionary<User, List<Record>> UserRecordDic = new Dictionary<User, List<Record>>();
        //还没回复的信息
        public static Dictionary<string, List<string>> UnSendMsgDic = new Dictionary<string, List<string>>();

        /// <summary>
        /// Shared generator used by GetAnswerFromQuestion to pick one of several ':'-separated
        /// answers stored for a question.
        /// </summary>
        private static Random random = new Random();


        /// <summary>
        /// 开启
        /// </summary>
        public static void LoadData()
        {


            //入问答库
            IFormatter formatterQA = new BinaryFormatter();
            // Each file is loaded in its own try block, so a missing, locked or unreadable file
            // leaves that store at its current value and does not stop the other loads.
            try
            {
                using (Stream streamQA = new FileStream("QuestionAnswer.bin", FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    // A file holding some other type throws InvalidCastException here, which the
                    // empty catch swallows.
                    Dictionary<string, string> oldQuestionAnswerDic = (Dictionary<string, string>)formatterQA.Deserialize(streamQA);
                    if (oldQuestionAnswerDic != null)
                    {
                        QuestionAnswerDic = oldQuestionAnswerDic;
                    }
                }
            }
            catch
            {

            }

            //加载用户历史对话
            try
            {
                using (Stream streamURD = new FileStream("UserRecord.bin", FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    // The deserialized keys are User objects, so lookups later match any User with
                    // the same un through User.Equals and GetHashCode.
                    Dictionary<User, List<Record>> oldUserRecordDic = (Dictionary<User, List<Record>>)formatterQA.Deserialize(streamURD);
                    if (oldUserRecordDic != null)
                    {
                        UserRecordDic = oldUserRecordDic;
                    }
                }
            }
            catch
            {

            }

            // Unlike the two dictionaries, a failed config load is not ignored: the catch installs
            // a default Config. A file that deserializes to null leaves MainWnd.configer
            // unchanged.
            try
            {
                using (Stream streamConfig = new FileStream("Config.bin", FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    Config configer = (Config)formatterQA.Deserialize(streamConfig);
                    if (configer != null)
                    {
                        MainWnd.configer = configer;
                    }
                }
            }
            catch
            {
                MainWnd.configer = new Config();
            }
        }

        /// <summary>
        /// 写入答案，关闭
        /// </summary>
        public static void SaveData()
        {
            try
            {
                IFormatter formatterQA = new BinaryFormatter();
                // Each file is written whole to a .tmp file first and only then replaces the old
                // one, so a write that fails keeps the old file.
                using (Stream streamQA = new FileStream("QuestionAnswer.bin.tmp", FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    formatterQA.Serialize(streamQA, QuestionAnswerDic);
                }
                // The old file is deleted first because File.Move throws when the destination
                // exists; File.Delete does nothing when the file is absent, so the first save also
                // works.
                File.Delete("QuestionAnswer.bin");
                File.Move("QuestionAnswer.bin.tmp", "QuestionAnswer.bin");
            }
            catch
            {

            }
            // Separate try blocks mean a failure writing one file does not skip the others.
            try
            {
                IFormatter formatterURD = new BinaryFormatter();
                using (Stream streamURD = new FileStream("UserRecord.bin.tmp", FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    formatterURD.Serialize(streamURD, UserRecordDic);
                }
                File.Delete("UserRecord.bin");
                File.Move("UserRecord.bin.tmp", "UserRecord.bin");
            }
            catch
            {

            }
            try
            {
                IFormatter formatterConfig = new BinaryFormatter();
                using (Stream streamConfig = new FileStream("Config.bin.tmp", FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    formatterConfig.Serialize(streamConfig, MainWnd.configer);
                }
                File.Delete("Config.bin");
                File.Move("Config.bin.tmp", "Config.bin");
            }
            catch
            {

            }
        }


        /// <summary>
        /// 获取答复
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static string GetThinkMsg(string msg, User user)
        {
            //是否需要保存
            bool isNeedSave = true;

            //初始化答案
            string answer = "。。\nFuck you,Fuck me,Fuck he,Fuck she\nI don't know what you say\n";

            //获取我最后发送是信息
            string myLastSend = UnSendMsgDic.Keys.Contains(user.un) ? UnSendMsgDic[user.un].Count>0?UnSendMsgDic[user.un][UnSendMsgDic[user.un].Count - 1]:"" : "";

            // Spaces are stripped from both strings so that they match the space-free keys stored
            // in QuestionAnswerDic. myLastSend is the newest entry in UnSendMsgDic for this user's
            // un, or "" when there is none.
            msg = msg.Replace(" ","");
            myLastSend = myLastSend.Replace(" ","");
            //如果是帮助信息，并且我最后信息没有回复
            if (myLastSend != "")
            {
                // Null when the pending message is not one of the help requests in the list.
                MsgHelp mhelp= UserControl1.HelpList.Find(hm => hm.helpMsg == myLastSend);

                // Whatever the user sends is learned as an answer to the last pending message. For
                // example, a key "你好" holding "嗯" becomes "嗯:好的" after the reply "好的".
                if (QuestionAnswerDic.Keys.Contains(myLastSend))
                {
                    QuestionAnswerDic[myLastSend] = QuestionAnswerDic[myLastSend] + ":" + msg;
                }
                else
                {
                    QuestionAnswerDic.Add(myLastSend, msg);
                }
                // A reply to a help request returns here without being saved to history. Only the
                // first reply yields "ToUn:" plus the asker's un, because isNeedSend is cleared;
                // later replies get "额". A pending message that is not a help request falls
                // through to normal handling.
                if (mhelp != null)
                {
                    if (mhelp.isNeedSend)
                    {
                        answer = "ToUn:" + mhelp.helpFromUn;
                        mhelp.isNeedSend = false;
                    }
                    else
                    {
                        answer = "额";
                    }
                    return answer;
                }


            }
            // "Teach:你好:嗯" splits into strs[1] "你好" and strs[2] "嗯"; text after a third colon is
            // ignored. With fewer than three parts, indexing throws and the catch returns the
            // format hint.
            if (msg.StartsWith("Teach:"))
            {
                try
                {
                    string[] strs = msg.Split(':');
                    if (QuestionAnswerDic.Keys.Contains(strs[1]))
                    {
                        QuestionAnswerDic[strs[1]] = QuestionAnswerDic[strs[1]] + ":" + strs[2];
                    }
                    else
                    {
                        QuestionAnswerDic.Add(strs[1].Replace(" ",""), strs[2].Replace(" ",""));
                    }
                    answer = "谢谢你教我新知识，我以后会更聪明的哦，你懂的- -";
                }
                catch
                {
                    answer = "格式错误!\n格式应该是\nTheach:你好:嗯，你也好";
                }

                //学习的信息不保存
                isNeedSave = false;
            }
            else
            {

                // Colons become commas, so the stored question and history text never contain the
                // ':' used to separate answers.
                msg = msg.Replace(":", ",");
                msg = msg.Replace(" ", "");
                //从对话库里找
                string answerRecord = GetAnswerFromRecord(msg, user.un);
                // GetAnswerFromRecord returns "" when no history line scores above 0.7, and only
                // then is the question map consulted.
                if (answerRecord == "")
                {
                    //从模糊问答库里找
                    string answerQuestion = GetAnswerFromQuestion(msg);
                    // This literal must stay identical to the default in GetAnswerFromQuestion;
                    // equality means no stored question scored above 0.6.
                    if (answerQuestion == "这个。。真不知道，你可以试用Teach命令教我嘛，像这样\nTeach:问题:答案")
                    {
                        // Without the API, or when it returns "。。", the reply is just "Help:" and
                        // nothing is saved to history.
                        answer = "Help:";
                        if (MainWnd.configer.isUseSimsimiAPI)
                        {
                            // GetSimimAnswer can also store the response itself when the service
                            // reports result 100.
                            string simsimiAnswer = GetSimimAnswer(msg);
                            if (simsimiAnswer != "。。")
                            {
                                // Any answer other than "。。" is stored under msg, appended after
                                // ':' when the key already exists.
                                if (QuestionAnswerDic.Keys.Contains(msg))
                                {
                                    QuestionAnswerDic[msg] = QuestionAnswerDic[msg] + ":" + simsimiAnswer;
                                }
                                else
                                {
                                    QuestionAnswerDic.Add(msg, simsimiAnswer);
                                }
                                answer += simsimiAnswer;
                            }
                            else
                            {
                                isNeedSave = false;
                            }
                        }
                        else
                        {
                            isNeedSave = false;
                        }
                    }
                    else
                    {
                        answer = answerQuestion;

                    }

                }
                else
                {
                    answer = answerRecord;
                }
            }
            // History grows in pairs: the user's message, then the reply. GetTempAnswer depends on
            // this alternation to treat a reply line and the record after it as question and
            // answer.
            if (isNeedSave)
            {
                Record myRecord = new Record();
                Record sayRecord = new Record();
                myRecord.msg = msg;
                myRecord.nkTo = "我";
                myRecord.nkSay = user.nk;
                sayRecord.msg = answer;
                sayRecord.nkSay = "我";
                sayRecord.nkTo = user.nk;
                // User equality is by un only, so a different User instance with the same un
                // extends the existing list.
                if (UserRecordDic.Keys.Contains(user))
                {
                    UserRecordDic[user].Add(myRecord);
                    UserRecordDic[user].Add(sayRecord);
                }
                else
                {
                    UserRecordDic[user] = new List<Record>();
                    UserRecordDic[user].Add(myRecord);
                    UserRecordDic[user].Add(sayRecord);
                }
            }

            return answer;
        }
        //获取小黄鸡
        private static SimimResult GetSimimResult(string data)
        {
            // Any JSON parsing error gives null, which the caller treats like an unreachable
            // service.
            try
            {
                return JsonConvert.DeserializeObject<SimimResult>(data);
            }
            catch (Exception)
            {
                return null;
            }
        }
        //从小黄鸡获取答案
        private static string GetSimimAnswer(string msg)
        {
            // The message is percent-encoded with Uri.EscapeDataString before it is put into the
            // query string.
            string url = "http://sandbox.api.simsimi.com/request.p?key=" + MainWnd.configer.simsimiAPIKey + "&lc=zh&ft=1.0&text=" + Uri.EscapeDataString(msg);
            WebClient client = new WebClient();
            // Decoding the response as UTF-8 keeps non-ASCII reply text intact.
            client.Encoding = System.Text.Encoding.UTF8;
            string rec = "";
            try
            {
                // A WebException leaves rec as "", so deserialization yields no result.
                rec = client.DownloadString(url);
            }
            catch (WebException)
            {
            }
            // An unreachable service or malformed JSON gives null here, and this is reported as "。。".
            SimimResult sRst = GetSimimResult(rec);
            if (sRst == null)
            {
                return "。。";
            }
            // Only result code 100 is learned into QuestionAnswerDic. Spaces are stripped from the
            // key and response only when a new key is added.
            if (sRst.result == 100)
            {
                if (QuestionAnswerDic.Keys.Contains(msg))
                {
                    QuestionAnswerDic[msg] = QuestionAnswerDic[msg] + ":" + sRst.response;
                }
                else
                {
                    QuestionAnswerDic.Add(msg.Replace(" ", ""), sRst.response.Replace(" ", ""));
                }
            }
            // A missing response is reported with the same "。。" marker that GetThinkMsg treats as
            // failure.
            if (sRst.response == null)
            {
                return "。。";

            }

            return sRst.response;
        }

        /// <summary>
        /// 从对话记录匹配答案
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        private static string GetAnswerFromRecord(string msg, string un)
        {
            string answer = "";
            // The first pass searches only this user's own history and returns the matched line
            // verbatim. Because keys compare by un, at most one list matches here.
            for (int i = 0; i < UserRecordDic.Keys.Count; i++)
            {
                string thUn = UserRecordDic.Keys.ToList()[i].un;
                if (thUn == un)
                {
                    // Keys.ToList() and Values.ToList() are indexed with the same i, which relies
                    // on a Dictionary enumerating its keys and values in matching order.
                    List<Record> recordList = UserRecordDic.Values.ToList()[i];
                    Record rec = GetTempAnswer(msg, recordList);
                    if (rec != null)
                    {
                        answer = rec.msg;
                        return answer;
                    }

                }
            }

            // The second pass searches every other user's history and attributes the borrowed line
            // to its speakers.
            for (int i = 0; i < UserRecordDic.Keys.Count; i++)
            {
                string thUn = UserRecordDic.Keys.ToList()[i].un;
                if (thUn != un)
                {
                    List<Record> recordList = UserRecordDic.Values.ToList()[i];
                    Record rec = GetTempAnswer(msg, recordList);
                    if (rec != null)
                    {
                        answer = rec.nkSay + " 曾经对 " + rec.nkTo + "曰过，"+rec.msg;
                        return answer;
                    }

                }
            }

            return answer;
        }

        /// <summary>
        /// 模糊匹配答案
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        private static Record GetTempAnswer(string msg, List<Record> tempRecordList)
        {
            Record answer = null;
            decimal maxSimly = 0;
            // Stops one short of the end so that i + 1 is always valid; an empty or one-record
            // list returns null.
            for (int i = 0; i < tempRecordList.Count - 1; i++)
            {
                // Only the bot's own lines, where nkSay is "我", are compared with msg. The record
                // after one is the user's next message, which becomes the answer.
                if (tempRecordList[i].nkSay == "我")
                {
                    string question = tempRecordList[i].msg;
                    decimal temp = GetSimly(msg, question);
                    // A candidate must score above 0.7 and strictly beat the best so far, so on a
                    // tie the earlier record wins.
                    if (temp > maxSimly && temp > 0.7m)
                    {
                        maxSimly = temp;
                        answer = tempRecordList[i + 1];
                    }
                }
            }
            return answer;
        }

        /// <summary>
        /// 从问答库获取答案
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        private static string GetAnswerFromQuestion(string msg)
        {
            // This default text is also the "not found" signal that GetThinkMsg compares against.
            string answer = "这个。。真不知道，你可以试用Teach命令教我嘛，像这样\nTeach:问题:答案";
            decimal maxSimly = 0;
            for (int i = 0; i < QuestionAnswerDic.Keys.Count; i++)
            {
                string question = QuestionAnswerDic.Keys.ToList()[i];
                decimal temp = GetSimly(msg, question);
                // Threshold 0.6 is lower than the 0.7 used for history. A random answer is drawn
                // each time a better question is found, so the final one comes from the best
                // match.
                if (temp > maxSimly && temp > 0.6m)
                {
                    maxSimly = temp;
                    string[] answers = QuestionAnswerDic[question].Split(':');
                    // The upper bound of Next is exclusive: for "嗯:好的" it returns 0 or 1.
                    int index = random.Next(0, answers.Length);
                    answer = answers[index];
                }
            }
            return answer;
        }

        /// <summary>
        /// 两个字符串的相似度
        /// </summary>
        /// <param name="s1"></param>
        /// <param name="s2"></param>
        /// <returns></returns>
        private static decimal GetSimly(String s1, String s2)
        {
            // Weights in the score 2c / (2c + (len1 - c) + (len2 - c)), where c counts distinct
            // shared characters.
            decimal m = 2;
            decimal n = 1;
            decimal k = 1;
            //转成字符数组
            char[] char1 = s1.ToCharArray();
            char[] char2 = s2.ToCharArray();
            //获取交集
            int num = char1.Intersect(char2).Count();
            //计算相似度
            int num2 = char1.Length - num;
            int num3 = char2.Length - num;
            // Example: "你好" vs "你好吗" gives c = 2, num2 = 0 and num3 = 1, so 4 / 5 = 0.8. Repeated
            // characters count once in c but fully in the lengths, so "aaa" vs "a" gives 2 / 4 =
            // 0.5. Two empty strings give 0 / 0, which throws DivideByZeroException for decimal.
            decimal simly = (m * num) / (m * num + n * num2 + k * num3);
            return simly;
        }

    }
}
