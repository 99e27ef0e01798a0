using System;

public class ProfileSettings {
    private string _Username;
    /// <summary>
    /// Sets Client Project Username.
    /// </summary>
    private string Username {
        set { this._Username = value; }
    }

    private string _APIToken;
    /// <summary>
    /// Sets Client Project API Token.
    /// </summary>
    private string APIToken {
        set { this._APIToken = value; }
    }

    private bool _AutoLogon;
    /// <summary>
    /// Sets setting indicating whether we should automatically login to updating service using project credentials.
    /// </summary>
    private bool AutoLogon {
        set { this._AutoLogon = value; }
    }

    private string _ProjectName;
    /// <summary>
    /// Sets project name.
    /// </summary>
    private string ProjectName {
        set { this._ProjectName = value; }
    }

    /// <summary>
    /// Formatters honoring NonSerialized skip Memo, so it is not persisted with the other fields.
    /// </summary>
    [NonSerialized]
    internal string Memo;

    /// <summary>
    /// Username starts as an empty string, but APIToken and ProjectName start as null, so readers
    /// must handle both cases.
    /// </summary>
    public ProfileSettings() {
        this.Username = "";
        this.AutoLogon = false;
        this.APIToken = null;
        this.ProjectName = null;
    }
}

public class ItemDescriptor {
    private int _Result;
    private int Result {
        set { this._Result = value; }
    }
    private string _Message, _ServerIP;
    private string Message {
        set { this._Message = value; }
    }
    private string ServerIP {
        set { this._ServerIP = value; }
    }

    [NonSerialized]
    internal string Hint;

    /// <summary>
    /// Result is not assigned here and keeps the int default of 0.
    /// </summary>
    public ItemDescriptor() {
        this.ServerIP = null;
        this.Message = null;
    }

    public ItemDescriptor(int result, string message, string serverIP) {
        this.Result = result;
        this.Message = message;
        this.ServerIP = serverIP;
    }
}
