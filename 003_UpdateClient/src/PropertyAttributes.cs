using System;

[AttributeUsage(AttributeTargets.Property)]
public class PropertyTextAttribute :
    Attribute
{
    private string primaryText;
    private string secondaryText;


    public PropertyTextAttribute(String primaryText, String secondaryText = "")
    {
        this.SetPrimaryText(primaryText);
        this.SetSecondaryText(secondaryText);
    }

    public string GetPrimaryText()
    {
        return primaryText;
    }

    protected void SetPrimaryText(string value)
    {
        this.primaryText = value;
    }

    public string GetSecondaryText()
    {
        return secondaryText;
    }

    protected void SetSecondaryText(string value)
    {
        this.secondaryText = value;
    }
}

[AttributeUsage(AttributeTargets.Property)]
public class PropertyTypeAttribute : 
    Attribute
{
    private Type targetType;


    public PropertyTypeAttribute( Type targetType)
    {
        this.SetTargetType(targetType);
    }

    public Type GetTargetType()
    {
        return targetType;
    }

    protected void SetTargetType(Type value)
    {
        this.targetType = value;
    }


}
