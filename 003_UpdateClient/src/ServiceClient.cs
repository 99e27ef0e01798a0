[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
public class ServiceClient : System.ServiceModel.ClientBase<IService>, IService {
    [System.NonSerializedAttribute()]
    internal string connectionTag;
    public ServiceClient() {
    }
    public ServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(binding, remoteAddress) {
    }
    public int Ping(int Data) {
        return base.Channel.Ping(Data);
    }
    /// <summary>
    /// <para>Remarks:</para>
    /// <para>To add a method to the service contract for this Service Reference, use the Add Service Reference dialog box to refresh the service references, or manually add the following method to the interface decorated with <see cref="T:System.ServiceModel.ServiceContractAttribute" />:</para>
    /// <code>[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
    /// public System.IAsyncResult BeginPing(int Data, System.AsyncCallback callback, object asyncState);
    /// </code>
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginPing(int Data, System.AsyncCallback callback, object asyncState) {
        return base.Channel.BeginPing(Data, callback, asyncState);
    }
    /// <summary>
    /// <para>Remarks:</para>
    /// <para>To add a method to the service contract for this Service Reference, use the Add Service Reference dialog box to refresh the service references, or manually add the following method to the interface decorated with <see cref="T:System.ServiceModel.ServiceContractAttribute" />:</para>
    /// <code>public int EndPing(System.IAsyncResult result);
    /// </code>
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public int EndPing(System.IAsyncResult result) {
        return base.Channel.EndPing(result);
    }
    public string Query(string Data) {
        return base.Channel.Query(Data);
    }
    /// <summary>
    /// <para>Remarks:</para>
    /// <para>To add a method to the service contract for this Service Reference, use the Add Service Reference dialog box to refresh the service references, or manually add the following method to the interface decorated with <see cref="T:System.ServiceModel.ServiceContractAttribute" />:</para>
    /// <code>[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
    /// public System.IAsyncResult BeginQuery(string Data, System.AsyncCallback callback, object asyncState);
    /// </code>
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginQuery(string Data, System.AsyncCallback callback, object asyncState) {
        return base.Channel.BeginQuery(Data, callback, asyncState);
    }
    /// <summary>
    /// <para>Remarks:</para>
    /// <para>To add a method to the service contract for this Service Reference, use the Add Service Reference dialog box to refresh the service references, or manually add the following method to the interface decorated with <see cref="T:System.ServiceModel.ServiceContractAttribute" />:</para>
    /// <code>public string EndQuery(System.IAsyncResult result);
    /// </code>
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public string EndQuery(System.IAsyncResult result) {
        return base.Channel.EndQuery(result);
    }
    public string Command(string Data) {
        return base.Channel.Command(Data);
    }
    /// <summary>
    /// <para>Remarks:</para>
    /// <para>To add a method to the service contract for this Service Reference, use the Add Service Reference dialog box to refresh the service references, or manually add the following method to the interface decorated with <see cref="T:System.ServiceModel.ServiceContractAttribute" />:</para>
    /// <code>[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
    /// public System.IAsyncResult BeginCommand(string Data, System.AsyncCallback callback, object asyncState);
    /// </code>
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginCommand(string Data, System.AsyncCallback callback, object asyncState) {
        return base.Channel.BeginCommand(Data, callback, asyncState);
    }
    /// <summary>
    /// <para>Remarks:</para>
    /// <para>To add a method to the service contract for this Service Reference, use the Add Service Reference dialog box to refresh the service references, or manually add the following method to the interface decorated with <see cref="T:System.ServiceModel.ServiceContractAttribute" />:</para>
    /// <code>public string EndCommand(System.IAsyncResult result);
    /// </code>
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public string EndCommand(System.IAsyncResult result) {
        return base.Channel.EndCommand(result);
    }
}
public class ColumnMapping {
    private string columnName;
    private System.Type dataType;
    private bool allowNull;
    private bool isReadOnly;
    private bool isPrimaryKey;
    private System.Data.MappingType mappingType;
    private System.Nullable<System.Data.DataSetDateTime> dateTimeMode;
    [System.NonSerializedAttribute()]
    internal string description;
    public string ColumnName {
        get {
            return this.columnName;
        }
        private set {
            this.columnName = value;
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
    public bool AllowNull {
        get {
            return this.allowNull;
        }
        private set {
            this.allowNull = value;
        }
    }
    public bool IsReadOnly {
        get {
            return this.isReadOnly;
        }
        private set {
            this.isReadOnly = value;
        }
    }
    public bool IsPrimaryKey {
        get {
            return this.isPrimaryKey;
        }
        private set {
            this.isPrimaryKey = value;
        }
    }
    public System.Data.MappingType MappingType {
        get {
            return this.mappingType;
        }
        private set {
            this.mappingType = value;
        }
    }
    private System.Nullable<System.Data.DataSetDateTime> DateTimeMode {
        set {
            this.dateTimeMode = value;
        }
    }
    public ColumnMapping(string columnName, System.Type dataType, bool allowNull, bool isReadOnly, bool isPrimaryKey, System.Data.MappingType mappingType, System.Nullable<System.Data.DataSetDateTime> dateTimeMode) {
        this.ColumnName = columnName;
        this.DataType = dataType;
        this.AllowNull = allowNull;
        this.IsReadOnly = isReadOnly;
        this.IsPrimaryKey = isPrimaryKey;
        this.MappingType = mappingType;
        this.DateTimeMode = dateTimeMode;
    }
}
