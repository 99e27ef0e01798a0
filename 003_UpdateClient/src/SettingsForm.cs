/*
 * Shows a dialog for editing a server name, port, user name, password and database name, all held
 * in public fields that act as both input and output. A caller sets those fields (and optionally
 * TitlePrefix), then calls BindControls, which fills the text boxes, sets the title and builds the
 * balloon tooltips; the constructor alone leaves the boxes empty and no tooltips attached. OK
 * validates the port, writes trimmed text back into the fields and closes with DialogResult.OK,
 * staying open on a bad port. Cancel overwrites the fields with fixed values and closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class SettingsForm : System.Windows.Forms.Form
{
    public string TitlePrefix;
    public string ServerName;
    /// <summary>
    /// Zero stands for an empty port box in both directions: FormatPort shows 0 as "", and OK
    /// stores 0 when the box is empty.
    /// </summary>
    public int Port;
    public string UserName;
    public string Password;
    public string DatabaseName;

    /// <summary>
    /// Stay null until BindControls runs; the mouse handlers that use them are subscribed there as
    /// well, so they cannot fire earlier.
    /// </summary>
    private System.Windows.Forms.ToolTip serverToolTip;
    private System.Windows.Forms.ToolTip portToolTip;
    private System.Windows.Forms.ToolTip userNameToolTip;
    private System.Windows.Forms.ToolTip passwordToolTip;
    private System.Windows.Forms.ToolTip databaseToolTip;

    /// <summary>
    /// Static, so they are set once by the static constructor and shared by every instance of the
    /// form.
    /// </summary>
    private static string serverToolTipText;
    private static string portToolTipText;
    private static string userNameToolTipText;
    private static string passwordToolTipText;
    private static string databaseToolTipText;

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TextBox serverTextBox;
    private System.Windows.Forms.Label serverLabel;
    private System.Windows.Forms.Label portLabel;
    private System.Windows.Forms.TextBox portTextBox;
    private System.Windows.Forms.Label userNameLabel;
    private System.Windows.Forms.Label databaseLabel;
    private System.Windows.Forms.Label passwordLabel;
    private System.Windows.Forms.TextBox userNameTextBox;
    private System.Windows.Forms.TextBox passwordTextBox;
    private System.Windows.Forms.TextBox databaseTextBox;
    private System.Windows.Forms.GroupBox settingsGroupBox;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button cancelButton;

    [NonSerialized]
    internal string pendingText;

    static SettingsForm()
    {
        serverToolTipText = global::Localizer.b("", 17);
        portToolTipText = global::Localizer.b("", 17);
        userNameToolTipText = global::Localizer.b("", 17);
        passwordToolTipText = global::Localizer.b("", 17);
        databaseToolTipText = global::Localizer.b("", 17);
    }

    public SettingsForm()
    {
        InitializeComponent();
        CenterToScreen();
        // The title stays bare unless the caller sets a prefix after construction and before
        // BindControls.
        TitlePrefix = null;
    }

    /// <summary>
    /// Must run after the public fields are set, because it copies them into the text boxes only
    /// once. Each call creates new ToolTip objects and subscribes another set of mouse handlers.
    /// </summary>
    public void BindControls()
    {
        string title = global::Localizer.b("", 11);
        if (string.IsNullOrEmpty(TitlePrefix))
        {
            this.Text = title;
        }
        else
        {
            // With a prefix such as "Main", the title becomes "Main", then the Localizer.b result,
            // then the title value.
            this.Text = TitlePrefix + global::Localizer.b("", 11) + title;
        }

        serverTextBox.Text = FormatText(ServerName);
        // Only 1 through 65535 is shown as text; for example, 0 or -5 gives an empty box.
        portTextBox.Text = FormatPort(Port);
        userNameTextBox.Text = FormatText(UserName);
        passwordTextBox.Text = FormatText(Password);
        databaseTextBox.Text = FormatText(DatabaseName);

        // Enter now raises okButton's Click and Esc raises cancelButton's Click, so keyboard use
        // goes through the same handlers.
        AcceptButton = okButton;
        CancelButton = cancelButton;

        serverToolTip = new System.Windows.Forms.ToolTip();
        // Delays are in milliseconds: hide after 5 s, first show after 0.5 s, 0.1 s between tips.
        // ShowAlways false limits showing to when the form is active.
        serverToolTip.AutoPopDelay = 5000;
        serverToolTip.InitialDelay = 500;
        serverToolTip.ReshowDelay = 100;
        serverToolTip.ShowAlways = false;
        serverToolTip.IsBalloon = true;
        serverToolTip.SetToolTip(serverTextBox, serverToolTipText);
        // Entering or hovering activates the tooltip and leaving deactivates it; the same
        // three-handler pattern is repeated for each box below.
        serverTextBox.MouseEnter += new System.EventHandler(this.serverTextBox_MouseEnter);
        serverTextBox.MouseHover += new System.EventHandler(this.serverTextBox_MouseHover);
        serverTextBox.MouseLeave += new System.EventHandler(this.serverTextBox_MouseLeave);

        portToolTip = new System.Windows.Forms.ToolTip();
        portToolTip.AutoPopDelay = 5000;
        portToolTip.InitialDelay = 500;
        portToolTip.ReshowDelay = 100;
        portToolTip.ShowAlways = false;
        portToolTip.IsBalloon = true;
        portToolTip.SetToolTip(portTextBox, portToolTipText);
        portTextBox.MouseEnter += new System.EventHandler(this.portTextBox_MouseEnter);
        portTextBox.MouseHover += new System.EventHandler(this.portTextBox_MouseHover);
        portTextBox.MouseLeave += new System.EventHandler(this.portTextBox_MouseLeave);

        userNameToolTip = new System.Windows.Forms.ToolTip();
        userNameToolTip.AutoPopDelay = 5000;
        userNameToolTip.InitialDelay = 500;
        userNameToolTip.ReshowDelay = 100;
        userNameToolTip.ShowAlways = false;
        userNameToolTip.IsBalloon = true;
        userNameToolTip.SetToolTip(userNameTextBox, userNameToolTipText);
        userNameTextBox.MouseEnter += new System.EventHandler(this.userNameTextBox_MouseEnter);
        userNameTextBox.MouseHover += new System.EventHandler(this.userNameTextBox_MouseHover);
        userNameTextBox.MouseLeave += new System.EventHandler(this.userNameTextBox_MouseLeave);

        passwordToolTip = new System.Windows.Forms.ToolTip();
        passwordToolTip.AutoPopDelay = 5000;
        passwordToolTip.InitialDelay = 500;
        passwordToolTip.ReshowDelay = 100;
        passwordToolTip.ShowAlways = false;
        passwordToolTip.IsBalloon = true;
        passwordToolTip.SetToolTip(passwordTextBox, passwordToolTipText);
        passwordTextBox.MouseEnter += new System.EventHandler(this.passwordTextBox_MouseEnter);
        passwordTextBox.MouseHover += new System.EventHandler(this.passwordTextBox_MouseHover);
        passwordTextBox.MouseLeave += new System.EventHandler(this.passwordTextBox_MouseLeave);

        databaseToolTip = new System.Windows.Forms.ToolTip();
        databaseToolTip.AutoPopDelay = 5000;
        databaseToolTip.InitialDelay = 500;
        databaseToolTip.ReshowDelay = 100;
        databaseToolTip.ShowAlways = false;
        databaseToolTip.IsBalloon = true;
        databaseToolTip.SetToolTip(databaseTextBox, databaseToolTipText);
        databaseTextBox.MouseEnter += new System.EventHandler(this.databaseTextBox_MouseEnter);
        databaseTextBox.MouseHover += new System.EventHandler(this.databaseTextBox_MouseHover);
        databaseTextBox.MouseLeave += new System.EventHandler(this.databaseTextBox_MouseLeave);
    }

    /// <summary>
    /// Sender and arguments are ignored; only the Active flag of the matching tooltip changes.
    /// </summary>
    private void serverTextBox_MouseEnter(object A_0, System.EventArgs A_1)
    {
        serverToolTip.Active = true;
    }

    private void serverTextBox_MouseLeave(object A_0, System.EventArgs A_1)
    {
        serverToolTip.Active = false;
    }

    private void serverTextBox_MouseHover(object A_0, System.EventArgs A_1)
    {
        serverToolTip.Active = true;
    }

    private void portTextBox_MouseEnter(object A_0, System.EventArgs A_1)
    {
        portToolTip.Active = true;
    }

    private void portTextBox_MouseLeave(object A_0, System.EventArgs A_1)
    {
        portToolTip.Active = false;
    }

    private void portTextBox_MouseHover(object A_0, System.EventArgs A_1)
    {
        portToolTip.Active = true;
    }

    private void userNameTextBox_MouseEnter(object A_0, System.EventArgs A_1)
    {
        userNameToolTip.Active = true;
    }

    private void userNameTextBox_MouseLeave(object A_0, System.EventArgs A_1)
    {
        userNameToolTip.Active = false;
    }

    private void userNameTextBox_MouseHover(object A_0, System.EventArgs A_1)
    {
        userNameToolTip.Active = true;
    }

    private void passwordTextBox_MouseEnter(object A_0, System.EventArgs A_1)
    {
        passwordToolTip.Active = true;
    }

    private void passwordTextBox_MouseLeave(object A_0, System.EventArgs A_1)
    {
        passwordToolTip.Active = false;
    }

    private void passwordTextBox_MouseHover(object A_0, System.EventArgs A_1)
    {
        passwordToolTip.Active = true;
    }

    private void databaseTextBox_MouseEnter(object A_0, System.EventArgs A_1)
    {
        databaseToolTip.Active = true;
    }

    private void databaseTextBox_MouseLeave(object A_0, System.EventArgs A_1)
    {
        databaseToolTip.Active = false;
    }

    private void databaseTextBox_MouseHover(object A_0, System.EventArgs A_1)
    {
        databaseToolTip.Active = true;
    }

    private void okButton_Click(object sender, EventArgs e)
    {
        // Stays false unless one of the two accepted branches below runs, so any other path shows
        // the error message.
        bool portValid = false;
        try
        {
            string portText = portTextBox.Text;
            if (string.IsNullOrEmpty(portText))
            {
                Port = 0;
                portValid = true;
            }
            else
            {
                // Throws on non-numeric or out-of-int text such as "abc" or "99999999999"; the
                // empty catch swallows it and portValid remains false.
                int port = int.Parse(portText);
                // Accepts 21 up to 65534. For example, 80 is stored, while 20 or 65535 falls
                // through with portValid false.
                if (port >= 21 && port < 65535)
                {
                    Port = port;
                    portValid = true;
                }
            }
        }
        catch
        {
        }

        if (!portValid)
        {
            // Returning here keeps the dialog open and leaves every public field, including Port,
            // unchanged.
            MessageBox.Show(global::Localizer.b("", 16), global::Localizer.b("", 16));
            return;
        }

        string value = TrimOrNull(serverTextBox.Text);
        // Blank or whitespace-only input becomes null; for example, "  srv1 " is stored as "srv1".
        ServerName = string.IsNullOrEmpty(value) ? null : value;
        value = TrimOrNull(userNameTextBox.Text);
        UserName = string.IsNullOrEmpty(value) ? null : value;
        value = TrimOrNull(passwordTextBox.Text);
        Password = string.IsNullOrEmpty(value) ? null : value;
        value = TrimOrNull(databaseTextBox.Text);
        DatabaseName = string.IsNullOrEmpty(value) ? null : value;
        // Setting DialogResult lets a ShowDialog caller tell OK apart from Cancel.
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// Discards whatever was typed: the text fields become null and Port becomes 21, not 0.
    /// DialogResult is not set here, so under ShowDialog the result after Close is Cancel.
    /// </summary>
    private void cancelButton_Click(object sender, EventArgs e)
    {
        ServerName = null;
        Port = 21;
        UserName = null;
        Password = null;
        DatabaseName = null;
        Close();
    }

    /// <summary>
    /// Returns the trimmed text, or null for null, empty or whitespace-only input.
    /// </summary>
    private string TrimOrNull(string text)
    {
        if (text != null)
        {
            text = text.Trim();
        }
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }
        return text;
    }

    /// <summary>
    /// Maps null to "" for display; any other value is returned unchanged.
    /// </summary>
    private string FormatText(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return "";
        }
        return text;
    }

    /// <summary>
    /// Returns the digits for 1 through 65535 and "" otherwise. This is wider than OK's accepted
    /// range, so a stored 65535 displays but cannot be confirmed unchanged.
    /// </summary>
    private string FormatPort(int port)
    {
        if (port > 0 && port <= 65535)
        {
            return port.ToString();
        }
        return "";
    }

    /// <summary>
    /// Disposes the container's components only on an explicit dispose, then lets the base Form
    /// release its controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates and places every control, sets each Name and Text from Localizer.b, and wires the OK
    /// and Cancel Click handlers. SuspendLayout and ResumeLayout batch the layout work until all
    /// controls are added.
    /// </summary>
    private void InitializeComponent()
    {
        serverTextBox = new System.Windows.Forms.TextBox();
        serverLabel = new System.Windows.Forms.Label();
        portLabel = new System.Windows.Forms.Label();
        portTextBox = new System.Windows.Forms.TextBox();
        userNameLabel = new System.Windows.Forms.Label();
        databaseLabel = new System.Windows.Forms.Label();
        passwordLabel = new System.Windows.Forms.Label();
        userNameTextBox = new System.Windows.Forms.TextBox();
        passwordTextBox = new System.Windows.Forms.TextBox();
        databaseTextBox = new System.Windows.Forms.TextBox();
        settingsGroupBox = new System.Windows.Forms.GroupBox();
        okButton = new System.Windows.Forms.Button();
        cancelButton = new System.Windows.Forms.Button();
        settingsGroupBox.SuspendLayout();
        this.SuspendLayout();

        serverTextBox.Location = new System.Drawing.Point(110, 22);
        serverTextBox.Name = global::Localizer.b("", 1);
        serverTextBox.Size = new System.Drawing.Size(228, 20);
        serverTextBox.TabIndex = 0;

        serverLabel.AutoSize = true;
        serverLabel.Location = new System.Drawing.Point(18, 29);
        serverLabel.Name = global::Localizer.b("", 1);
        serverLabel.Size = new System.Drawing.Size(41, 13);
        serverLabel.TabIndex = 1;
        serverLabel.Text = global::Localizer.b("", 1);

        portLabel.AutoSize = true;
        portLabel.Location = new System.Drawing.Point(18, 61);
        portLabel.Name = global::Localizer.b("", 1);
        portLabel.Size = new System.Drawing.Size(29, 13);
        portLabel.TabIndex = 2;
        portLabel.Text = global::Localizer.b("", 1);

        portTextBox.Location = new System.Drawing.Point(110, 54);
        portTextBox.Name = global::Localizer.b("", 1);
        portTextBox.Size = new System.Drawing.Size(82, 20);
        portTextBox.TabIndex = 3;

        userNameLabel.AutoSize = true;
        userNameLabel.Location = new System.Drawing.Point(18, 93);
        userNameLabel.Name = global::Localizer.b("", 1);
        userNameLabel.Size = new System.Drawing.Size(46, 13);
        userNameLabel.TabIndex = 4;
        userNameLabel.Text = global::Localizer.b("", 1);

        databaseLabel.AutoSize = true;
        databaseLabel.Location = new System.Drawing.Point(18, 164);
        databaseLabel.Name = global::Localizer.b("", 1);
        databaseLabel.Size = new System.Drawing.Size(56, 13);
        databaseLabel.TabIndex = 5;
        databaseLabel.Text = global::Localizer.b("", 1);

        passwordLabel.AutoSize = true;
        passwordLabel.Location = new System.Drawing.Point(18, 127);
        passwordLabel.Name = global::Localizer.b("", 1);
        passwordLabel.Size = new System.Drawing.Size(61, 13);
        passwordLabel.TabIndex = 6;
        passwordLabel.Text = global::Localizer.b("", 1);

        userNameTextBox.Location = new System.Drawing.Point(110, 90);
        userNameTextBox.Name = global::Localizer.b("", 1);
        userNameTextBox.Size = new System.Drawing.Size(228, 20);
        userNameTextBox.TabIndex = 7;

        passwordTextBox.Location = new System.Drawing.Point(110, 124);
        passwordTextBox.Name = global::Localizer.b("", 1);
        passwordTextBox.Size = new System.Drawing.Size(228, 20);
        passwordTextBox.TabIndex = 8;

        databaseTextBox.Location = new System.Drawing.Point(110, 161);
        databaseTextBox.Name = global::Localizer.b("", 1);
        databaseTextBox.Size = new System.Drawing.Size(228, 20);
        databaseTextBox.TabIndex = 9;

        settingsGroupBox.Controls.Add(databaseTextBox);
        settingsGroupBox.Controls.Add(passwordTextBox);
        settingsGroupBox.Controls.Add(userNameTextBox);
        settingsGroupBox.Controls.Add(passwordLabel);
        settingsGroupBox.Controls.Add(databaseLabel);
        settingsGroupBox.Controls.Add(userNameLabel);
        settingsGroupBox.Controls.Add(portTextBox);
        settingsGroupBox.Controls.Add(portLabel);
        settingsGroupBox.Controls.Add(serverLabel);
        settingsGroupBox.Controls.Add(serverTextBox);
        settingsGroupBox.Location = new System.Drawing.Point(13, 12);
        settingsGroupBox.Name = global::Localizer.b("", 1);
        settingsGroupBox.Size = new System.Drawing.Size(378, 198);
        settingsGroupBox.TabIndex = 2;
        settingsGroupBox.TabStop = false;
        settingsGroupBox.Text = global::Localizer.b("", 1);

        okButton.Location = new System.Drawing.Point(95, 236);
        okButton.Name = global::Localizer.b("", 1);
        okButton.Size = new System.Drawing.Size(75, 23);
        okButton.TabIndex = 3;
        okButton.Text = global::Localizer.b("", 1);
        okButton.UseVisualStyleBackColor = true;
        okButton.Click += new System.EventHandler(this.okButton_Click);

        cancelButton.Location = new System.Drawing.Point(245, 235);
        cancelButton.Name = global::Localizer.b("", 1);
        cancelButton.Size = new System.Drawing.Size(75, 23);
        cancelButton.TabIndex = 4;
        cancelButton.Text = global::Localizer.b("", 1);
        cancelButton.UseVisualStyleBackColor = true;
        cancelButton.Click += new System.EventHandler(this.cancelButton_Click);

        this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(403, 283);
        this.Controls.Add(cancelButton);
        this.Controls.Add(okButton);
        this.Controls.Add(settingsGroupBox);
        this.Name = global::Localizer.b("", 1);
        this.Text = global::Localizer.b("", 1);
        settingsGroupBox.ResumeLayout(false);
        settingsGroupBox.PerformLayout();
        this.ResumeLayout(false);
    }
}
