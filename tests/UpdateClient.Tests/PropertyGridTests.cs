using System.ComponentModel;
using Xunit;

public class PropertyGridTests
{
    public class ProxyObject : ComponentInstance
    {
        public bool HasPassword { get; set; }

        [PropertyOrder(2), PropertyLabel("HasPassword")] public string Password { get; set; }
        [PropertyOrder(1)] public string Host { get; set; }
        [PropertyOrder(3), PropertyLabel("NoSuchSwitch")] public string User { get; set; }
    }

    // the grid shows the properties in their order; a labelled one is read-only while its switch is off
    [Fact]
    public void PropertiesSortedAndLockedByTheirSwitch()
    {
        ProxyObject proxy = new ProxyObject();
        PropertyDescriptorCollection properties = new SortedPropertyConverter().GetProperties(null, proxy, null);

        Assert.Equal(new[] { "HasPassword", "Host", "Password", "User" }, Names(properties));
        Assert.True(properties["Password"].IsReadOnly);
        Assert.False(properties["User"].IsReadOnly);
        Assert.False(properties["Host"].IsReadOnly);

        proxy.HasPassword = true;
        Assert.False(properties["Password"].IsReadOnly);
    }

    static string[] Names(PropertyDescriptorCollection properties)
    {
        string[] names = new string[properties.Count];
        for (int i = 0; i < names.Length; i++)
            names[i] = properties[i].Name;
        return names;
    }
}
