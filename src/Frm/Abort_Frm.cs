/*
 * Shows an about box with the version string and build time. The constructor places it relative to
 * the WPF main window. The box has no system control box, so it closes only through the × label in
 * its colored top bar, which turns red while the cursor is over it. The window is moved by
 * dragging the top bar or the title label: MouseDown records the grab point and MouseMove shifts
 * the form by the cursor's offset from it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MiniDtu_Pro.Frm
{
    public class Abort_Frm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Cursor position inside the top bar or title at the last press. MouseMove subtracts it so
        /// the grabbed spot stays under the cursor.
        /// </summary>
        Point downPoint = Point.Empty;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timer_process;
        private Panel TopBar;
        private Label lb_close_;
        private Label lb_title;
        private Label lb_close;
        private Label lb_form_close;
        private Label lb_version;
        private Label label1;
        private Label lb_py_time;
        private Label label3;
        private Label label7;

        public Abort_Frm(MainWindow main_Frm)
        {

            InitializeComponent();
            this.TopBar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TopBar_MouseDown);
            this.TopBar.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TopBar_MouseMove);

            this.lb_title.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TopBar_MouseDown);
            this.lb_title.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TopBar_MouseMove);
            // Replaces the placeholder texts that InitializeComponent set with the real build time
            // and Common.UtilParam.ver.
            lb_py_time.Text = "Built on " + Tool.Util.GetLastCompileTime();
            lb_version.Text = Common.UtilParam.ver;
            double main_frmx = 0;
            // A maximized WPF window still reports its restored Left, so 0 is used as its x origin
            // instead.
            if (main_Frm.WindowState != System.Windows.WindowState.Maximized)
                main_frmx = main_Frm.Left;
            // Centers this form on the main window and puts it 250 px below the main window's top.
            // For example, with Left 100, Width 800 and this form 400 wide: x = 100 + 400 - 200 =
            // 300.
            this.Location = new System.Drawing.Point((int)(main_frmx + main_Frm.Width / 2 - this.Width / 2), (int)main_Frm.Top + 250);
        }

        private void TopBar_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            downPoint = new Point(e.X, e.Y);
        }

        private void TopBar_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // e.X/e.Y are relative to the control being dragged, so moving by (e - downPoint)
                // cancels the cursor's drift. For example, grabbing at (10,5) and moving to (14,5)
                // shifts the form 4 px right.
                Location = new Point((this.Location.X + e.X) - downPoint.X, (this.Location.Y + e.Y) - downPoint.Y);
            }
        }

        private void lb_form_close_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void lb_form_close_MouseLeave(object sender, EventArgs e)
        {
            // Restores the top bar color so the × label blends back in after the red hover state.
            lb_form_close.BackColor = Color.FromArgb(107, 142, 185);
            lb_form_close.ForeColor = Color.White;
        }

        private void lb_form_close_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            lb_form_close.BackColor = Color.Red;
            lb_form_close.ForeColor = Color.White;
        }

        private void Abort_Frm_Load(object sender, EventArgs e)
        {
        }

        private void panel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here, and only on an explicit dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer_process = new System.Windows.Forms.Timer(this.components);
            this.TopBar = new Panel();
            this.lb_form_close = new Label();
            this.lb_close_ = new Label();
            this.lb_title = new Label();
            this.lb_close = new Label();
            this.lb_version = new Label();
            this.label1 = new Label();
            this.lb_py_time = new Label();
            this.label3 = new Label();
            this.label7 = new Label();
            this.TopBar.SuspendLayout();
            this.SuspendLayout();

            this.timer_process.Interval = 200;

            this.TopBar.BackColor = Color.FromArgb(107, 142, 185);
            this.TopBar.Controls.Add(this.lb_form_close);
            this.TopBar.Controls.Add(this.lb_close_);
            this.TopBar.Controls.Add(this.lb_title);
            this.TopBar.Controls.Add(this.lb_close);
            this.TopBar.Cursor = Cursors.Hand;
            this.TopBar.Location = new Point(-2, -3);
            this.TopBar.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.TopBar.Name = "TopBar";
            this.TopBar.Size = new Size(484, 35);
            this.TopBar.TabIndex = 46;
            // 
            // lb_form_close
            // 
            this.lb_form_close.BackColor = Color.FromArgb(107, 142, 185);
            this.lb_form_close.Cursor = Cursors.Hand;
            this.lb_form_close.Font = new Font("微软雅黑", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.lb_form_close.ForeColor = Color.White;
            this.lb_form_close.Location = new Point(356, 0);
            this.lb_form_close.Name = "lb_form_close";
            this.lb_form_close.Size = new Size(37, 35);
            this.lb_form_close.TabIndex = 8;
            this.lb_form_close.Text = "×";
            this.lb_form_close.TextAlign = ContentAlignment.MiddleCenter;
            this.lb_form_close.Click += new System.EventHandler(this.lb_form_close_Click);
            this.lb_form_close.MouseLeave += new System.EventHandler(this.lb_form_close_MouseLeave);
            this.lb_form_close.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lb_form_close_MouseMove);
            // 
            // lb_close_
            // 
            this.lb_close_.Cursor = Cursors.Hand;
            this.lb_close_.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.lb_close_.ForeColor = SystemColors.ButtonHighlight;
            this.lb_close_.Location = new Point(542, 16);
            this.lb_close_.Name = "lb_close_";
            this.lb_close_.Size = new Size(37, 27);
            this.lb_close_.TabIndex = 4;
            this.lb_close_.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lb_title
            // 
            this.lb_title.BackColor = Color.FromArgb(107, 142, 185);
            this.lb_title.Cursor = Cursors.Hand;
            this.lb_title.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lb_title.ForeColor = SystemColors.ButtonHighlight;
            this.lb_title.Location = new Point(14, 7);
            this.lb_title.Name = "lb_title";
            this.lb_title.Size = new Size(228, 31);
            this.lb_title.TabIndex = 3;
            this.lb_title.Text = "版本信息";
            // 
            // lb_close
            // 
            this.lb_close.Cursor = Cursors.Hand;
            this.lb_close.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.lb_close.ForeColor = SystemColors.ButtonHighlight;
            this.lb_close.Location = new Point(1322, 8);
            this.lb_close.Name = "lb_close";
            this.lb_close.Size = new Size(37, 27);
            this.lb_close.TabIndex = 2;
            this.lb_close.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lb_version
            // 
            this.lb_version.AutoSize = true;
            this.lb_version.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.lb_version.Location = new Point(39, 37);
            this.lb_version.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lb_version.Name = "lb_version";
            this.lb_version.Size = new Size(35, 17);
            this.lb_version.TabIndex = 49;
            this.lb_version.Text = "1.0.0";
            // 
            // label1
            // 
            this.label1.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label1.ImageAlign = ContentAlignment.MiddleLeft;
            this.label1.Location = new Point(2, 34);
            this.label1.Name = "label1";
            this.label1.Size = new Size(44, 21);
            this.label1.TabIndex = 52;
            this.label1.Text = "版本：";
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lb_py_time
            // 
            this.lb_py_time.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.lb_py_time.Location = new Point(6, 57);
            this.lb_py_time.Name = "lb_py_time";
            this.lb_py_time.Size = new Size(228, 21);
            this.lb_py_time.TabIndex = 52;
            this.lb_py_time.Text = "Built on 2023/02/24 10:15:40";
            this.lb_py_time.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new Point(6, 78);
            this.label3.Name = "label3";
            this.label3.Size = new Size(228, 21);
            this.label3.TabIndex = 52;
            this.label3.Text = "";
            this.label3.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label7
            // 
            this.label7.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label7.Location = new Point(7, 113);
            this.label7.Name = "label7";
            this.label7.Size = new Size(372, 28);
            this.label7.TabIndex = 52;
            this.label7.Text = "";
            this.label7.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // Abort_Frm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.ClientSize = new System.Drawing.Size(391, 147);
            this.ControlBox = false;
            this.Controls.Add(this.label7);
            this.Controls.Add(this.lb_version);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lb_py_time);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.TopBar);
            this.Font = new Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "Abort_Frm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Load += new System.EventHandler(this.Abort_Frm_Load);
            this.TopBar.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
