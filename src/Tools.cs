/*
 * Plain data types shared by the chat code. User, Record and Config are marked Serializable
 * because Think persists them with BinaryFormatter. User compares by its un alone, so it works as
 * a dictionary key across saved and reloaded instances. Msg equality delegates to its sender, and
 * Config can push an auto-chat flag to a list of users.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SOLBEREX
{
    public class Msg
    {
        public User fromUser;
        public string mg="";
        public override bool Equals(object obj)
        {
      
            // Two Msg objects are equal when their fromUser values are equal by un; the mg text is
            // ignored, and GetHashCode matches this.
            if (obj is Msg)
            {
                Msg m = obj as Msg;
                return Equals(m.fromUser, this.fromUser);
            }
            // Any non-Msg argument falls back to reference equality.
            return base.Equals(obj);
        }
        public override int GetHashCode()
        {
            return fromUser == null ? 0 : fromUser.GetHashCode();
        }
    }
    public class Tools
    {
 
    }
    /// <summary>
    /// 好友，按QQ号(un)判断是否同一人
    /// </summary>
    [Serializable]
    public class User
    {
        static public User sysUser = new User();
        public string un = "";
        public string fc = "";
        public string nk = "";
        public string sx = "";
        public string ag = "";
        public bool isOnline;
        public bool isHaveMsg;
        public bool isMeLast;
        public bool isAutoChat;
        public string msgRecord = "";
        public Color fontColor = Color.Black;
        public float fontSize = 9F;
        /// <summary>
        /// Only un decides identity; the nickname, online state and font settings are ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            User u = obj as User;
            return u != null && u.un == un;
        }
        public override int GetHashCode()
        {
            // A null un hashes like "" so that it stays consistent with Equals, which treats two
            // null un values as equal.
            return (un ?? "").GetHashCode();
        }
    }
    /// <summary>
    /// 一条对话记录
    /// </summary>
    [Serializable]
    public class Record
    {
        public string msg = "";
        public string nkTo = "";
        public string nkSay = "";
    }
    /// <summary>
    /// 转问别的好友的问题
    /// </summary>
    public class MsgHelp
    {
        public string helpMsg = "";
        public string helpFromUn = "";
        public bool isNeedSend;
    }
    /// <summary>
    /// 小黄鸡返回结果
    /// </summary>
    public class SimimResult
    {
        public int result;
        public string response;
    }
    /// <summary>
    /// 加好友的CD值
    /// </summary>
    public enum CD
    {
        accept = 0,
        send = 2,
        orphan = 3
    }
    /// <summary>
    /// 设置
    /// </summary>
    [Serializable]
    public class Config
    {
        public Color HaveMsgColor = Color.Red;
        public Color NoMsgColor = Color.FromArgb(0, 192, 0);
        public Color LabelFontColor = Color.FromArgb(0, 192, 0);
        public Color ButtonFontColor = Color.Blue;
        public Color GroupBoxFontColor = Color.FromArgb(0, 192, 0);
        public Color SpliterColor = Color.Magenta;
        public string backgroundImagePath = "";
        public int chatSecend = 60;
        public bool isUseSimsimiAPI;
        public string simsimiAPIKey = "";
        /// <summary>
        /// Can be null; the IsAllAutoChat setter checks for this before using it.
        /// </summary>
        public List<User> userConfigList;
        private bool isAllAutoChat;
        /// <summary>
        /// 全部自动聊天，设置时同步到每个好友
        /// </summary>
        public bool IsAllAutoChat
        {
            get { return isAllAutoChat; }
            set
            {
                isAllAutoChat = value;
                if (userConfigList != null)
                {
                    // Only users already in the list are updated; users added later keep their own
                    // isAutoChat value.
                    userConfigList.ForEach(u => u.isAutoChat = value);
                }
            }
        }
    }
  
}
