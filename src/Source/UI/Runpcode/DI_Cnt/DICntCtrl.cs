/*
 * Shows a count for each digital-input channel of the module reached through a CIO object, with a
 * Clear button under each count. The constructor stores the CIO and the offline flag, builds the
 * heading label, then creates one channel label, one count label and one button per channel, using
 * gIO.module.diCh as the channel count. The public UpdateCnt refreshes every count through
 * DIOProtocol.ReadDICnt. A Clear click takes the channel index from the button's name and calls
 * DIOProtocol.ClearDICnt. In offline mode neither protocol call is made.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using LANNOTRA.CmdStructure;

namespace LANNOTRA
{
    public class DICntCtrl : UserControl
    {
        CIO gIO;

        /// <summary>
        /// These three arrays run in parallel, so index i in each holds the controls for DI channel
        /// i.
        /// </summary>
        Label[] lbDICh = null;
        Label[] lbDICnt = null;
        Button[] btnClr = null;
        Label lbCnt;
        public string assemName = String.Empty;
        public string assemVer = String.Empty;
        public string protoVer = String.Empty;
        private bool OffLineFlag = false;
        private bool if32Bit = false;
        private bool has32BitDICnt = false;

        private bool activated = false;

        private System.ComponentModel.IContainer components = null;

        public DICntCtrl(CIO io, bool ifOffline, bool hex32)
        {
            gIO = io;

            if32Bit = hex32;
            OffLineFlag = ifOffline;

            // This must run before InitDI, because InitDI places every channel control relative to
            // lbCnt, which is created here.
            InitializeComponent();
            this.InitDI(gIO.module.diCh);
            this.activated = true;
        }


        private void InitDI(int diCh)
        {
            try
            {
                int cntLabWidth = 50;
                int chInterval = 15;
                int chH = 18;
                int lineInterval = 90;

                lbDICh = new Label[diCh];
                lbDICnt = new Label[diCh];
                btnClr = new Button[diCh];

                // This overrides the width of 50 set above, so all channel labels and buttons are
                // 60 wide.
                cntLabWidth = 60;

                // Up to 4 channels go in one row beside the heading. More channels go in a grid
                // under the heading, 8 per row, with each row 90 pixels below the last.
                if (diCh <= 4)
                {
                    for (int i = 0; i < diCh; i++)
                    {
                        lbDICh[i] = new Label();
                        lbDICh[i].Width = cntLabWidth;
                        lbDICh[i].Height = chH;
                        lbDICh[i].Text = "CH: " + i.ToString("D2");
                        // At the designer size of lbCnt (Left 20, Width 94), channel 2 lands at x
                        // = 10 + 20 + 94 + 2 * (60 + 15) = 274, level with the heading.
                        lbDICh[i].Location = new Point(10 + lbCnt.Left + lbCnt.Width + (i % 8) * (lbDICh[i].Width + chInterval), lbCnt.Top);
                        this.Controls.Add(lbDICh[i]);

                        lbDICnt[i] = new Label();
                        lbDICnt[i].Width = cntLabWidth;
                        lbDICnt[i].Height = chH;
                        lbDICnt[i].BackColor = System.Drawing.Color.Aqua;
                        lbDICnt[i].Name = "DICnt" + i;
                        lbDICnt[i].Text = "0";
                        lbDICnt[i].ForeColor = Color.White;
                        lbDICnt[i].BackColor = Color.DimGray;
                        lbDICnt[i].Location = new Point(lbDICh[i].Left, lbDICh[i].Top + lbDICh[i].Height + 5);
                        this.Controls.Add(lbDICnt[i]);

                        btnClr[i] = new Button();
                        btnClr[i].Width = cntLabWidth;
                        btnClr[i].Height = chH + 3;
                        btnClr[i].Name = "Clr" + i;
                        btnClr[i].Text = "Clear";
                        btnClr[i].Location = new Point(lbDICnt[i].Left, lbDICnt[i].Top + lbDICnt[i].Height + 10);
                        btnClr[i].Click += new EventHandler(this.ClrCntButtonHandler);
                        this.Controls.Add(btnClr[i]);
                    }
                }
                else
                {
                    for (int i = 0; i < diCh; i++)
                    {
                        lbDICh[i] = new Label();
                        lbDICh[i].Width = cntLabWidth;
                        lbDICh[i].Height = chH;
                        lbDICh[i].Text = "CH: " + i.ToString("D2");
                        // For example, channel 9 is column 9 % 8 = 1 and row 9 / 8 = 1, so x = 20
                        // + 75 = 95 and y = 10 + 20 + 20 + 90 = 140 at designer sizes.
                        lbDICh[i].Location = new Point(20 + (i % 8) * (lbDICh[i].Width + chInterval), lbCnt.Top + lbCnt.Height + 20 + (i / 8) * lineInterval);
                        this.Controls.Add(lbDICh[i]);

                        lbDICnt[i] = new Label();
                        lbDICnt[i].Width = cntLabWidth;
                        lbDICnt[i].Height = chH;
                        lbDICnt[i].BackColor = System.Drawing.Color.Aqua;
                        lbDICnt[i].Name = "DICnt" + i;
                        lbDICnt[i].Text = "0";
                        lbDICnt[i].ForeColor = Color.White;
                        lbDICnt[i].BackColor = Color.DimGray;
                        // Rows are offset from channel 0's label, so each count label sits 30
                        // pixels below its channel label in every row.
                        lbDICnt[i].Location = new Point(20 + (i % 8) * (lbDICh[i].Width + chInterval), lbDICh[0].Top + 30 + (i / 8) * lineInterval);
                        this.Controls.Add(lbDICnt[i]);

                        btnClr[i] = new Button();
                        btnClr[i].Width = cntLabWidth;
                        btnClr[i].Height = chH + 3;
                        btnClr[i].Name = "Clr" + i;
                        btnClr[i].Text = "Clear";
                        btnClr[i].Location = new Point(20 + (i % 8) * (btnClr[i].Width + chInterval), lbDICnt[0].Top + 30 + (i / 8) * lineInterval);
                        this.Controls.Add(btnClr[i]);
                        btnClr[i].Click += new EventHandler(this.ClrCntButtonHandler);
                    }
                }

                // Height comes from the last button, which is in the bottom row. When there are
                // more than 8 channels, the width comes from button 7, the end of the full first
                // row. With zero channels the index -1 throws and goes to the catch below.
                this.Height = btnClr[diCh - 1].Top + btnClr[diCh - 1].Height + 10;
                if (diCh > 8)
                    this.Width = btnClr[7].Left + btnClr[7].Width + 5;
                else
                    this.Width = btnClr[diCh - 1].Left + btnClr[diCh - 1].Width + 5;
            }
            catch (Exception e)
            {
                // Any failure is reported here and the control stays partly built.
                EventCenter.Raise(e.Message, "InitDI failed ");
            }

        }

        private void ClrCntButtonHandler(object sender, EventArgs e)
        {
            short result = 0;
            Int16 chIndex = 0;

            // Buttons are named "Clr" plus the channel index, so for "Clr12" the text after the
            // first three characters gives 12.
            chIndex = Convert.ToInt16(((Button)sender).Name.Substring(3));

            result = ClearDICnt(chIndex);
        }

        public void UpdateCnt()
        {
            // Each channel is read with its own protocol call, in channel order.
            for (int i = 0; i < gIO.module.diCh; i++)
                ReadDICnt(i);
        }

        private short ReadDICnt(int chIndex)
        {
            short result = 0;
            uint diCnt = 0;

            CmdDebug cDbg = new CmdDebug("ReadDICnt");

            if (!OffLineFlag)
            {
                // A result of 0 means success, and the unsigned count is shown in decimal. Any
                // other result shows "Error" for that channel only.
                result = DIOProtocol.ReadDICnt(gIO, ref cDbg, chIndex, ref diCnt);
                if (result == 0)
                    lbDICnt[chIndex].Text = diCnt.ToString();
                else
                    lbDICnt[chIndex].Text = "Error";
            }
            // When offline, this returns 0 and leaves the label unchanged.
            return result;
        }

        private short ClearDICnt(int chIndex)
        {
            short result = 0;

            CmdDebug cDbg = new CmdDebug("ClearDICnt");

            if (!OffLineFlag)
            {
                // This does not reset the label. The shown count changes only on the next
                // UpdateCnt, and when offline this returns 0 without clearing.
                result = DIOProtocol.ClearDICnt(gIO, ref cDbg, chIndex);
            }
            return result;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only if it was created. The dynamically added
            // controls are owned by Controls, which the base Dispose handles.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lbCnt = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbCnt
            // 
            this.lbCnt.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lbCnt.Location = new System.Drawing.Point(20, 10);
            this.lbCnt.Name = "lbCnt";
            this.lbCnt.Size = new System.Drawing.Size(94, 20);
            this.lbCnt.Text = "DI Counter";
            // 
            // DICntCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lbCnt);
            this.Name = "DICntCtrl";
            this.Size = new System.Drawing.Size(503, 284);
            this.ResumeLayout(false);

        }
        #endregion




    }
}
