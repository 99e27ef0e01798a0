using System;

// One line of an error report: an event's text and the time it was written (none for a note of the reporter's own).
public class Cookie
{
    private string text;
    private DateTime time;

    private Cookie(string text, DateTime time)
    {
        this.text = text;
        this.time = time;
    }

    public static Cookie Create(string text, DateTime time)
    {
        return new Cookie(text, time);
    }

    public static Cookie FromValue(string text)
    {
        return new Cookie(text, DateTime.MinValue);
    }

    public override string ToString()
    {
        return time == DateTime.MinValue ? text : time.ToString("u") + " " + text;
    }
}
