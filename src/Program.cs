using System;
using System.Windows.Forms;

namespace SOLBEREX
{
    static class Program
    {
        /// <summary>
        /// 程序入口，第一个参数可以指定聊天服务器地址
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length > 0)
            {
                MainWnd.url = args[0];
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            MainWnd wnd = new MainWnd();
            if (MainWnd.ac != "")
            {
                Application.Run(wnd);
            }
        }
    }
}
