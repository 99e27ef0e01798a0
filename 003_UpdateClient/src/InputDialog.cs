/*
 * Shows a form where the user edits three update-server settings: a host (optionally with a port),
 * a user name and a folder. A caller sets TitlePrefix and the three value fields, calls Submit to
 * copy them into the text boxes and attach balloon tooltips, then shows the form. On OK the host's
 * port is checked, trimmed entries are written back to the value fields (blank becomes null) and
 * DialogResult is set to OK. On Cancel all three fields are set to null.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class InputDialog : Form {

    /// <summary>
    /// Optional text placed before the fixed title by Submit; null or empty leaves only the fixed
    /// title.
    /// </summary>
    public string TitlePrefix;
    /// <summary>
    /// Host value in and out of the dialog: read by Submit, replaced by the trimmed text or null on
    /// OK, set to null on Cancel. SecondValue and ThirdValue follow the same rule for the user name
    /// and folder.
    /// </summary>
    public string FirstValue;
    public string SecondValue;
    public string ThirdValue;

    private ToolTip updatehostToolTip;
    private ToolTip updateuserToolTip;
    private ToolTip updatefolderToolTip;

    private static string UPDATEHOSTDOC;
    private static string UPDATEUSERDOC;
    private static string UPDATEFOLDERDOC;

    private IContainer components;
    private TextBox updatehost;
    private Label labelHost;
    private GroupBox groupBox;
    private Button buttonOK;
    private Button buttonCancel;
    private TextBox updatefolder;
    private TextBox updateuser;
    private Label labelUser;
    private Label labelFolder;

    [NonSerialized]
    internal string CachedValue;

    /// <summary>
    /// Tooltip texts are set once per type, before any instance builds its tooltips in Submit.
    /// </summary>
    static InputDialog() {
        UPDATEHOSTDOC = "Update server host name, optionally followed by a port";
        UPDATEUSERDOC = "User name for the update server";
        UPDATEFOLDERDOC = "Folder on the update server";
    }

    /// <summary>
    /// TitlePrefix starts as null, so a caller must set it after construction and before Submit for
    /// it to take effect.
    /// </summary>
    public InputDialog() {
        InitializeComponent();
        CenterToScreen();
        TitlePrefix = null;
    }

    /// <summary>
    /// Must run after construction and before the form is shown, because the text boxes and
    /// tooltips are filled here rather than in the constructor.
    /// </summary>
    public void Submit() {
        string title = "BriroVik Options";
        if (string.IsNullOrEmpty(TitlePrefix))
            this.Text = title;
        else
            this.Text = TitlePrefix + " - " + title;

        // Null or empty values show as empty boxes.
        updatehost.Text = null2String(FirstValue);
        updateuser.Text = null2String(SecondValue);
        updatefolder.Text = null2String(ThirdValue);
        // Enter presses OK and Esc presses Cancel, so both keys go through the click handlers
        // below.
        AcceptButton = buttonOK;
        CancelButton = buttonCancel;

        // Create the ToolTip.
        updatehostToolTip = new ToolTip();

        // Set up the delays for the ToolTip.
        updatehostToolTip.AutoPopDelay = 5000;
        // Each tooltip appears after half a second of hovering and hides after five seconds; all
        // three use the same timings.
        updatehostToolTip.InitialDelay = 500;
        updatehostToolTip.ReshowDelay = 100;
        updatehostToolTip.ShowAlways = false;
        updatehostToolTip.IsBalloon = true;
        updatehostToolTip.SetToolTip(this.updatehost, UPDATEHOSTDOC);
        // These handlers toggle Active so the tooltip is live only while the pointer is over this
        // box.
        updatehost.MouseEnter += new EventHandler(updatehost_MouseEnter);
        updatehost.MouseHover += new EventHandler(updatehost_MouseHover);
        updatehost.MouseLeave += new EventHandler(updatehost_MouseLeave);

        // Create the ToolTip.
        updateuserToolTip = new ToolTip();

        // Set up the delays for the ToolTip.
        updateuserToolTip.AutoPopDelay = 5000;
        updateuserToolTip.InitialDelay = 500;
        updateuserToolTip.ReshowDelay = 100;
        updateuserToolTip.ShowAlways = false;
        updateuserToolTip.IsBalloon = true;

        updateuserToolTip.SetToolTip(this.updateuser, UPDATEUSERDOC);
        updateuser.MouseEnter += new EventHandler(updateuser_MouseEnter);
        updateuser.MouseHover += new EventHandler(updateuser_MouseHover);
        updateuser.MouseLeave += new EventHandler(updateuser_MouseLeave);

        // Create the ToolTip.
        updatefolderToolTip = new ToolTip();

        // Set up the delays for the ToolTip.
        updatefolderToolTip.AutoPopDelay = 5000;
        updatefolderToolTip.InitialDelay = 500;
        updatefolderToolTip.ReshowDelay = 100;
        updatefolderToolTip.ShowAlways = false;
        updatefolderToolTip.IsBalloon = true;

        updatefolderToolTip.SetToolTip(this.updatefolder, UPDATEFOLDERDOC);
        updatefolder.MouseEnter += new EventHandler(updatefolder_MouseEnter);
        updatefolder.MouseHover += new EventHandler(updatefolder_MouseHover);
        updatefolder.MouseLeave += new EventHandler(updatefolder_MouseLeave);
    }

    void updatehost_MouseEnter(object sender, EventArgs e) {
        updatehostToolTip.Active = true;
    }

    void updatehost_MouseLeave(object sender, EventArgs e) {
        updatehostToolTip.Active = false;
    }

    void updatehost_MouseHover(object sender, EventArgs e) {
        updatehostToolTip.Active = true;
    }

    void updateuser_MouseEnter(object sender, EventArgs e) {
        updateuserToolTip.Active = true;
    }

    void updateuser_MouseLeave(object sender, EventArgs e) {
        updateuserToolTip.Active = false;
    }

    void updateuser_MouseHover(object sender, EventArgs e) {
        updateuserToolTip.Active = true;
    }

    void updatefolder_MouseEnter(object sender, EventArgs e) {
        updatefolderToolTip.Active = true;
    }

    void updatefolder_MouseLeave(object sender, EventArgs e) {
        updatefolderToolTip.Active = false;
    }

    void updatefolder_MouseHover(object sender, EventArgs e) {
        updatefolderToolTip.Active = true;
    }

    /// <summary>
    /// Validates the host before any field is written back, so a rejected entry leaves all three
    /// value fields unchanged and keeps the dialog open.
    /// </summary>
    private void buttonOK_OnClick(Object sender, EventArgs e) {
        string value = null;
        bool valid = false;

        try {
            value = updatehost.Text;
            // An empty host needs no port and is accepted.
            if (string.IsNullOrEmpty(value)) {
                valid = true;
            }
            else {
                int port = UriPortParser.ParsePort(value);
                // Accepts ports 21 through 65534: if ParsePort returns 8080 the host passes, while
                // 20 or 65535 is rejected.
                if (port >= 21 && port < 65535)
                    valid = true;
            }
        }
        catch {
            // Any exception from parsing counts as an invalid port instead of escaping the
            // handler.
            valid = false;
        }

        if (!valid) {
            MessageBox.Show("The port given with the update host is not valid.", "Invalid port");
            return;
        }

        // Whitespace is trimmed before storing, so "  " becomes null and " srv " becomes "srv".
        value = TrimToNull(updatehost.Text);
        FirstValue = string.IsNullOrEmpty(value) ? null : value;
        value = TrimToNull(updateuser.Text);
        SecondValue = string.IsNullOrEmpty(value) ? null : value;
        value = TrimToNull(updatefolder.Text);
        ThirdValue = string.IsNullOrEmpty(value) ? null : value;
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// Clears all three values so a caller reading them after Cancel sees null rather than the
    /// values passed in.
    /// </summary>
    private void buttonCancel_OnClick(Object sender, EventArgs e) {
        FirstValue = null;
        SecondValue = null;
        ThirdValue = null;
        Close();
    }

    /// <summary>
    /// Returns null for null, empty or whitespace-only input, otherwise the trimmed text.
    /// </summary>
    private string TrimToNull(string cleartext) {
        if (cleartext == null)
            return null;
        cleartext = cleartext.Trim();
        if (string.IsNullOrEmpty(cleartext))
            return null;
        return cleartext;
    }

    /// <summary>
    /// Turns null into an empty string for display in a text box; other strings pass through
    /// unchanged.
    /// </summary>
    private string null2String(string gas) {
        if (string.IsNullOrEmpty(gas))
            return "";
        return gas;
    }

    protected override void Dispose(bool disposing) {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Places three labelled text boxes in a group box above OK and Cancel. Inside the group, tab
    /// order runs host, user name, folder, and the group comes before both buttons.
    /// </summary>
    private void InitializeComponent() {
        this.updatehost = new TextBox();
        this.labelHost = new Label();
        this.groupBox = new GroupBox();
        this.updatefolder = new TextBox();
        this.updateuser = new TextBox();
        this.labelUser = new Label();
        this.labelFolder = new Label();
        this.buttonOK = new Button();
        this.buttonCancel = new Button();
        this.groupBox.SuspendLayout();
        this.SuspendLayout();
        //
        // updatehost
        //
        this.updatehost.Location = new Point(120, 22);
        this.updatehost.Name = "updatehost";
        this.updatehost.Size = new Size(338, 20);
        this.updatehost.TabIndex = 0;
        //
        // labelHost
        //
        this.labelHost.AutoSize = true;
        this.labelHost.Location = new Point(14, 26);
        this.labelHost.Name = "labelHost";
        this.labelHost.Size = new Size(96, 13);
        this.labelHost.TabIndex = 1;
        this.labelHost.Text = "Update host:";
        //
        // groupBox
        //
        this.groupBox.Controls.Add(this.updatefolder);
        this.groupBox.Controls.Add(this.updateuser);
        this.groupBox.Controls.Add(this.labelUser);
        this.groupBox.Controls.Add(this.labelFolder);
        this.groupBox.Controls.Add(this.labelHost);
        this.groupBox.Controls.Add(this.updatehost);
        this.groupBox.Location = new Point(13, 12);
        this.groupBox.Name = "groupBox";
        this.groupBox.Size = new Size(476, 133);
        this.groupBox.TabIndex = 2;
        this.groupBox.TabStop = false;
        this.groupBox.Text = "Update server";
        //
        // updatefolder
        //
        this.updatefolder.Location = new Point(120, 97);
        this.updatefolder.Name = "updatefolder";
        this.updatefolder.Size = new Size(338, 20);
        this.updatefolder.TabIndex = 13;
        //
        // updateuser
        //
        this.updateuser.Location = new Point(120, 60);
        this.updateuser.Name = "updateuser";
        this.updateuser.Size = new Size(338, 20);
        this.updateuser.TabIndex = 12;
        //
        // labelUser
        //
        this.labelUser.AutoSize = true;
        this.labelUser.Location = new Point(14, 63);
        this.labelUser.Name = "labelUser";
        this.labelUser.Size = new Size(61, 13);
        this.labelUser.TabIndex = 11;
        this.labelUser.Text = "User name:";
        //
        // labelFolder
        //
        this.labelFolder.AutoSize = true;
        this.labelFolder.Location = new Point(14, 100);
        this.labelFolder.Name = "labelFolder";
        this.labelFolder.Size = new Size(56, 13);
        this.labelFolder.TabIndex = 10;
        this.labelFolder.Text = "Folder:";
        //
        // buttonOK
        //
        this.buttonOK.Location = new Point(136, 171);
        this.buttonOK.Name = "buttonOK";
        this.buttonOK.Size = new Size(75, 23);
        this.buttonOK.TabIndex = 3;
        this.buttonOK.Text = "OK";
        this.buttonOK.UseVisualStyleBackColor = true;
        this.buttonOK.Click += new EventHandler(this.buttonOK_OnClick);
        //
        // buttonCancel
        //
        this.buttonCancel.Location = new Point(286, 170);
        this.buttonCancel.Name = "buttonCancel";
        this.buttonCancel.Size = new Size(75, 23);
        this.buttonCancel.TabIndex = 4;
        this.buttonCancel.Text = "Cancel";
        this.buttonCancel.UseVisualStyleBackColor = true;
        this.buttonCancel.Click += new EventHandler(this.buttonCancel_OnClick);
        //
        // InputDialog
        //
        this.AutoScaleDimensions = new SizeF(6f, 13f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(502, 221);
        this.Controls.Add(this.buttonCancel);
        this.Controls.Add(this.buttonOK);
        this.Controls.Add(this.groupBox);
        this.Name = "InputDialog";
        this.Text = "BriroVik Options";
        this.groupBox.ResumeLayout(false);
        this.groupBox.PerformLayout();
        this.ResumeLayout(false);
    }
}
