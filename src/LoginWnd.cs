using System;
using System.Windows.Forms;

namespace SOLBEREX
{
    /// <summary>
    /// 登录窗口
    /// </summary>
    public class LoginWnd : Form
    {
        #region 变量
        public bool isLogin = false;
        public string uin = "";
        public string pwd = "";
        #endregion

        public LoginWnd()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 登录按钮事件，RS=0成功，RS=1密码错误，RS=2要输入CKU图片里的验证码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, EventArgs e)
        {
            string res = MainWnd.Login(textBox1.Text, textBox2.Text, "");
            while (res != "" && MainWnd.GetData(res, "RS") == "2")
            {
                MainWnd.checkWnd = new CheckWnd(MainWnd.GetData(res, "CKU"));
                if (MainWnd.checkWnd.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                res = MainWnd.Login(textBox1.Text, textBox2.Text, MainWnd.checkWnd.code);
            }
            if (res == "")
            {
                MessageBox.Show("连接服务器失败");
            }
            else if (MainWnd.GetData(res, "RS") == "0")
            {
                isLogin = true;
                uin = textBox1.Text;
                pwd = textBox2.Text;
                Close();
            }
            else
            {
                MessageBox.Show("密码错误");
            }
        }

        #region 窗体设计
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.Button button1;

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Text = "QQ:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 42);
            this.label2.Name = "label2";
            this.label2.Text = "密码:";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(60, 12);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(140, 21);
            this.textBox1.TabIndex = 0;
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(60, 39);
            this.textBox2.Name = "textBox2";
            this.textBox2.PasswordChar = '*';
            this.textBox2.Size = new System.Drawing.Size(140, 21);
            this.textBox2.TabIndex = 1;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(125, 68);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 2;
            this.button1.Text = "登录";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // LoginWnd
            // 
            this.AcceptButton = this.button1;
            this.ClientSize = new System.Drawing.Size(215, 103);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "LoginWnd";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "登录";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
