/*
 * Copies the public properties of an object that carry a PropertyTextAttribute into child elements
 * of an XML container, and reads them back again. Save and Load find or create the container and
 * store it with the target in a small context object. ForEachProperty then walks the properties by
 * reflection and hands each marked one, along with an optional TypeConverter, to that context's
 * method. That method forwards to WriteProperty or ReadProperty. Each property maps to a child
 * element matched by its name attribute, with the text kept in a value attribute. A failure on one
 * property is logged and does not stop the others.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;

public static class PropertyXmlSerializer
{
    /// <summary>
    /// Optional sink for error and trace messages. When it is null, all messages are dropped, and
    /// any exception it throws is swallowed by LogError and LogTrace.
    /// </summary>
    public static Action<string> MessageLogger;
    /// <summary>
    /// Static and shared by every call. It is only ever assigned true, in the catch blocks of
    /// ReadProperty and WriteProperty, so after the first failure LogTrace forwards messages for
    /// all later saves and loads in the process.
    /// </summary>
    private static bool hasFailed = false;

    /// <summary>
    /// A null target or parent makes this do nothing. Otherwise the container is created if it is
    /// absent, so a save always leaves a container behind.
    /// </summary>
    public static void Save(object target, XmlElement parent, string name)
    {
        PropertyXmlSerializer.SaveContext context = new PropertyXmlSerializer.SaveContext();
        context.Target = target;
        if (context.Target == null || parent == null)
            return;
        context.Element = PropertyXmlSerializer.FindContainer(parent, name, true);
        Action<PropertyInfo, PropertyTextAttribute, TypeConverter> action = new Action<PropertyInfo, PropertyTextAttribute, TypeConverter>(context.ApplySave);
        PropertyXmlSerializer.ForEachProperty(context.Target, action);
    }

    /// <summary>
    /// Unlike Save, this never creates the container. If the container is absent, the method
    /// returns and the target keeps its current values.
    /// </summary>
    public static void Load(object target, XmlElement parent, string name)
    {
        PropertyXmlSerializer.LoadContext context = new PropertyXmlSerializer.LoadContext();
        context.Target = target;
        if (context.Target == null || parent == null)
            return;
        context.Element = PropertyXmlSerializer.FindContainer(parent, name, false);
        if (context.Element == null)
            return;
        Action<PropertyInfo, PropertyTextAttribute, TypeConverter> action = new Action<PropertyInfo, PropertyTextAttribute, TypeConverter>(context.ApplyLoad);
        PropertyXmlSerializer.ForEachProperty(context.Target, action);
    }

    /// <summary>
    /// A missing element leaves the property as it is. Conversion is tried in this order: the
    /// declared converter, then Enum.Parse for enums, then Convert.ChangeType. For example, an int
    /// property with value "42" goes through ChangeType and becomes 42. On any exception the
    /// property keeps its old value and the error is logged.
    /// </summary>
    private static void ReadProperty(
      object target,
      XmlElement container,
      PropertyInfo property,
      PropertyTextAttribute text,
      TypeConverter converter)
    {
        string context = "";
        string value = "";
        try
        {
            XmlElement element = PropertyXmlSerializer.FindVariable(container, text.GetPrimaryText(), false);
            if (element == null)
                return;
            // The raw text is captured before conversion so that the catch block can log the exact
            // value that failed.
            value = element.GetAttribute("value");
            if (converter != null)
            {
                context = "";
                property.SetValue(target, converter.ConvertFromString(element.GetAttribute("value")), (object[])null);
            }
            else
            {
                if (property.PropertyType.IsEnum)
                {
                    context = "";
                    property.SetValue(target, Enum.Parse(property.PropertyType, element.GetAttribute("value")), (object[])null);
                }
                else
                {
                    context = "";
                    property.SetValue(target, Convert.ChangeType(element.GetAttribute("value"), property.PropertyType), (object[])null);
                }
            }
        }
        catch (Exception ex)
        {
            PropertyXmlSerializer.LogError(PropertyXmlSerializer.DescribeException(ex, context));
            PropertyXmlSerializer.LogError("" + value);
            PropertyXmlSerializer.hasFailed = true;
            global::System.Diagnostics.Trace.WriteLine(ex.Message);
        }
    }

    /// <summary>
    /// The element is created if it is missing. A null property value stores the attribute's
    /// secondary text in its place. Otherwise the converter's string form is used, falling back to
    /// ToString. An exception, such as one from a property with no getter, is logged rather than
    /// thrown.
    /// </summary>
    private static void WriteProperty(
      object target,
      XmlElement container,
      PropertyInfo property,
      PropertyTextAttribute text,
      TypeConverter converter)
    {
        string context = "";
        string value = "";
        try
        {
            XmlElement element = PropertyXmlSerializer.FindVariable(container, text.GetPrimaryText(), true);
            object current = property.GetValue(target, (object[])null);
            if (current == null)
            {
                context = "";
                value = text.GetSecondaryText();
                element.SetAttribute("value", text.GetSecondaryText());
            }
            else if (converter != null)
            {
                context = "";
                value = converter.ConvertToString(current);
                element.SetAttribute("value", converter.ConvertToString(current));
            }
            else
            {
                context = "";
                value = current.ToString();
                element.SetAttribute("value", current.ToString());
            }
        }
        catch (Exception ex)
        {
            PropertyXmlSerializer.LogError(PropertyXmlSerializer.DescribeException(ex, context));
            PropertyXmlSerializer.LogError("" + value);
            PropertyXmlSerializer.hasFailed = true;
            global::System.Diagnostics.Trace.WriteLine(ex.Message);
        }
    }

    /// <summary>
    /// The lookup matches any child element whose name attribute equals name, not only var
    /// elements. With a null name, it takes the first var child instead. A container created here
    /// is always a var element, named only when name is given.
    /// </summary>
    private static XmlElement FindContainer(XmlElement parent, string name, bool create)
    {
        XmlElement container = (XmlElement)null;
        if (name != null)
            container = parent.SelectSingleNode(string.Format("./*[@name=\'{1}\']", "", name)) as XmlElement;
        else
            container = parent.SelectSingleNode("./var") as XmlElement;
        if (container == null && create)
        {
            container = parent.OwnerDocument.CreateElement("var");
            if (name != null)
                container.SetAttribute("name", name);
            parent.AppendChild((XmlNode)container);
        }
        return container;
    }

    /// <summary>
    /// Uses the same name-attribute lookup as FindContainer. A newly created element gets its value
    /// attribute straight away, before the caller overwrites it.
    /// </summary>
    private static XmlElement FindVariable(XmlElement parent, string name, bool create)
    {
        string path = string.Format("./*[@name=\'{1}\']", "", name);
        XmlElement variable = parent.SelectSingleNode(path) as XmlElement;
        if (variable == null && create)
        {
            variable = parent.OwnerDocument.CreateElement("var");
            variable.SetAttribute("name", name);
            variable.SetAttribute("value", "");
            parent.AppendChild((XmlNode)variable);
        }
        return variable;
    }

    /// <summary>
    /// Type.GetProperties with no flags returns every public property, static ones included. A
    /// property without a PropertyTextAttribute is skipped.
    /// </summary>
    private static void ForEachProperty(object target, Action<PropertyInfo, PropertyTextAttribute, TypeConverter> action)
    {
        if (target != null)
        {
            PropertyXmlSerializer.LogTrace("");
            PropertyXmlSerializer.LogTrace("" + target.GetType().FullName);
        }
        PropertyInfo[] properties = target.GetType().GetProperties();
        int count = ((IEnumerable<PropertyInfo>)properties).Count<PropertyInfo>();
        for (int index = 0; index < count; ++index)
        {
            // SingleOrDefault throws if a property carries more than one matching attribute. That
            // exception is not caught here, so it ends the whole save or load. The text attribute
            // is searched with inheritance, but the type attribute below is not.
            PropertyTextAttribute text = Enumerable.SingleOrDefault<object>((IEnumerable<object>)properties[index].GetCustomAttributes(typeof(PropertyTextAttribute), true)) as PropertyTextAttribute;
            if (text != null)
            {
                PropertyXmlSerializer.LogTrace("" + text.GetPrimaryText());
                TypeConverter converter = (TypeConverter)null;
                PropertyTypeAttribute typeAttribute = Enumerable.SingleOrDefault<object>((IEnumerable<object>)properties[index].GetCustomAttributes(typeof(PropertyTypeAttribute), false)) as PropertyTypeAttribute;
                if (typeAttribute != null)
                {
                    PropertyXmlSerializer.LogTrace("" + typeAttribute.GetTargetType().FullName);
                    // The converter is built with a parameterless constructor. If the named type
                    // is not a TypeConverter, the as cast yields null, and the property falls back
                    // to the enum or ChangeType path. A constructor failure here is not caught.
                    converter = Activator.CreateInstance(typeAttribute.GetTargetType()) as TypeConverter;
                    PropertyXmlSerializer.LogTrace("");
                }
                else
                {
                    PropertyXmlSerializer.LogTrace("");
                }
                if (converter == null)
                    PropertyXmlSerializer.LogTrace("");
                action(properties[index], text, converter);
                PropertyXmlSerializer.LogTrace("");
            }
        }
    }

    /// <summary>
    /// Errors go to the logger whenever one is set, whatever the failure flag says.
    /// </summary>
    private static void LogError(string message)
    {
        try
        {
            if (PropertyXmlSerializer.MessageLogger == null)
                return;
            PropertyXmlSerializer.MessageLogger(message);
        }
        catch
        {}
    }

    /// <summary>
    /// Trace messages are passed on only once a failure has been recorded and a logger exists.
    /// </summary>
    private static void LogTrace(string message)
    {
        try
        {
            if (!PropertyXmlSerializer.hasFailed || PropertyXmlSerializer.MessageLogger == null)
                return;
            PropertyXmlSerializer.MessageLogger(message);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Builds a multi-line description of the exception. A null context is left out, and a null
    /// exception returns right after the header line. Any exception raised while building the text
    /// is appended to the result instead of being thrown.
    /// </summary>
    public static string DescribeException(Exception exception, string context)
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendLine("");
        try
        {
            if (context != null)
                stringBuilder.AppendLine("" + context);
            if (exception == null)
            {
                stringBuilder.AppendLine("");
                return stringBuilder.ToString();
            }
            if (!string.IsNullOrEmpty(exception.Message))
                stringBuilder.AppendLine("" + exception.Message);
            else
                stringBuilder.AppendLine("");
            stringBuilder.AppendLine("" + exception.GetType());
        }
        catch (Exception ex)
        {
            stringBuilder.AppendLine("" + ex.Message);
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Holds the target and container so that ApplyLoad fits the three-argument Action that
    /// ForEachProperty expects.
    /// </summary>
    private sealed class LoadContext
    {
        public object Target;
        public System.Xml.XmlElement Element;
        public LoadContext()
        {
        }
        internal void ApplyLoad(System.Reflection.PropertyInfo property, PropertyTextAttribute text, System.ComponentModel.TypeConverter converter)
        {
            PropertyXmlSerializer.ReadProperty(this.Target, this.Element, property, text, converter);
        }
    }

    /// <summary>
    /// The save-side counterpart of LoadContext, binding the same two values for WriteProperty.
    /// </summary>
    private sealed class SaveContext
    {
        public object Target;
        public System.Xml.XmlElement Element;
        public SaveContext()
        {
        }
        internal void ApplySave(System.Reflection.PropertyInfo property, PropertyTextAttribute text, System.ComponentModel.TypeConverter converter)
        {
            PropertyXmlSerializer.WriteProperty(this.Target, this.Element, property, text, converter);
        }
    }
}
