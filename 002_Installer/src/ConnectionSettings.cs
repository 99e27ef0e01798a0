// how the unattended session is run (MainForm.AcquireResult)
public enum ConnectionSettings
{
    None,
    Busy
}
