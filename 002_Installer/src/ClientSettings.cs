// The licensing client's transport: Mode14 the WS HTTP binding (ServiceClientBase's default), Mode8 the TCP binding;
// Mode16 stands for no connection yet.
public enum ClientSettings
{
    Mode8 = 8,
    Mode14 = 14,
    Mode16 = 16,
    Standard = Mode14,
    Extended = Mode8,
}
