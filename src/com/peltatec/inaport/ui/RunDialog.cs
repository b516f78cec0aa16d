/*
 * Runs a profile on a separate thread and shows its progress: counts, status text, start, stop and
 * elapsed times, and a grid of the records chosen by the "Show in grid" buttons. The constructor
 * binds the profile and its data, and init supplies the source schema that the grid header is
 * built from. On Start, butStart_Click resets the counters and queue, then starts an STA thread
 * whose RunProfile.run awaits the profile's doIt with this dialog as the callback. The running
 * profile reports through updateCallback and updateStatus, which only store values in fields and
 * enqueue ErrorMsg rows. The Start handler polls once a second, moving queued rows into the grid
 * and stored values into labels, until runCompleted is set. The Stop button works only through the
 * stopFlag those callbacks return.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Threading;

using C1.Win.C1FlexGrid;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.db;
using com.peltatec.inaport.license;
using com.peltatec.inaport.config;

namespace com.peltatec.inaport.ui {
	/// <summary>
	/// The dialog is its own IUpdateCallback: butStart_Click passes this instance to RunProfile, so
	/// the profile's progress calls arrive in updateCallback and updateStatus below.
	/// </summary>
	public class RunDialog:System.Windows.Forms.Form, IUpdateCallback {
		/// <summary>
		/// Each instance is one grid row. A null record gives empty field text.
		/// </summary>
		internal class ErrorMsg {
			public string m_reason;
			public int m_recNo;
			/// <summary>
			/// Text of the source record from toFlxString(1, false), or empty when no record was
			/// given. It is joined after the reason with a tab when the grid row is added.
			/// </summary>
			public string m_recFlxString;

			public ErrorMsg (string reason, int recNo, ITRecord rec)
			{
                m_reason = reason;
                m_recNo = recNo;
                if (rec != null)
                    m_recFlxString = rec.toFlxString(1, false);
                else
                    m_recFlxString = "";
            }
		}

		/// <summary>
		/// Carries the profile and callback onto the worker thread. Its status and runCompleted
		/// fields are written there and read by the poll loop in butStart_Click.
		/// </summary>
		internal class RunProfile {
			internal IUpdateCallback m_cb;
			internal IRunProfile m_profile;
			internal string status;
			internal bool runCompleted;

			internal RunProfile(IRunProfile profile, IUpdateCallback cb )
			{
				m_cb = cb;
				m_profile = profile;
			}

			/// <summary>
			/// The flag runCompleted is the only completion signal the UI loop watches. It is set
			/// only after the task from doIt has finished, which may happen on a thread other than
			/// the one started.
			/// </summary>
			internal async void run()
			{
				// butStart_Click makes the thread STA before it starts.
				if(dlog.IsDebugEnabled) dlog.Debug("RunProfile - about to await");
				// The string doIt returns becomes the final lblStatus text after the poll loop
				// ends, replacing the last text sent through updateStatus.
				status = await m_profile.doIt(m_cb);
                if(dlog.IsDebugEnabled)dlog.Debug("RunProfile - back from await");
                runCompleted = true;
            }
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.Windows.Forms.Label lblTimeStart;
		private System.Windows.Forms.Label lblTimeStop;
		private System.Windows.Forms.NumericUpDown updnStartAt;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label lblTimeElapsed;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lblProfileName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lblSrcCon;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label lblTargCon;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label lblRead;
		private System.Windows.Forms.Label lblFiltered;
		private System.Windows.Forms.Label lblNoErr;
		private System.Windows.Forms.Button butStart;
		private System.Windows.Forms.Button butStop;
		private System.Windows.Forms.Button butOK;
		private System.Windows.Forms.Button butCancel;
		/// <summary>
		/// Reset to false on each Start, set by butStop_Click, and returned by both callback
		/// methods.
		/// </summary>
		private bool stopFlag = false;
		private C1.Win.C1FlexGrid.C1FlexGrid flxFilteredRecs;
		private System.Windows.Forms.Button butSaveCSV;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton rbutShowAll;
		private System.Windows.Forms.RadioButton rbutShowExcl;
		private System.Windows.Forms.RadioButton rbutShowNothing;
		/// <summary>
		/// Copied from the radio buttons at each Start, so changing the radio choice during a run
		/// has no effect until the next run.
		/// </summary>
		private bool m_showExcluded = false;
		private bool m_showAll = false;
		/// <summary>
		/// These counters are written by updateCallback from the worker thread and read by the poll
		/// loop and the get methods, without locking.
		/// </summary>
		private int readCnt = 0;
		private int writeCnt = 0;
		private int skippedCnt = 0;
        private int m_filteredCnt = 0;
        private int m_noMatchCnt = 0;
        private int m_multMatchCnt = 0;
        private int m_dataErrCnt = 0;
        private System.Windows.Forms.Label lblDataErr;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label lblMatchNone;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label lblMatchMult;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.Label lblSkipped;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.ImageList imageList1;
		private System.ComponentModel.IContainer components;
		private IRunProfile m_runProfile = null;
		private Label label14;
		private NumericUpDown updnRunCount;
		private IPProfileData m_runData = null;
		/// <summary>
		/// Read once in the constructor. It decides whether the CSV button is enabled after a run.
		/// </summary>
		private bool m_isLicPro = false;
        private DateTime m_start;
        private DateTime m_stop;
        private string m_profileName;
        /// <summary>
        /// Once true it stays true for the life of the dialog, so the grid header columns are never
        /// rebuilt for a later run.
        /// </summary>
        private bool filFilterInit = false;
        static log4net.ILog dlog = log4net.LogManager.GetLogger("debug." + typeof(RunDialog).FullName);
        /// <summary>
        /// Supplied by init. It must be set before the first queued record reaches the poll loop,
        /// which reads its field count and names.
        /// </summary>
        ITRecordSchema m_srcRecSchema = null;
        /// <summary>
        /// Stays null until the first Start creates it, so updateCallback can only enqueue after a
        /// Start.
        /// </summary>
        Queue errQ = null;  
        #endregion
	
		/// <summary>
		/// Sets start-at to a range of 1 to 10,000,000 with default 1, and run count to a maximum
		/// of 10,000,000 starting at 0. The grid begins with a single fixed row captioned "Row No"
		/// and "Reason".
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RunDialog));
            this.label1 = new System.Windows.Forms.Label();
            this.lblProfileName = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblSrcCon = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblTargCon = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.lblRead = new System.Windows.Forms.Label();
            this.lblFiltered = new System.Windows.Forms.Label();
            this.lblNoErr = new System.Windows.Forms.Label();
            this.lblTimeStart = new System.Windows.Forms.Label();
            this.lblTimeStop = new System.Windows.Forms.Label();
            this.lblTimeElapsed = new System.Windows.Forms.Label();
            this.flxFilteredRecs = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.butStart = new System.Windows.Forms.Button();
            this.butStop = new System.Windows.Forms.Button();
            this.butOK = new System.Windows.Forms.Button();
            this.butCancel = new System.Windows.Forms.Button();
            this.updnStartAt = new System.Windows.Forms.NumericUpDown();
            this.label13 = new System.Windows.Forms.Label();
            this.updnRunCount = new System.Windows.Forms.NumericUpDown();
            this.label14 = new System.Windows.Forms.Label();
            this.butSaveCSV = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbutShowAll = new System.Windows.Forms.RadioButton();
            this.rbutShowExcl = new System.Windows.Forms.RadioButton();
            this.rbutShowNothing = new System.Windows.Forms.RadioButton();
            this.lblDataErr = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.lblMatchNone = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.lblMatchMult = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.lblSkipped = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.flxFilteredRecs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.updnStartAt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.updnRunCount)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(15, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(95, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Profile Name";
            // 
            // lblProfileName
            // 
            this.lblProfileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblProfileName.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblProfileName.Location = new System.Drawing.Point(145, 15);
            this.lblProfileName.Name = "lblProfileName";
            this.lblProfileName.Size = new System.Drawing.Size(413, 30);
            this.lblProfileName.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(15, 55);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(110, 15);
            this.label2.TabIndex = 2;
            this.label2.Text = "Source Connector";
            // 
            // lblSrcCon
            // 
            this.lblSrcCon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSrcCon.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblSrcCon.Location = new System.Drawing.Point(145, 55);
            this.lblSrcCon.Name = "lblSrcCon";
            this.lblSrcCon.Size = new System.Drawing.Size(413, 15);
            this.lblSrcCon.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(15, 80);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(110, 15);
            this.label3.TabIndex = 4;
            this.label3.Text = "Target Connector";
            // 
            // lblTargCon
            // 
            this.lblTargCon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTargCon.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblTargCon.Location = new System.Drawing.Point(145, 80);
            this.lblTargCon.Name = "lblTargCon";
            this.lblTargCon.Size = new System.Drawing.Size(413, 15);
            this.lblTargCon.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(15, 110);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(105, 15);
            this.label4.TabIndex = 6;
            this.label4.Text = "Status";
            // 
            // lblStatus
            // 
            this.lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblStatus.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblStatus.Location = new System.Drawing.Point(145, 110);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(413, 15);
            this.lblStatus.TabIndex = 7;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(321, 140);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 15);
            this.label6.TabIndex = 9;
            this.label6.Text = "Read";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(337, 182);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(65, 15);
            this.label7.TabIndex = 10;
            this.label7.Text = "Filtered";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(321, 266);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(70, 15);
            this.label8.TabIndex = 11;
            this.label8.Text = "No Errors";
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(16, 193);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(185, 15);
            this.label9.TabIndex = 12;
            this.label9.Text = "Times";
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(26, 213);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(60, 15);
            this.label10.TabIndex = 13;
            this.label10.Text = "Started";
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(26, 233);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(65, 15);
            this.label11.TabIndex = 14;
            this.label11.Text = "Finished";
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(26, 253);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(60, 15);
            this.label12.TabIndex = 15;
            this.label12.Text = "Elapsed";
            // 
            // lblRead
            // 
            this.lblRead.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblRead.Location = new System.Drawing.Point(441, 140);
            this.lblRead.Name = "lblRead";
            this.lblRead.Size = new System.Drawing.Size(117, 15);
            this.lblRead.TabIndex = 16;
            this.lblRead.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblFiltered
            // 
            this.lblFiltered.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblFiltered.Location = new System.Drawing.Point(441, 182);
            this.lblFiltered.Name = "lblFiltered";
            this.lblFiltered.Size = new System.Drawing.Size(117, 15);
            this.lblFiltered.TabIndex = 17;
            this.lblFiltered.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblNoErr
            // 
            this.lblNoErr.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblNoErr.Location = new System.Drawing.Point(441, 266);
            this.lblNoErr.Name = "lblNoErr";
            this.lblNoErr.Size = new System.Drawing.Size(117, 15);
            this.lblNoErr.TabIndex = 18;
            this.lblNoErr.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblTimeStart
            // 
            this.lblTimeStart.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblTimeStart.Location = new System.Drawing.Point(101, 213);
            this.lblTimeStart.Name = "lblTimeStart";
            this.lblTimeStart.Size = new System.Drawing.Size(130, 15);
            this.lblTimeStart.TabIndex = 19;
            this.lblTimeStart.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblTimeStop
            // 
            this.lblTimeStop.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblTimeStop.Location = new System.Drawing.Point(101, 233);
            this.lblTimeStop.Name = "lblTimeStop";
            this.lblTimeStop.Size = new System.Drawing.Size(130, 15);
            this.lblTimeStop.TabIndex = 20;
            this.lblTimeStop.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblTimeElapsed
            // 
            this.lblTimeElapsed.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblTimeElapsed.Location = new System.Drawing.Point(101, 253);
            this.lblTimeElapsed.Name = "lblTimeElapsed";
            this.lblTimeElapsed.Size = new System.Drawing.Size(130, 15);
            this.lblTimeElapsed.TabIndex = 21;
            this.lblTimeElapsed.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // flxFilteredRecs
            // 
            this.flxFilteredRecs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flxFilteredRecs.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.flxFilteredRecs.ColumnInfo = "10,1,0,0,0,100,Columns:0{Caption:\"Row No\";}\t1{Caption:\"Reason\";}\t";
            this.flxFilteredRecs.Location = new System.Drawing.Point(10, 338);
            this.flxFilteredRecs.Name = "flxFilteredRecs";
            this.flxFilteredRecs.Rows.Count = 1;
            this.flxFilteredRecs.Rows.DefaultSize = 20;
            this.flxFilteredRecs.Size = new System.Drawing.Size(563, 204);
            this.flxFilteredRecs.StyleInfo = resources.GetString("flxFilteredRecs.StyleInfo");
            this.flxFilteredRecs.TabIndex = 22;
            // 
            // butStart
            // 
            this.butStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.butStart.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.butStart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butStart.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.butStart.ImageKey = "media_play.png";
            this.butStart.ImageList = this.imageList1;
            this.butStart.Location = new System.Drawing.Point(15, 552);
            this.butStart.Name = "butStart";
            this.butStart.Size = new System.Drawing.Size(80, 25);
            this.butStart.TabIndex = 6;
            this.butStart.Text = "Start";
            this.butStart.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.butStart.Click += new System.EventHandler(this.butStart_Click);
            // 
            // butStop
            // 
            this.butStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.butStop.Enabled = false;
            this.butStop.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.butStop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butStop.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.butStop.ImageKey = "media_stop_red.png";
            this.butStop.ImageList = this.imageList1;
            this.butStop.Location = new System.Drawing.Point(104, 552);
            this.butStop.Name = "butStop";
            this.butStop.Size = new System.Drawing.Size(80, 25);
            this.butStop.TabIndex = 7;
            this.butStop.Text = "Stop";
            this.butStop.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.butStop.Click += new System.EventHandler(this.butStop_Click);
            // 
            // butOK
            // 
            this.butOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.butOK.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.butOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butOK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.butOK.ImageKey = "check2.png";
            this.butOK.ImageList = this.imageList1;
            this.butOK.Location = new System.Drawing.Point(412, 552);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(60, 25);
            this.butOK.TabIndex = 9;
            this.butOK.Text = "OK";
            this.butOK.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // butCancel
            // 
            this.butCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.butCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.butCancel.ImageKey = "delete2.png";
            this.butCancel.ImageList = this.imageList1;
            this.butCancel.Location = new System.Drawing.Point(488, 552);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(85, 25);
            this.butCancel.TabIndex = 10;
            this.butCancel.Text = "Cancel";
            this.butCancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // updnStartAt
            // 
            this.updnStartAt.Location = new System.Drawing.Point(181, 138);
            this.updnStartAt.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this.updnStartAt.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updnStartAt.Name = "updnStartAt";
            this.updnStartAt.Size = new System.Drawing.Size(105, 23);
            this.updnStartAt.TabIndex = 1;
            this.updnStartAt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.updnStartAt.ThousandsSeparator = true;
            this.updnStartAt.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(15, 140);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(125, 15);
            this.label13.TabIndex = 29;
            this.label13.Text = "(PRO) Start at record: ";
            // 
            // updnRunCount
            // 
            this.updnRunCount.Location = new System.Drawing.Point(181, 165);
            this.updnRunCount.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this.updnRunCount.Name = "updnRunCount";
            this.updnRunCount.Size = new System.Drawing.Size(105, 23);
            this.updnRunCount.TabIndex = 2;
            this.updnRunCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(16, 166);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(155, 15);
            this.label14.TabIndex = 31;
            this.label14.Text = "Number to process (0 = all)";
            // 
            // butSaveCSV
            // 
            this.butSaveCSV.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.butSaveCSV.Enabled = false;
            this.butSaveCSV.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.butSaveCSV.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butSaveCSV.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.butSaveCSV.ImageIndex = 2;
            this.butSaveCSV.ImageList = this.imageList1;
            this.butSaveCSV.Location = new System.Drawing.Point(201, 552);
            this.butSaveCSV.Name = "butSaveCSV";
            this.butSaveCSV.Size = new System.Drawing.Size(164, 25);
            this.butSaveCSV.TabIndex = 8;
            this.butSaveCSV.Text = "(PRO) Save grid to CSV";
            this.butSaveCSV.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.butSaveCSV.UseVisualStyleBackColor = true;
            this.butSaveCSV.Click += new System.EventHandler(this.butSaveCSV_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbutShowAll);
            this.groupBox1.Controls.Add(this.rbutShowExcl);
            this.groupBox1.Controls.Add(this.rbutShowNothing);
            this.groupBox1.Location = new System.Drawing.Point(10, 289);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(378, 45);
            this.groupBox1.TabIndex = 33;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Show in grid";
            // 
            // rbutShowAll
            // 
            this.rbutShowAll.AutoSize = true;
            this.rbutShowAll.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbutShowAll.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.rbutShowAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbutShowAll.Location = new System.Drawing.Point(268, 16);
            this.rbutShowAll.Name = "rbutShowAll";
            this.rbutShowAll.Size = new System.Drawing.Size(80, 19);
            this.rbutShowAll.TabIndex = 5;
            this.rbutShowAll.TabStop = true;
            this.rbutShowAll.Text = "All records";
            this.rbutShowAll.UseVisualStyleBackColor = true;
            // 
            // rbutShowExcl
            // 
            this.rbutShowExcl.AutoSize = true;
            this.rbutShowExcl.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbutShowExcl.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbutShowExcl.Location = new System.Drawing.Point(111, 16);
            this.rbutShowExcl.Name = "rbutShowExcl";
            this.rbutShowExcl.Size = new System.Drawing.Size(113, 19);
            this.rbutShowExcl.TabIndex = 4;
            this.rbutShowExcl.TabStop = true;
            this.rbutShowExcl.Text = "Excluded records";
            this.rbutShowExcl.UseVisualStyleBackColor = true;
            // 
            // rbutShowNothing
            // 
            this.rbutShowNothing.AutoSize = true;
            this.rbutShowNothing.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbutShowNothing.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbutShowNothing.Location = new System.Drawing.Point(16, 16);
            this.rbutShowNothing.Name = "rbutShowNothing";
            this.rbutShowNothing.Size = new System.Drawing.Size(68, 19);
            this.rbutShowNothing.TabIndex = 3;
            this.rbutShowNothing.TabStop = true;
            this.rbutShowNothing.Text = "Nothing";
            this.rbutShowNothing.UseVisualStyleBackColor = true;
            // 
            // lblDataErr
            // 
            this.lblDataErr.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblDataErr.Location = new System.Drawing.Point(441, 203);
            this.lblDataErr.Name = "lblDataErr";
            this.lblDataErr.Size = new System.Drawing.Size(117, 15);
            this.lblDataErr.TabIndex = 35;
            this.lblDataErr.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(337, 203);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(65, 15);
            this.label16.TabIndex = 34;
            this.label16.Text = "Data Error";
            // 
            // lblMatchNone
            // 
            this.lblMatchNone.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblMatchNone.Location = new System.Drawing.Point(441, 224);
            this.lblMatchNone.Name = "lblMatchNone";
            this.lblMatchNone.Size = new System.Drawing.Size(117, 15);
            this.lblMatchNone.TabIndex = 37;
            this.lblMatchNone.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(337, 224);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(65, 15);
            this.label17.TabIndex = 36;
            this.label17.Text = "No Match";
            // 
            // lblMatchMult
            // 
            this.lblMatchMult.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblMatchMult.Location = new System.Drawing.Point(441, 245);
            this.lblMatchMult.Name = "lblMatchMult";
            this.lblMatchMult.Size = new System.Drawing.Size(117, 15);
            this.lblMatchMult.TabIndex = 39;
            this.lblMatchMult.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(337, 245);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(98, 15);
            this.label19.TabIndex = 38;
            this.label19.Text = "Multiple Match";
            // 
            // lblSkipped
            // 
            this.lblSkipped.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblSkipped.Location = new System.Drawing.Point(441, 161);
            this.lblSkipped.Name = "lblSkipped";
            this.lblSkipped.Size = new System.Drawing.Size(117, 15);
            this.lblSkipped.TabIndex = 41;
            this.lblSkipped.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(337, 161);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(65, 15);
            this.label18.TabIndex = 40;
            this.label18.Text = "Skipped";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "check2.png");
            this.imageList1.Images.SetKeyName(1, "delete2.png");
            this.imageList1.Images.SetKeyName(2, "disk_blue.png");
            this.imageList1.Images.SetKeyName(3, "media_play.png");
            this.imageList1.Images.SetKeyName(4, "media_stop_red.png");
            // 
            // RunDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 16);
            this.ClientSize = new System.Drawing.Size(580, 588);
            this.Controls.Add(this.lblSkipped);
            this.Controls.Add(this.label18);
            this.Controls.Add(this.lblMatchMult);
            this.Controls.Add(this.label19);
            this.Controls.Add(this.lblMatchNone);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.lblDataErr);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.butSaveCSV);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.updnRunCount);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.updnStartAt);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.butStop);
            this.Controls.Add(this.butStart);
            this.Controls.Add(this.flxFilteredRecs);
            this.Controls.Add(this.lblTimeElapsed);
            this.Controls.Add(this.lblTimeStop);
            this.Controls.Add(this.lblTimeStart);
            this.Controls.Add(this.lblNoErr);
            this.Controls.Add(this.lblFiltered);
            this.Controls.Add(this.lblRead);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.lblTargCon);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lblSrcCon);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblProfileName);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "RunDialog";
            this.Tag = "CSH:run_dialogue";
            this.Text = "Profile Run Status";
            ((System.ComponentModel.ISupportInitialize)(this.flxFilteredRecs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.updnStartAt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.updnRunCount)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

		}
		/// <summary>
		/// Written by updateStatus on the worker thread and copied into lblStatus on each poll.
		/// </summary>
		private string callbackStatus = "";

		public RunDialog(IRunProfile runProfile, IPProfileData runData, string profileName)
		{
			InitializeComponent();


            Icon = InaportGUIJS.getHandle().getIcon();

            m_runProfile = runProfile;
            m_runData = runData;
            // The profile gets its data and name here, before any Start, so each run uses the same
            // data object that butStart_Click updates with start-at and run count.
            m_runProfile.setProfileData(runData, profileName);

            // The radio button and the flag are set together so the default mode, excluded
            // records, agrees before the first Start.
            rbutShowExcl.Checked = true;
			m_showExcluded = true;

            // The license check is made only once, when the dialog is built.
            IPLicenseMgr licMgr =  IPLicenseMgr.getLicenseMgr(null);
			m_isLicPro = licMgr.isLicPro();
            m_profileName = profileName;
			lblProfileName.Text = profileName;
			lblSrcCon.Text =  runData.getSrcConnectorName();
			lblTargCon.Text =  runData.getTargConnectorName();

			// Every count label starts at "0". m_start still has 0 ticks here, so the elapsed
			// label stays blank.
			updateCntLabels( 0, 0, 0, 0, 0, 0, 0);
        }   // end constructor

        /**
        * Clean up any resources being used.
        */
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /**
        * Initializes this dialogue instance with the source record schema.
        * @param   recSchema  parse result - parsed source rec layout
        */
        public void init(ITRecordSchema recSchema)
        {
            // This should be called before the dialog is shown, because the grid header is built
            // from this schema during the first run.
            m_srcRecSchema = recSchema;
        }

		/**
		* This method is called by running thread to update counts and queue records for the grid.
		* @return isStopping return false normally or true if the run has been stopped
		*/
        public bool updateCallback(int recNo, int readCnt, int writeCnt, int skippedCnt, int filteredCnt, int dataErrCnt,
                int noMatchCnt, int multMatchCnt , string reason, ITRecord srcRec)
        {
            // Each call overwrites all counts with the profile's running totals rather than adding
            // to them.
            this.readCnt = readCnt;
            this.writeCnt = writeCnt;
            this.skippedCnt = skippedCnt;
            m_filteredCnt = filteredCnt;
            
            m_dataErrCnt = dataErrCnt;
            m_noMatchCnt = noMatchCnt;
            m_multMatchCnt = multMatchCnt;

            // Only records the chosen grid mode wants are queued, so "Nothing" queues none. A
            // reason of "OK" marks a record that was not excluded.
            if (m_showAll || (m_showExcluded && !reason.Equals("OK")))
			{
				// The quotes become part of the stored reason, so they appear in the grid and in
				// the saved CSV.
				reason = "\"" + reason + "\"";
                ErrorMsg error = new ErrorMsg(reason, recNo, srcRec);
                // This runs on the worker thread while the poll loop dequeues on the UI thread, so
                // both sides lock the same SyncRoot.
                lock (errQ.SyncRoot) {
					errQ.Enqueue(error);
				}
            }
			// Returning stopFlag is the only way a Stop click reaches the running profile.
			return stopFlag;
		}	// end updateCallback

        /**
        * This method is called to update the current status from the running profile
        * @param   status current processing status text from profile
        * @return isStopping return false normally or true if the run has been stopped
        */
        public bool updateStatus(string status)
        {
            // This is called from the worker thread, so the text is only stored here. The poll
            // loop copies it into lblStatus.
            callbackStatus = status;
            return stopFlag;
        }	// end updateStatus

		/// <summary>
		/// writeCnt is shown in the "No Errors" label.
		/// </summary>
		private void updateCntLabels( int readCnt, int writeCnt, int skippedCnt, int filteredCnt, int dataErrCnt, int noMatchCnt, int multMatchCnt)
		{
			lblRead.Text = System.Convert.ToString( readCnt);
			lblSkipped.Text = System.Convert.ToString(skippedCnt);
			lblFiltered.Text = System.Convert.ToString(filteredCnt);
            lblNoErr.Text = System.Convert.ToString( writeCnt);
            lblDataErr.Text = System.Convert.ToString(dataErrCnt);
            lblMatchNone.Text = System.Convert.ToString(noMatchCnt);
            lblMatchMult.Text = System.Convert.ToString(multMatchCnt);

            // A default DateTime has 0 ticks, so the elapsed label is left alone until the first
            // Start sets m_start.
            if (m_start.Ticks > 0) {
                // For example, 3725.4 seconds gives "1h 02m 05.400". Days are shown only when
                // nonzero and have no space after the "d".
                TimeSpan span = new TimeSpan(System.DateTime.Now.Ticks - m_start.Ticks);

                StringBuilder spanSb = new StringBuilder();

                if (span.Days > 0) { spanSb.Append(span.Days.ToString("0")+"d"); }
                if (span.Hours > 0) { spanSb.Append(span.Hours.ToString("0") + "h "); }

                spanSb.Append(span.Minutes.ToString("00") + "m ");
                spanSb.Append(span.Seconds.ToString("00") + ".");
                spanSb.Append(span.Milliseconds.ToString("0"));

                lblTimeElapsed.Text = spanSb.ToString();
            }
        }   // end updateCntLabels

        /**
		* This method is called by Start button.
		* Runs the profile in a separate thread; on completion, displays counts and times.
		* @param sender the Start button
		* @param e Event object  
		*/
		private void butStart_Click(object sender, System.EventArgs e)
		{
            // Each run gets a new synchronized queue, so entries left from an earlier run are
            // never shown.
            errQ = new Queue(30);
            // The synchronized wrapper makes single calls atomic. Sequences such as checking Count
            // and then calling Dequeue still need the SyncRoot lock used by both sides.
            errQ = Queue.Synchronized(errQ);

			stopFlag = false;
            // The buttons are disabled because DoEvents in the poll loop would otherwise let
            // Start, OK or Cancel be clicked again while this handler is still running.
            butStart.Enabled = false;
            butStop.Enabled = true;
            butSaveCSV.Enabled = false;
            butOK.Enabled = false;
            butCancel.Enabled = false;

            readCnt = 0;
			writeCnt = 0;
			skippedCnt = 0;
            m_filteredCnt = 0;
            m_dataErrCnt = 0;
            m_noMatchCnt = 0;
            m_multMatchCnt = 0;
            // The grid mode is taken here, so updateCallback filters by the choice made when Start
            // was clicked.
            m_showExcluded = rbutShowExcl.Checked;
			m_showAll = rbutShowAll.Checked;

			updateCntLabels( readCnt, writeCnt, skippedCnt, m_filteredCnt, m_dataErrCnt, m_noMatchCnt, m_multMatchCnt);

            lblTimeStop.Text = "";
			lblTimeElapsed.Text = "";

			// This clears the rows of the previous run and keeps the header row 0.
			flxFilteredRecs.Rows.Count = 1;
			lblStatus.ForeColor = Color.Black;
			lblStatus.Text = "Profile running ...";

            m_start = System.DateTime.Now;
            lblTimeStart.Text = m_start.ToString("ddd   HH:mm:ss");
			// Start-at cannot go below 1. A run count of 0 means all records, as the label states.
			m_runData.setStartAt(System.Decimal.ToInt32(updnStartAt.Value));
			m_runData.setRunCount(System.Decimal.ToInt32(updnRunCount.Value));

			RunProfile runMbr = new RunProfile( m_runProfile, this);
			// Because run is async void, the thread may finish at its first await while doIt keeps
			// going. The loop below therefore waits on runCompleted and not on the thread.
			Thread runThread = new Thread(runMbr.run);
            runThread.SetApartmentState(ApartmentState.STA);
            runThread.Start();

            if(dlog.IsDebugEnabled)dlog.DebugFormat("butStart_Click: runThread started IsAlive = {0}", runThread.IsAlive);

            // This handler does not return until the run completes. It polls once a second and
            // calls DoEvents so the Stop click and repaints are still processed on the UI thread.
            lock (this) {
			while( !runMbr.runCompleted){
                Thread.Sleep(1000);

                if (this.m_showAll || this.m_showExcluded) {
                    lock (errQ.SyncRoot) {
                        if (errQ.Count > 0) {
                            // The header is built only once per dialog instance, because
                            // filFilterInit is never reset. init() must have supplied the schema
                            // before the first queued record is seen here.
                            if (this.filFilterInit == false) {
                                // The field count is read with the same arguments, 1 and false,
                                // that ErrorMsg passes to toFlxString, so the header width matches
                                // the record text.
                                int noFields = m_srcRecSchema.getNoFields(1, false);
                                flxFilteredRecs.Rows.Count = 1;
                                // Columns 0 and 1 hold the row number and the reason, so the
                                // source fields start at column 2.
                                flxFilteredRecs.Cols.Count = noFields + 2;
                                int j = 2;
                                int i = 1;
                                IEnumerator fldEnum = this.m_srcRecSchema.GetEnumeratorById();
                                while (fldEnum.MoveNext()) {
                                    ITFieldSchema fldSch = (ITFieldSchema)fldEnum.Current;
                                    string txt = fldSch.getProgFieldName();
                                    // Header names are written across row 0 from column 2, in the
                                    // order the schema's id enumerator returns them.
                                    flxFilteredRecs.SetData(0, j, txt);
                                    ++j;
                                    ++i;
                                }
                                filFilterInit = true;
                            }
                            while (errQ.Count > 0) {
                                ErrorMsg error = (ErrorMsg)errQ.Dequeue();
                                // In excluded mode, updateCallback has already queued only records
                                // whose reason was not "OK", so this test mainly matters when all
                                // records are shown.
                                if (m_showAll || !error.m_reason.Equals("OK", StringComparison.OrdinalIgnoreCase)) {
                                    // AddItem splits the string on tabs, one part per column.
                                    // recNo is shown plus one, so recNo 0 appears as row 1.
                                    flxFilteredRecs.AddItem((error.m_recNo + 1).ToString() + "\t" + error.m_reason + "\t" + error.m_recFlxString);
                                }
                            }
                        }
                    }   // end lock
                }   // end if showall or showexclude

                // The status and counts shown lag the worker by up to the one-second sleep.
                lblStatus.Text = this.callbackStatus;
				this.updateCntLabels( readCnt, writeCnt, skippedCnt, m_filteredCnt, m_dataErrCnt, m_noMatchCnt, m_multMatchCnt);

                System.Windows.Forms.Application.DoEvents();
            }
            }
            if(dlog.IsDebugEnabled)dlog.DebugFormat("butStart_Click: runThread exited loop");

            m_stop = System.DateTime.Now;
            lblTimeStop.Text =  m_stop.ToString("ddd   HH:mm:ss");
			this.updateCntLabels( readCnt, writeCnt, skippedCnt, m_filteredCnt, m_dataErrCnt, m_noMatchCnt, m_multMatchCnt);
			// readCnt is checked below after this copy, so a run that read nothing ends with the
			// doIt result in red.
			lblStatus.Text = runMbr.status;

            // This drains entries queued after the last poll, so the grid holds every record the
            // callback accepted.
            if (m_showAll || m_showExcluded) {
                // Rows queued between the last poll and completion are added here. This drain adds
                // every entry without testing the reason.
                while (errQ.Count > 0) {
                    ErrorMsg error = (ErrorMsg)errQ.Dequeue();
                    flxFilteredRecs.AddItem((error.m_recNo + 1).ToString() + "\t" + error.m_reason + "\t" + error.m_recFlxString);
                }
            }

            // Elapsed time is stop minus start. Milliseconds are formatted "00" here but "0" in
            // updateCntLabels, so 65.007 seconds shows "01m 05.07" at the end and "01m 05.7"
            // during the run.
            TimeSpan span = new TimeSpan( m_stop.Ticks - m_start.Ticks);

            StringBuilder spanSb = new StringBuilder();

            if (span.Days > 0) { spanSb.Append(span.Days.ToString("0") + "d"); }
            if (span.Hours > 0) { spanSb.Append(span.Hours.ToString("0") + "h "); }

            spanSb.Append(span.Minutes.ToString("00") + "m ");
            spanSb.Append(span.Seconds.ToString("00")+ ".");
            spanSb.Append(span.Milliseconds.ToString("00"));

            lblTimeElapsed.Text = spanSb.ToString();
            
			// When no record was read, the final status is shown in red.
			if( this.readCnt == 0){
				lblStatus.ForeColor = Color.Red;
			}
			butStop.Enabled = false;
			butOK.Enabled = true;
			butCancel.Enabled = true;
			butStart.Enabled = true;
			// Saving to CSV is offered only with a pro license, and only after a run has finished.
			if( m_isLicPro){
				butSaveCSV.Enabled = true;
			}
		}	// end butStart_Click

		/**
		* This method returns the actual record read count back to the calling
		* function when the close button is clicked.
		* @return no of records read from source table.
		*/
		public int getReadCnt()
		{
			// Returns the last total the profile reported, which is 0 if no run was started.
			return this.readCnt;
		}	// end getReadCnt

		/**
		* This method returns the skipped count back to the calling
		* function when the close button is clicked.
		* @return no of records skipped.
		*/
		public int getFilCnt()
		{
			// Returns the skipped count, not the filtered count kept in m_filteredCnt.
			return this.skippedCnt;
		}	// end getFilCnt

		/**
		* This method returns the actual record write count back to the calling
		* function when the close button is clicked.
		* @return no of records written to target table.
		*/
		public int getWriteCnt()
		{
			// The written count is the same value shown in the "No Errors" label.
			return this.writeCnt;
		}	// end getWriteCnt



		/**
		* This method is called by Stop button and flags the running profile to stop.
		* @param sender the Stop button
		* @param e Event object  
		*/
		private void butStop_Click(object sender, System.EventArgs e)
		{
			// The worker sees this only on its next updateCallback or updateStatus call.
			this.stopFlag = true;
		}	// end butStop_Click

		/// <summary>
		/// No code is needed here: the DialogResult set on this button in InitializeComponent
		/// closes the form when it is shown with ShowDialog.
		/// </summary>
		private void butOK_Click(object sender, System.EventArgs e)
		{
        }

		/// <summary>
		/// As with OK, the button's DialogResult of Cancel does the closing. The caller can still
		/// read the counts afterwards through the get methods.
		/// </summary>
		private void butCancel_Click(object sender, System.EventArgs e)
		{
        }

		private void butSaveCSV_Click(object sender, System.EventArgs e)
		{
            // The dialog opens in the last data directory and suggests the profile name followed
            // by "_excl.csv", whatever grid mode was used.
            string savefile = InaportGUIJS.saveFile("Grid CSV file name", IPConfigData.getIPConfigData().getUIData().getLastDataDir(),
                "csv", "CSV files (*.csv)|*.csv|All files (*.*)|*.*", this.m_profileName + "_excl.csv");
            // A null result skips saving and shows no message.
            if (savefile != null) {
                // IncludeFixed writes the header row as well, so the field names appear in the
                // file.
                flxFilteredRecs.SaveGrid(savefile, FileFormatEnum.TextComma, FileFlags.IncludeFixed);
                System.Windows.Forms.MessageBox.Show("Grid contents saved to " + savefile, "Inaport",
                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
    }	// end RunDialog class
}	// end namespace
