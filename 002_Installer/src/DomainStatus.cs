// the domain state of the machine; MainForm keeps a field of it and sets no value
public enum DomainStatus
{
}
