#pragma warning disable 1591

using System.Data;

public class ColumnMapping {
    private string sourceColumn;
    
    private System.Type dataType;
    
    private bool isKey;
    
    private bool isUnique;
    
    private bool isRequired;
    
    private System.Data.MappingType mappingKind;
    
    private System.Nullable<System.Data.DataSetDateTime> dateTimeMode;
    
    [System.NonSerialized()]
    internal string annotation;

    public string SourceColumn {
        get {
            return this.sourceColumn;
        }
        private set {
            this.sourceColumn = value;
        }
    }

    public System.Type DataType {
        get {
            return this.dataType;
        }
        private set {
            this.dataType = value;
        }
    }

    public bool IsKey {
        get {
            return this.isKey;
        }
        private set {
            this.isKey = value;
        }
    }

    public bool IsUnique {
        get {
            return this.isUnique;
        }
        private set {
            this.isUnique = value;
        }
    }

    public bool IsRequired {
        get {
            return this.isRequired;
        }
        private set {
            this.isRequired = value;
        }
    }

    public System.Data.MappingType MappingKind {
        get {
            return this.mappingKind;
        }
        private set {
            this.mappingKind = value;
        }
    }

    private System.Nullable<System.Data.DataSetDateTime> DateTimeMode {
        set {
            this.dateTimeMode = value;
        }
    }
    public ColumnMapping(string Name, System.Type DataType, bool AllowDBNull, bool ReadOnly, bool AutoIncrement, System.Data.MappingType ColumnMapping, System.Nullable<System.Data.DataSetDateTime> DateTimeMode) {
        this.SourceColumn = Name;
        this.DataType = DataType;
        this.IsKey = AllowDBNull;
        this.IsUnique = ReadOnly;
        this.IsRequired = AutoIncrement;
        this.MappingKind = ColumnMapping;
        this.DateTimeMode = DateTimeMode;
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
public class PingServiceClient : System.ServiceModel.ClientBase<IPingContract>, IPingContract {
    
    [System.NonSerialized()]
    internal string sessionToken;
    
    public PingServiceClient(System.ServiceModel.Channels.Binding A_0, System.ServiceModel.EndpointAddress A_1) : 
            base(A_0, A_1) {
    }
    
    public int Ping(int Data) {
        return base.Channel.Ping(Data);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginPing(int Data, System.AsyncCallback callback, object asyncState) {
        return base.Channel.BeginPing(Data, callback, asyncState);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public int EndPing(System.IAsyncResult result) {
        return base.Channel.EndPing(result);
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
public class PingLoginServiceClient : System.ServiceModel.ClientBase<ILoginContract>, ILoginContract {
    
    [System.NonSerialized()]
    internal string sessionToken;
    
    public PingLoginServiceClient(System.ServiceModel.Channels.Binding A_0, System.ServiceModel.EndpointAddress A_1) : 
            base(A_0, A_1) {
    }
    
    public int Ping(int Data) {
        return base.Channel.Ping(Data);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginPing(int Data, System.AsyncCallback callback, object asyncState) {
        return base.Channel.BeginPing(Data, callback, asyncState);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public int EndPing(System.IAsyncResult result) {
        return base.Channel.EndPing(result);
    }
    
    public string Login(string Data) {
        return base.Channel.Login(Data);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginLogin(string Data, System.AsyncCallback callback, object asyncState) {
        return base.Channel.BeginLogin(Data, callback, asyncState);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public string EndLogin(System.IAsyncResult result) {
        return base.Channel.EndLogin(result);
    }
}

#pragma warning restore 1591
