/*
 * Runs as an invisible, borderless form that does a one-shot update check while it is being
 * constructed, then closes itself on a one-second timer. The constructor reads the "km" entry
 * through GetSysValue into CommonData.kmdm and calls preUpdate. preUpdate compares version texts
 * from files in the updata folder and, when a newer package is announced and the local zip's MD5
 * does not match, downloads and verifies it. The times counter is shared: timer1_Tick increments
 * it and closes the form once it exceeds 10, and preUpdate sets it to 11 so that the next tick
 * closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Net.Sockets;
using Models;
using Common;
namespace IxnoLin
{
    public class FrmUpdata : Form
    {
        public FrmUpdata()
        {
            InitializeComponent(); //初始化窗体控件
            // A 1×1 size, together with the minimized, borderless, taskbar-hidden settings in
            // InitializeComponent, keeps the form out of sight.
            this.Height = 1; //窗口高度
            this.Width = 1; //窗口宽度
            this.Visible = false; //窗口是否为显示
            // Ticks come every 1000 ms, so if preUpdate returns early the form closes after about
            // eleven ticks.
            timer1.Enabled = true; //时钟控件是否启用

            //读取科目信息--------------//
            CommonData.kmdm = StringOper.GetRightStr(GetSysValue("km"), 4).ToLower();//科目
            // preUpdate runs synchronously inside the constructor, so any download has finished
            // before the constructor returns.
            preUpdate();
        }


        /// <summary>
        /// A value above 10 makes the next tick close the form; preUpdate uses this to close right
        /// after a download.
        /// </summary>
        private int times = 0;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer timer1;
      
        #region//----------------预更新------------------//
        /// <summary>
        /// 预更新
        /// </summary>
        private void preUpdate()
        {
            string logpath = Application.StartupPath + "\\uplog1.rar";//日志
            //--------------读取urlbver.ini--------------//
            string mbVer = Common.FileSystemOperation.ReadSingleFile(Application.StartupPath + "\\zxrddata\\zxrditdata\\288895.rar", "GB2312");//红色基础设置文件288895
            string updatapath = Application.StartupPath + "\\updata\\";
            string mVer;//最新版本号（mVer） 
            mVer = Common.FileSystemOperation.ReadSingleFile(updatapath + "urlbver.ini", "GB2312");
            Common.FileSystemOperation.WriteLog(logpath, mVer, mbVer, "", "");
            // The check continues only when both files compare equal; any difference ends
            // preUpdate and leaves closing to the timer.
            if (String.Compare(mVer, mbVer) != 0)
            {
                return;
            }
            //------------------------------//

            //--------------读取setupver.ini--------------//
            string lver;
            lver = Common.FileSystemOperation.ReadSingleFile(updatapath + "setupver.ini", "GB2312");
            //setup.ini版本号2014.07.15.20:32
            //----------------------------------//

            //--------------读取urlsver.ini版本，下载更新包--------------//
            string urlsver = Common.FileSystemOperation.ReadSingleFile(updatapath + "urlsver.ini", "GB2312");
            // From here on mVer holds the remote version, which sits between the [Ver] and
            // [endVer] markers.
            mVer = Common.StringOper.GetMidStr(urlsver, "[Ver]", "[endVer]");
            Common.FileSystemOperation.WriteLog(logpath, mVer, lver, "", "");
            // String.Compare orders the texts character by character, so it acts as a version test
            // only when both use one fixed layout. For example, "2014.07.16" against "2014.07.15"
            // proceeds, while an equal or lower remote version returns.
            if (String.Compare(mVer, lver) <= 0)
            {
                return;
            }

            string zipUpmd5, zipUpaddr, zipUppath;
            zipUpmd5 = Common.StringOper.GetMidStr(urlsver, "[Md5]", "[endMd5]");
            zipUpaddr = Common.StringOper.GetMidStr(urlsver, "[addr]", "[endaddr]");
            // For example, kmdm "ab12" and version "2.1" give updata\ab122.1.zip.
            zipUppath = updatapath + CommonData.kmdm + mVer + ".zip";
            string tmpmd5 = new Common.FileSystemOperation().GetMD5HashFromFile(zipUppath);
            Common.FileSystemOperation.WriteLog(logpath, zipUpmd5, tmpmd5, "", "");
            // A matching hash means the announced package is already on disk, so nothing is
            // downloaded.
            if (zipUpmd5 == tmpmd5)//下载的更新文件就是最新版本文件且可用
            {
                return;
            }
            //删除错误更新包文件
            Common.FileSystemOperation.DeleteFile(zipUppath);
            // The countdown is paused so that ticks cannot advance it while the package is
            // replaced.
            timer1.Enabled = false;//停止计时器
            Common.FileSystemOperation.WriteLog(logpath, zipUpaddr, zipUppath, "", "");
            // An address shorter than 10 characters counts as absent.
            if (zipUpaddr.Length < 10)
            {
                timer1.Enabled = true; //no address: close on the timer as usual
                return;
            }
            try
            {
                new Common.FileSystemOperation().DownloadFile(zipUpaddr, zipUppath, null);
                string downmd5 = new Common.FileSystemOperation().GetMD5HashFromFile(zipUppath);
                Common.FileSystemOperation.WriteLog(logpath, zipUpmd5, downmd5, "", "");
                // Deleting a package whose hash does not match leaves no package behind, so the
                // next run's hash check fails and the download is tried again.
                if (zipUpmd5 != downmd5)//下载的更新包与发布的Md5不一致，删除
                {
                    Common.FileSystemOperation.DeleteFile(zipUppath);
                }
            }
            catch (System.Exception ex)
            {
                // Download and hashing errors are only logged, with the PC number and kmdm, before
                // the method falls through to the close below.
                Common.FileSystemOperation.WriteLog(Application.StartupPath + "\\errlog.txt",
                               "preupdata", ex.Message, Models.CommonData.curPC.pcNumZcm, Models.CommonData.kmdm);
            }
            //------------------------------//
            //下载完成后在下一次计时时关闭窗口
            times = 11;
            timer1.Enabled = true; //时钟控件开始
        }
        #endregion

        #region//----------------读取软件信息参数----------------//
        /// <summary>
        /// 从软件信息文件读取指定参数的值
        /// </summary>
        /// <param name="clpara"></param>
        /// <returns></returns>
        public string GetSysValue(string clpara)
        {
            //--------在根目录读取软件信息---------//
            string verpath=Application.StartupPath+"\\zxrddata\\zxrditdata\\289023.rar";//软件信息
            using (System.IO.StreamReader srVer = new System.IO.StreamReader(verpath))//创建StreamReader的新实例并传入289023.rar的路径
            {
                while (!srVer.EndOfStream)
                {
                    string tmp1 = srVer.ReadLine().Trim();
                    // Lines are trimmed first, so for clpara "km" the line "  km: XY01" yields
                    // "XY01". If no line matches, the method returns an empty string.
                    if (tmp1.IndexOf(clpara + ":") == 0)//如果行以"参数名:"开头
                    {
                        return tmp1.Replace(clpara + ":", "").Trim();//去掉参数名前缀并修剪两端空白字符
                    }
                }
                srVer.Close();
            }
            //--------------------------//
            return "";//未找到
        }
        #endregion

        #region----------------释放资源---------------

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // FrmUpdata
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(163, 108);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmUpdata";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Form1";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.ResumeLayout(false);

        }

       

        /// <summary>
        /// Runs every 1000 ms while timer1 is enabled.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            times++;
            if (times > 10)
            {
                this.Close();//关闭窗口
            }
        }

        #endregion

    }
}
