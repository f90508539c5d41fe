using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SOLBEREX
{
    /// <summary>
    /// 聊天页
    /// </summary>
    public class UserControl1 : UserControl
    {
        #region 变量
        static public List<MsgHelp> HelpList = new List<MsgHelp>();
        public User user = null;
        #endregion

        public UserControl1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 按好友的字体显示聊天记录
        /// </summary>
        private void ShowRecord()
        {
            rTextBox1.ForeColor = user.fontColor;
            rTextBox1.Font = new Font(rTextBox1.Font.FontFamily, user.fontSize);
            rTextBox1.Text = user.msgRecord;
            rTextBox1.SelectionStart = rTextBox1.Text.Length;
            rTextBox1.ScrollToCaret();
        }

        /// <summary>
        /// 记录并显示发出的消息
        /// </summary>
        /// <param name="msg"></param>
        public void SendMsg(string msg)
        {
            user.msgRecord += "我" + "  " + DateTime.Now.ToString("G") + "\n" + msg + "\n";
            ShowRecord();
        }

        /// <summary>
        /// 显示收到的消息，自动聊天时回复
        /// </summary>
        /// <param name="msg"></param>
        public void GetMsg(string msg)
        {
            ShowRecord();
            if (!user.isAutoChat)
            {
                return;
            }
            string answer = Think.GetThinkMsg(msg, user);
            if (answer.StartsWith("ToUn:"))
            {
                //把帮忙的回答转给提问的人
                MainWnd.SendMsg(MainWnd.ac, answer.Substring(5), msg);
            }
            else if (answer.StartsWith("Help:"))
            {
                //不会答，转问另一个在线好友
                User helper = MainWnd.userList.Find(u => u.isOnline && !u.Equals(user));
                if (helper != null)
                {
                    MsgHelp mhelp = new MsgHelp();
                    mhelp.helpMsg = msg.Replace(" ", "");
                    mhelp.helpFromUn = user.un;
                    mhelp.isNeedSend = true;
                    HelpList.Add(mhelp);
                    MainWnd.SendMsg(MainWnd.ac, helper.un, msg);
                }
                if (answer.Length > 5)
                {
                    MainWnd.SendMsg(MainWnd.ac, user.un, answer.Substring(5));
                }
            }
            else
            {
                MainWnd.SendMsg(MainWnd.ac, user.un, answer);
            }
        }

        /// <summary>
        /// 加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl1_Load(object sender, EventArgs e)
        {
            checkBox1.Checked = user.isAutoChat;
            ShowRecord();
        }

        /// <summary>
        /// 发送按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, EventArgs e)
        {
            MainWnd.SendMsg(MainWnd.ac, user.un, textBox1.Text);
            textBox1.Text = "";
        }

        /// <summary>
        /// 字体按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button2_Click(object sender, EventArgs e)
        {
            FontDialog fd = new FontDialog();
            fd.ShowColor = true;
            fd.Color = user.fontColor;
            fd.Font = rTextBox1.Font;
            if (fd.ShowDialog() == DialogResult.OK)
            {
                user.fontColor = fd.Color;
                user.fontSize = fd.Font.Size;
                ShowRecord();
            }
        }

        /// <summary>
        /// 自动聊天勾选事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            user.isAutoChat = checkBox1.Checked;
        }

        #region 窗体设计
        private SOLBEREX.RTextBox rTextBox1;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.CheckBox checkBox1;

        private void InitializeComponent()
        {
            this.rTextBox1 = new SOLBEREX.RTextBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // rTextBox1
            // 
            this.rTextBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.rTextBox1.Location = new System.Drawing.Point(3, 3);
            this.rTextBox1.Name = "rTextBox1";
            this.rTextBox1.ReadOnly = true;
            this.rTextBox1.Size = new System.Drawing.Size(534, 300);
            this.rTextBox1.TabIndex = 0;
            // 
            // textBox1
            // 
            this.textBox1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBox1.Location = new System.Drawing.Point(3, 309);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(453, 49);
            this.textBox1.TabIndex = 1;
            // 
            // button1
            // 
            this.button1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.button1.ForeColor = System.Drawing.Color.Blue;
            this.button1.Location = new System.Drawing.Point(462, 335);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 2;
            this.button1.Text = "发送";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.button2.ForeColor = System.Drawing.Color.Blue;
            this.button2.Location = new System.Drawing.Point(462, 309);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 3;
            this.button2.Text = "字体";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // checkBox1
            // 
            this.checkBox1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.checkBox1.AutoSize = true;
            this.checkBox1.ForeColor = System.Drawing.Color.FromArgb(0, 192, 0);
            this.checkBox1.Location = new System.Drawing.Point(3, 364);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.TabIndex = 4;
            this.checkBox1.Text = "自动聊天";
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // UserControl1
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.rTextBox1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.checkBox1);
            this.Name = "UserControl1";
            this.Size = new System.Drawing.Size(540, 385);
            this.Load += new System.EventHandler(this.UserControl1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
