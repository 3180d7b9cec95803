/*
 * Two animation controls for WinForms. AnimationControl is a Label that cycles through the frames
 * of a BitmapExCollection. A System.Timers.Timer, synchronized to the control, advances a frame
 * index modulo the frame count and invalidates. OnPaint then stretches the current frame over the
 * whole control. Frames come from StaticImageList._Animations through Create, which the
 * constructor calls with the Connect animation. AnimWindow wraps a native SysAnimate32 child
 * window on a parent control, and Play opens a fixed AVI file in it and starts playback with
 * ACM_OPEN and ACM_PLAY messages.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;
using DalsaVio._Utils;

namespace DalsaVio._Controls
{
    public sealed class AnimationControl : System.Windows.Forms.Label
    {
        /// <summary>
        /// -1 means no frame has been chosen yet; OnPaint draws nothing until the first timer tick
        /// moves it to 0.
        /// </summary>
        private int _CurrentImageIndex = -1;
        private BitmapExCollection _Images;
        private System.Timers.Timer RedrawTimer1;
        #region 窗体设计器生成代码
        private System.ComponentModel.Container components;
        /// <summary>
        /// 构造函数
        /// </summary>
        public AnimationControl()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
           
            //将图片列表赋值到到list. 
            this.Create(StaticImageList.eAnimations.Connect);
            #region 建议添加的属性

            // The control repaints on every tick, so painting in WM_PAINT only, with user paint
            // and double buffering, avoids flicker; ResizeRedraw makes the stretched frame follow
            // size changes.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            //使用用户自身的重绘代码
            this.SetStyle(ControlStyles.UserPaint, true);

            //双缓冲
            this.SetStyle(ControlStyles.DoubleBuffer, true);

            //调整大小时重绘
            this.SetStyle(ControlStyles.ResizeRedraw, true);

            #endregion

        }
        #endregion

        #region 公有方法

        public void Clear()
        {
        }
        public void Create(StaticImageList.eAnimations animation)
        {
            // The "as" cast yields null if the entry is not a BitmapExCollection, and then both
            // the timer and OnPaint do nothing. The frame index is not reset here.
            this._Images = StaticImageList._Animations[animation] as BitmapExCollection;
        }
        #endregion
        
        #region  继承
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Low;
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
            e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighSpeed;

            // Nothing to draw before the first tick or without a frame collection.
            if (_CurrentImageIndex == -1 || this._Images == null)
                return;
            //拿到绘图对象
            Graphics g = e.Graphics;
            //绘图
            DalsaVio._Types.BitmapEx b = this._Images[this._CurrentImageIndex];
            // The Hashtable-backed indexer returns null for a missing key, for example an index
            // left over from a larger collection.
            if (b == null)
                return;
            // The whole bitmap is scaled to the control's bounds without keeping its aspect ratio.
            g.DrawImage(
                b.Bitmap,
                new Rectangle(0, 0, this.Width, this.Height),
                0, 0, b.Bitmap.Width, b.Bitmap.Height, GraphicsUnit.Pixel);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // The timer is stopped first so no further tick invalidates a disposed control.
                if (RedrawTimer1 != null)
                {
                    RedrawTimer1.Stop();
                    RedrawTimer1.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region 事件
        /// <summary>
        /// The timer is enabled at construction with its default interval. SynchronizingObject set
        /// to this makes Elapsed run on the control's thread, so Invalidate is called there.
        /// </summary>
        private void InitializeComponent()
        {
            this.RedrawTimer1 = new System.Timers.Timer();
            ((System.ComponentModel.ISupportInitialize)(this.RedrawTimer1)).BeginInit();
            // 
            // RedrawTimer1
            // 
            this.RedrawTimer1.Enabled = true;
            this.RedrawTimer1.SynchronizingObject = this;
            this.RedrawTimer1.Elapsed += new System.Timers.ElapsedEventHandler(this.RedrawTimer1_Elapsed);
            // 
            // AnimationControl
            // 
            this.Name = "AnimationControl";
            this.Size = new System.Drawing.Size(272, 60);
            ((System.ComponentModel.ISupportInitialize)(this.RedrawTimer1)).EndInit();

        }

        private void RedrawTimer1_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (this._Images != null && this._Images.Count != 0)
            {
                // For example, with 4 frames, index 3 becomes 4 % 4 = 0, and the initial -1
                // becomes 0 on the first tick.
                this._CurrentImageIndex = this._CurrentImageIndex + 1;
                this._CurrentImageIndex = this._CurrentImageIndex % (this._Images.Count);

            }

            // Invalidate runs even without frames, and OnPaint then returns early.
            this.Invalidate();
        }
        #endregion


    }

    /// <summary>
    /// Hosts a native animation control as a child of another control's window.
    /// </summary>
    public sealed class AnimWindow : NativeWindow
    {
        private int windowHandle;
        public AnimWindow(Control parent)
        {
            CreateParams cp = new CreateParams();

            cp.Caption = "bou";
            // SysAnimate32 is the common-controls animation window class, which plays silent AVI
            // clips.
            cp.ClassName = "SysAnimate32";
            cp.Style = Win32.WS_CHILD | Win32.WS_VISIBLE;
            cp.X = 0;
            cp.Y = 0;
            cp.Height = 100;
            cp.Width = 100;

            // Reading parent.Handle forces the parent's window to exist before the child is
            // created under it.
            cp.Parent = parent.Handle;
            this.CreateHandle(cp);
        }

        public void Play()
        {
            //发送消息打开avi文件 
            int lastError = 0;
            lastError = Marshal.GetLastWin32Error();
            Message init = new Message();
            init.HWnd = this.Handle;
            init.Msg = DalsaVio._Utils.Win32.ACM_OPEN;
            // ACM_OPEN takes the file path as a string pointer in LParam, here allocated as a
            // BSTR.
            init.LParam = Marshal.StringToBSTR(@"D:\Dalsavio\Resources\Animations\CopyVideo\Copy.avi");
            WndProc(ref init);
            DalsaVio._Utils.Win32.PostMessage(init.HWnd, init.Msg, init.WParam, init.LParam);
            Message play = new Message();
            play.HWnd = this.Handle;
            play.Msg = DalsaVio._Utils.Win32.ACM_PLAY;
            // LParam packs the frame range with MakeLong(0, 20), and WParam is the repeat count, 1
            // here.
            play.LParam = (IntPtr)DalsaVio._Utils.Win32.MakeLong(0, 20);
            play.WParam = (IntPtr)1;
            WndProc(ref play);

            lastError = Marshal.GetLastWin32Error();
        }

        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        protected override void OnHandleChange()
        {
            // Keeps an int copy of the handle each time the native handle changes.
            this.windowHandle = (int)base.Handle;
        }

        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
        }
    }
}
