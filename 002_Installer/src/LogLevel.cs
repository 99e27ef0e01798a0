public enum LogLevel
{
    a = 0,
    d = 3,
    e = 4,
    f = 5,
    g = 6,
    h = 7,
    j = 9,
    Info = a,
    Information = a,
    Notice = d,
    Debug = e,
    Warning = g,
    Error = h,
}
