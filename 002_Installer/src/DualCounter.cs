/*
 * Holds two independent counters and a status record made of an optional integer and three
 * strings. All of these live in private fields that change only through private setters. Counts
 * start at zero and grow by one only when the caller passes true. The texts start empty and are
 * replaced together from string builders.
 */
using System;
using System.Text;

public class DualCounter
{
    private int firstCount;

    private int secondCount;

    [NonSerialized]
    internal string tag;

    public int FirstCount()
    {
        return firstCount;
    }

    private void SetFirstCount(int value)
    {
        firstCount = value;
    }

    /// <summary>
    /// A false argument leaves the count unchanged, so a caller can pass a condition straight in.
    /// </summary>
    public void IncrementFirst(bool increment)
    {
        if (increment)
        {
            SetFirstCount(FirstCount() + 1);
        }
    }

    /// <summary>
    /// After construction this stays false until IncrementFirst is called with true.
    /// </summary>
    public bool HasFirst()
    {
        return FirstCount() > 0;
    }

    public int SecondCount()
    {
        return secondCount;
    }

    private void SetSecondCount(int value)
    {
        secondCount = value;
    }

    public void IncrementSecond(bool increment)
    {
        if (increment)
        {
            SetSecondCount(SecondCount() + 1);
        }
    }

    public bool HasSecond()
    {
        return SecondCount() > 0;
    }

    public DualCounter()
    {
        SetFirstCount(0);
        SetSecondCount(0);
    }
}

public class StatusRecord
{
    private int? optionalValue;

    private string firstText;

    private string secondText;

    private string thirdText;

    [NonSerialized]
    internal string note;

    public int? OptionalValue()
    {
        return optionalValue;
    }

    private void SetOptionalValue(int? value)
    {
        optionalValue = value;
    }

    private void SetFirstText(string value)
    {
        firstText = value;
    }

    private void SetSecondText(string value)
    {
        secondText = value;
    }

    private void SetThirdText(string value)
    {
        thirdText = value;
    }

    public StatusRecord()
    {
        SetOptionalValue(null);
        SetFirstText("");
        SetSecondText("");
        SetThirdText("");
    }

    /// <summary>
    /// Passing null clears the stored value back to its initial empty state.
    /// </summary>
    public void UpdateOptionalValue(int? value)
    {
        SetOptionalValue(value);
    }

    /// <summary>
    /// Copies each builder's current contents, so later edits to a builder do not reach this
    /// record. A null builder stores "" rather than keeping the old text; for example,
    /// ApplyTexts(sb, null, null) clears the second and third texts.
    /// </summary>
    public void ApplyTexts(StringBuilder first, StringBuilder second, StringBuilder third)
    {
        SetFirstText(first != null ? first.ToString() : "");
        SetSecondText(second != null ? second.ToString() : "");
        SetThirdText(third != null ? third.ToString() : "");
    }
}
