namespace FacebookGrowler
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox cbStartMinimized;
        private System.Windows.Forms.CheckBox cbNewsFeed;
        private System.Windows.Forms.CheckBox cbMessages;
        private System.Windows.Forms.CheckBox cbWallPosts;
        private System.Windows.Forms.CheckBox cbFriendRequests;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.TextBox txtServerAddress;
        private System.Windows.Forms.TextBox txtServerPassword;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtServerPort;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox cbIncludeTime;
        private System.Windows.Forms.CheckBox cbNotifications;
        private System.Windows.Forms.CheckBox cbPokes;
        private System.Windows.Forms.CheckBox cbEvents;
        private System.Windows.Forms.CheckBox cbCheckUpdates;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.CheckBox cbLoggingEnabled;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.CheckBox cbAutoStart;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem restoreToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.CheckBox cbGrowlFriendRequestsOnStartup;
        private System.Windows.Forms.CheckBox cbGrowlFbNotificationsOnStartup;
        private System.Windows.Forms.Label lblFacebookConnected;
        private System.Windows.Forms.Button btnLoginLogout;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.cbStartMinimized = new System.Windows.Forms.CheckBox();
            this.cbNewsFeed = new System.Windows.Forms.CheckBox();
            this.cbMessages = new System.Windows.Forms.CheckBox();
            this.cbWallPosts = new System.Windows.Forms.CheckBox();
            this.cbFriendRequests = new System.Windows.Forms.CheckBox();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.txtServerAddress = new System.Windows.Forms.TextBox();
            this.txtServerPassword = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtServerPort = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbIncludeTime = new System.Windows.Forms.CheckBox();
            this.cbNotifications = new System.Windows.Forms.CheckBox();
            this.cbPokes = new System.Windows.Forms.CheckBox();
            this.cbEvents = new System.Windows.Forms.CheckBox();
            this.cbCheckUpdates = new System.Windows.Forms.CheckBox();
            this.button2 = new System.Windows.Forms.Button();
            this.cbLoggingEnabled = new System.Windows.Forms.CheckBox();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.restoreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cbAutoStart = new System.Windows.Forms.CheckBox();
            this.lblVersion = new System.Windows.Forms.Label();
            this.cbGrowlFriendRequestsOnStartup = new System.Windows.Forms.CheckBox();
            this.cbGrowlFbNotificationsOnStartup = new System.Windows.Forms.CheckBox();
            this.lblFacebookConnected = new System.Windows.Forms.Label();
            this.btnLoginLogout = new System.Windows.Forms.Button();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbStartMinimized
            // 
            this.cbStartMinimized.AutoSize = true;
            this.cbStartMinimized.Location = new System.Drawing.Point(16, 269);
            this.cbStartMinimized.Name = "cbStartMinimized";
            this.cbStartMinimized.Size = new System.Drawing.Size(97, 17);
            this.cbStartMinimized.TabIndex = 1;
            this.cbStartMinimized.Text = "Start Minimized";
            this.cbStartMinimized.UseVisualStyleBackColor = true;
            this.cbStartMinimized.CheckedChanged += new System.EventHandler(this.cbStartMinimized_CheckedChanged);
            // 
            // cbNewsFeed
            // 
            this.cbNewsFeed.AutoSize = true;
            this.cbNewsFeed.Location = new System.Drawing.Point(16, 48);
            this.cbNewsFeed.Name = "cbNewsFeed";
            this.cbNewsFeed.Size = new System.Drawing.Size(80, 17);
            this.cbNewsFeed.TabIndex = 4;
            this.cbNewsFeed.Text = "News Feed";
            this.cbNewsFeed.UseVisualStyleBackColor = true;
            this.cbNewsFeed.CheckStateChanged += new System.EventHandler(this.cbNewsFeed_CheckStateChanged);
            // 
            // cbMessages
            // 
            this.cbMessages.AutoSize = true;
            this.cbMessages.Location = new System.Drawing.Point(16, 72);
            this.cbMessages.Name = "cbMessages";
            this.cbMessages.Size = new System.Drawing.Size(113, 17);
            this.cbMessages.TabIndex = 5;
            this.cbMessages.Text = "Messages && Chats";
            this.cbMessages.UseVisualStyleBackColor = true;
            this.cbMessages.CheckedChanged += new System.EventHandler(this.cbMessages_CheckedChanged);
            // 
            // cbWallPosts
            // 
            this.cbWallPosts.AutoSize = true;
            this.cbWallPosts.Location = new System.Drawing.Point(16, 96);
            this.cbWallPosts.Name = "cbWallPosts";
            this.cbWallPosts.Size = new System.Drawing.Size(76, 17);
            this.cbWallPosts.TabIndex = 6;
            this.cbWallPosts.Text = "Wall Posts";
            this.cbWallPosts.UseVisualStyleBackColor = true;
            this.cbWallPosts.CheckedChanged += new System.EventHandler(this.cbWallPosts_CheckedChanged);
            // 
            // cbFriendRequests
            // 
            this.cbFriendRequests.AutoSize = true;
            this.cbFriendRequests.Location = new System.Drawing.Point(16, 120);
            this.cbFriendRequests.Name = "cbFriendRequests";
            this.cbFriendRequests.Size = new System.Drawing.Size(103, 17);
            this.cbFriendRequests.TabIndex = 7;
            this.cbFriendRequests.Text = "Friend Requests";
            this.cbFriendRequests.UseVisualStyleBackColor = true;
            this.cbFriendRequests.CheckedChanged += new System.EventHandler(this.cbFriendRequests_CheckedChanged);
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.LinkArea = new System.Windows.Forms.LinkArea(8, 58);
            this.linkLabel1.Location = new System.Drawing.Point(13, 417);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(306, 17);
            this.linkLabel1.TabIndex = 9;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Logout: http://www.facebook.com/settings/?tab=applications";
            this.linkLabel1.UseCompatibleTextRendering = true;
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // txtServerAddress
            // 
            this.txtServerAddress.Location = new System.Drawing.Point(167, 48);
            this.txtServerAddress.Name = "txtServerAddress";
            this.txtServerAddress.Size = new System.Drawing.Size(146, 20);
            this.txtServerAddress.TabIndex = 10;
            this.txtServerAddress.TextChanged += new System.EventHandler(this.txtServerAddress_TextChanged);
            // 
            // txtServerPassword
            // 
            this.txtServerPassword.Location = new System.Drawing.Point(167, 94);
            this.txtServerPassword.Name = "txtServerPassword";
            this.txtServerPassword.Size = new System.Drawing.Size(146, 20);
            this.txtServerPassword.TabIndex = 11;
            this.txtServerPassword.TextChanged += new System.EventHandler(this.txtServerPassword_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(164, 31);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(109, 13);
            this.label2.TabIndex = 12;
            this.label2.Text = "Growl Server Address";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(164, 76);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(117, 13);
            this.label3.TabIndex = 13;
            this.label3.Text = "Growl Server Password";
            // 
            // txtServerPort
            // 
            this.txtServerPort.Location = new System.Drawing.Point(167, 141);
            this.txtServerPort.Name = "txtServerPort";
            this.txtServerPort.Size = new System.Drawing.Size(146, 20);
            this.txtServerPort.TabIndex = 14;
            this.txtServerPort.TextChanged += new System.EventHandler(this.txtServerPort_TextChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(164, 124);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(90, 13);
            this.label4.TabIndex = 15;
            this.label4.Text = "Growl Server Port";
            // 
            // cbIncludeTime
            // 
            this.cbIncludeTime.AutoSize = true;
            this.cbIncludeTime.Location = new System.Drawing.Point(16, 315);
            this.cbIncludeTime.Name = "cbIncludeTime";
            this.cbIncludeTime.Size = new System.Drawing.Size(167, 17);
            this.cbIncludeTime.TabIndex = 16;
            this.cbIncludeTime.Text = "Include time in notification title";
            this.cbIncludeTime.UseVisualStyleBackColor = true;
            this.cbIncludeTime.CheckedChanged += new System.EventHandler(this.cbIncludeTime_CheckedChanged);
            // 
            // cbNotifications
            // 
            this.cbNotifications.AutoSize = true;
            this.cbNotifications.Location = new System.Drawing.Point(16, 143);
            this.cbNotifications.Name = "cbNotifications";
            this.cbNotifications.Size = new System.Drawing.Size(84, 17);
            this.cbNotifications.TabIndex = 17;
            this.cbNotifications.Text = "Notifications";
            this.cbNotifications.UseVisualStyleBackColor = true;
            this.cbNotifications.CheckedChanged += new System.EventHandler(this.cbNotifications_CheckedChanged);
            // 
            // cbPokes
            // 
            this.cbPokes.AutoSize = true;
            this.cbPokes.Location = new System.Drawing.Point(16, 166);
            this.cbPokes.Name = "cbPokes";
            this.cbPokes.Size = new System.Drawing.Size(56, 17);
            this.cbPokes.TabIndex = 18;
            this.cbPokes.Text = "Pokes";
            this.cbPokes.UseVisualStyleBackColor = true;
            this.cbPokes.CheckedChanged += new System.EventHandler(this.cbPokes_CheckedChanged);
            // 
            // cbEvents
            // 
            this.cbEvents.AutoSize = true;
            this.cbEvents.Enabled = false;
            this.cbEvents.Location = new System.Drawing.Point(16, 189);
            this.cbEvents.Name = "cbEvents";
            this.cbEvents.Size = new System.Drawing.Size(59, 17);
            this.cbEvents.TabIndex = 19;
            this.cbEvents.Text = "Events";
            this.cbEvents.UseVisualStyleBackColor = true;
            this.cbEvents.CheckedChanged += new System.EventHandler(this.cbEvents_CheckedChanged);
            // 
            // cbCheckUpdates
            // 
            this.cbCheckUpdates.AutoSize = true;
            this.cbCheckUpdates.Location = new System.Drawing.Point(16, 292);
            this.cbCheckUpdates.Name = "cbCheckUpdates";
            this.cbCheckUpdates.Size = new System.Drawing.Size(318, 17);
            this.cbCheckUpdates.TabIndex = 20;
            this.cbCheckUpdates.Text = "Automatically check for FacebookGrowler application updates";
            this.cbCheckUpdates.UseVisualStyleBackColor = true;
            this.cbCheckUpdates.CheckedChanged += new System.EventHandler(this.cbCheckUpdates_CheckedChanged);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(183, 179);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(114, 39);
            this.button2.TabIndex = 21;
            this.button2.Text = "Save all Settings";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // cbLoggingEnabled
            // 
            this.cbLoggingEnabled.AutoSize = true;
            this.cbLoggingEnabled.Location = new System.Drawing.Point(16, 384);
            this.cbLoggingEnabled.Name = "cbLoggingEnabled";
            this.cbLoggingEnabled.Size = new System.Drawing.Size(106, 17);
            this.cbLoggingEnabled.TabIndex = 22;
            this.cbLoggingEnabled.Text = "Logging Enabled";
            this.cbLoggingEnabled.UseVisualStyleBackColor = true;
            this.cbLoggingEnabled.CheckedChanged += new System.EventHandler(this.cbLoggingEnabled_CheckedChanged);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.BalloonTipText = "FacebookGrowler";
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "Facebook Growler";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.restoreToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(114, 48);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // restoreToolStripMenuItem
            // 
            this.restoreToolStripMenuItem.Name = "restoreToolStripMenuItem";
            this.restoreToolStripMenuItem.Size = new System.Drawing.Size(113, 22);
            this.restoreToolStripMenuItem.Text = "Restore";
            this.restoreToolStripMenuItem.Click += new System.EventHandler(this.restoreToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(113, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // cbAutoStart
            // 
            this.cbAutoStart.AutoSize = true;
            this.cbAutoStart.Location = new System.Drawing.Point(16, 246);
            this.cbAutoStart.Name = "cbAutoStart";
            this.cbAutoStart.Size = new System.Drawing.Size(139, 17);
            this.cbAutoStart.TabIndex = 24;
            this.cbAutoStart.Text = "AutoStart with Windows";
            this.cbAutoStart.UseVisualStyleBackColor = true;
            this.cbAutoStart.CheckedChanged += new System.EventHandler(this.cbAutoStart_CheckedChanged);
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new System.Drawing.Point(13, 9);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(35, 13);
            this.lblVersion.TabIndex = 25;
            this.lblVersion.Text = "label1";
            // 
            // cbGrowlFriendRequestsOnStartup
            // 
            this.cbGrowlFriendRequestsOnStartup.AutoSize = true;
            this.cbGrowlFriendRequestsOnStartup.Location = new System.Drawing.Point(16, 338);
            this.cbGrowlFriendRequestsOnStartup.Name = "cbGrowlFriendRequestsOnStartup";
            this.cbGrowlFriendRequestsOnStartup.Size = new System.Drawing.Size(233, 17);
            this.cbGrowlFriendRequestsOnStartup.TabIndex = 26;
            this.cbGrowlFriendRequestsOnStartup.Text = "Growl outstanding friend requests on startup";
            this.cbGrowlFriendRequestsOnStartup.UseVisualStyleBackColor = true;
            this.cbGrowlFriendRequestsOnStartup.CheckedChanged += new System.EventHandler(this.cbGrowlFriendRequestsOnStartup_CheckedChanged);
            // 
            // cbGrowlFbNotificationsOnStartup
            // 
            this.cbGrowlFbNotificationsOnStartup.AutoSize = true;
            this.cbGrowlFbNotificationsOnStartup.Location = new System.Drawing.Point(16, 361);
            this.cbGrowlFbNotificationsOnStartup.Name = "cbGrowlFbNotificationsOnStartup";
            this.cbGrowlFbNotificationsOnStartup.Size = new System.Drawing.Size(271, 17);
            this.cbGrowlFbNotificationsOnStartup.TabIndex = 27;
            this.cbGrowlFbNotificationsOnStartup.Text = "Growl outstanding Facebook notifications on startup";
            this.cbGrowlFbNotificationsOnStartup.UseVisualStyleBackColor = true;
            this.cbGrowlFbNotificationsOnStartup.CheckedChanged += new System.EventHandler(this.cbGrowlFbNotificationsOnStartup_CheckedChanged);
            // 
            // lblFacebookConnected
            // 
            this.lblFacebookConnected.AutoSize = true;
            this.lblFacebookConnected.Location = new System.Drawing.Point(13, 442);
            this.lblFacebookConnected.Name = "lblFacebookConnected";
            this.lblFacebookConnected.Size = new System.Drawing.Size(148, 13);
            this.lblFacebookConnected.TabIndex = 28;
            this.lblFacebookConnected.Text = "Checking connection status...";
            // 
            // btnLoginLogout
            // 
            this.btnLoginLogout.Location = new System.Drawing.Point(183, 224);
            this.btnLoginLogout.Name = "btnLoginLogout";
            this.btnLoginLogout.Size = new System.Drawing.Size(114, 39);
            this.btnLoginLogout.TabIndex = 29;
            this.btnLoginLogout.Text = "Login";
            this.btnLoginLogout.UseVisualStyleBackColor = true;
            this.btnLoginLogout.Click += new System.EventHandler(this.btnLoginLogout_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(335, 464);
            this.Controls.Add(this.btnLoginLogout);
            this.Controls.Add(this.lblFacebookConnected);
            this.Controls.Add(this.cbGrowlFbNotificationsOnStartup);
            this.Controls.Add(this.cbGrowlFriendRequestsOnStartup);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.cbAutoStart);
            this.Controls.Add(this.cbLoggingEnabled);
            this.Controls.Add(this.cbCheckUpdates);
            this.Controls.Add(this.cbIncludeTime);
            this.Controls.Add(this.cbEvents);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.cbPokes);
            this.Controls.Add(this.cbNotifications);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtServerPort);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtServerPassword);
            this.Controls.Add(this.txtServerAddress);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.cbFriendRequests);
            this.Controls.Add(this.cbWallPosts);
            this.Controls.Add(this.cbMessages);
            this.Controls.Add(this.cbNewsFeed);
            this.Controls.Add(this.cbStartMinimized);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "FacebookGrowler";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
