using System;

public class RecordSettings {
    private string _MessagingServerAddress;
    private bool _ForceLegacyTLS;
    private string _ConfigFilePath;
    private string _DisplayName;
    /// <summary>
    /// Formatters honoring NonSerialized skip Tag, so it is not persisted.
    /// </summary>
    [NonSerialized]
    internal string Tag;

    /// <summary>
    /// Sets path where configuration file (settings) are stored.
    /// </summary>
    private string ConfigFilePath {
        set { this._ConfigFilePath = value; }
    }

    /// <summary>
    /// Sets remote messaging server hosting Updating Service (Web service).
    /// </summary>
    private string MessagingServerAddress {
        set { this._MessagingServerAddress = value; }
    }

    /// <summary>
    /// Sets setting informing the client whether the server supports TLS 1.2 or not.
    /// </summary>
    private bool ForceLegacyTLS {
        set { this._ForceLegacyTLS = value; }
    }

    private string DisplayName {
        set { this._DisplayName = value; }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RecordSettings"/> class.
    /// </summary>
    public RecordSettings() {
        // MessagingServerAddress starts empty rather than null, unlike ConfigFilePath and
        // DisplayName. ForceLegacyTLS false matches the bool default.
        MessagingServerAddress = "";
        ForceLegacyTLS = false;
        ConfigFilePath = null;
        DisplayName = null;
    }
}
