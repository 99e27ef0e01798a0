/*
 * Saves and restores the public properties of any object that carry SerialPropertyAttribute as
 * XML, under a paramlist element holding one param element per property with its text in a value
 * attribute. WriteObject and ReadObject find or create the paramlist, then ForEachSerialProperty
 * walks the properties, picks an optional TypeConverter and hands each one to WriteProperty or
 * ReadProperty. Conversion failures are caught per property, reported through MsgEvent and Trace,
 * and switch on the shared extended-info flag, so every later call also reports its progress.
 */
using System;
using System.Diagnostics;
using System.IO.Compression;
using System.IO.Pipes;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml;
using System.Reflection;
using System.ComponentModel;

namespace UtilityCommon.PropertyGrid
{
    public static class Serializer
    {
        const string Tab1 = "   ";
        const string Tab2 = "      ";
        /// <summary>
        /// Receives every diagnostic message; null means messages are dropped, and any exception it
        /// throws is swallowed by ShowInfo and ShowExtended.
        /// </summary>
        public static Action<string> MsgEvent;
        /// <summary>
        /// Only ever set to true, after the first failed property conversion; from then on every
        /// property walk in the process sends extended messages to MsgEvent.
        /// </summary>
        static bool bShowExtendedInfo = false;


        public static void WriteObject(object obj, XmlElement parent, string name)
        {
            if (obj == null)
                return;
            if (parent == null)
                return;

            // With create true, a missing paramlist is appended to parent, so the later getParam
            // calls always have a container.
            var paramlist = getParamlist(parent, name, true);

            ForEachSerialProperty(obj, (info, attr, tc) => WriteProperty(obj, paramlist, info, attr, tc));
        }

        public static void ReadObject(object obj, XmlElement parent, string name)
        {
            if (obj == null)
                return;
            if (parent == null)
                return;

            var paramlist = getParamlist(parent, name, false);
            
            // A missing paramlist leaves the object's properties exactly as they were.
            if (paramlist == null)
                return;

            ForEachSerialProperty(obj, (info, attr, tc) => ReadProperty(obj, paramlist, info, attr, tc));
        }

        /// <summary>
        /// Chooses the conversion in a fixed order: the attribute's TypeConverter if any, then
        /// Enum.Parse for enums, then Convert.ChangeType. For example, an int property with value
        /// "42" goes through ChangeType and becomes 42, while an enum value "Red" goes through
        /// Enum.Parse.
        /// </summary>
        static void ReadProperty(object obj, XmlElement paramlist, PropertyInfo property_info, SerialPropertyAttribute serial_attribute, TypeConverter tc)
        {
            var property_name = "";
            var property_value = "";
            try
            {
                var ps = getParam(paramlist, serial_attribute.Name, false);

                // A missing param leaves that one property unchanged, so XML written before the
                // property existed still loads.
                if (ps == null)
                    return;

                if (tc != null)
                {    
                    property_name = "";
                    property_info.SetValue(obj, tc.ConvertFromString(ps.GetAttribute("value")));
                }
                else if (property_info.PropertyType.IsEnum)
                {                   
                    property_name = "";
                    property_info.SetValue(obj, Enum.Parse(property_info.PropertyType, ps.GetAttribute("value")));
                }
                else
                {                   
                    property_name = "";
                    property_info.SetValue(obj, Convert.ChangeType(ps.GetAttribute("value"), property_info.PropertyType));
                }
                property_value = ps.GetAttribute("value");
            }
            catch (Exception e)
            {
                ShowInfo(GetException(e, property_name));
                ShowInfo("" + property_value);
                bShowExtendedInfo = true;
                Trace.WriteLine(e.Message);
            }
        }

        static void WriteProperty(object obj, XmlElement paramlist, PropertyInfo property_info, SerialPropertyAttribute serial_attribute, TypeConverter tc)
        {
            var property_name = "";
            var property_value = "";
            try
            {
                var ps = getParam(paramlist, serial_attribute.Name, true);

                var value = property_info.GetValue(obj);
                // A null property value is written as the attribute's DefaultValue instead of
                // being left empty.
                if (value == null)
                {
                    property_name = "";
                    property_value = serial_attribute.DefaultValue;
                    ps.SetAttribute("value", serial_attribute.DefaultValue);
                }
                else
                {
                    if (tc != null)
                    {
                        property_name = "";
                        property_value = tc.ConvertToString(value);
                        ps.SetAttribute("value", tc.ConvertToString(value));
                    }
                    else
                    {
                        // Without a converter ToString is used; for an enum that gives the member
                        // name, which Enum.Parse in ReadProperty accepts back.
                        property_name = "";
                        property_value = value.ToString();
                        ps.SetAttribute("value", value.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                ShowInfo(GetException(e, property_name));
                ShowInfo("" + property_value);
                bShowExtendedInfo = true;
                Trace.WriteLine(e.Message);
            }
        }

        static XmlElement getParamlist(XmlElement parent, string name, bool create)
        {
            XmlElement paramlist = null;

            // With a null name the first paramlist child is used, whatever name attribute it has.
            if (name == null)
                paramlist = parent.SelectSingleNode("paramlist") as XmlElement;
            else
                paramlist = parent.SelectSingleNode(string.Format("{0}[@name='{1}']", "paramlist", name)) as XmlElement;

            if (paramlist == null)
            {
                if (!create)
                    return null;
                paramlist = parent.OwnerDocument.CreateElement("paramlist");
                parent.AppendChild(paramlist);
                if (name != null)
                    paramlist.SetAttribute("name", name);
            }
            return paramlist;
        }

        static XmlElement getParam(XmlElement paramlist, string name, bool create)
        {
            var x = string.Format("{0}[@name='{1}']", "param", name);
            var ps = paramlist.SelectSingleNode(x) as XmlElement;

            if (ps != null)
                return ps;
            if (!create)
                return null;

            ps = paramlist.OwnerDocument.CreateElement("param");
            ps.SetAttribute("name", name);
            // A new param starts with an empty value so the attribute is present even before
            // WriteProperty sets it.
            ps.SetAttribute("value", "");
            paramlist.AppendChild(ps);
            return ps;
        }

        static void ForEachSerialProperty(object obj, Action<PropertyInfo, SerialPropertyAttribute, TypeConverter> action)
        {
            if (obj == null)
                return;

            ShowExtended("");
            ShowExtended("" + obj.GetType().FullName);

            // GetProperties without flags returns public instance and static properties.
            var infos = obj.GetType().GetProperties();
            var n = infos.Count();

            for (var i = 0; i < n; ++i)
            {
                // SingleOrDefault throws InvalidOperationException if more than one
                // SerialPropertyAttribute is returned; that exception is not caught here and ends
                // the whole walk.
                var serial_attribute = infos[i].GetCustomAttributes(typeof(SerialPropertyAttribute), true).SingleOrDefault() as SerialPropertyAttribute;
                if (serial_attribute == null)
                    continue;
                ShowExtended("" + serial_attribute.Name);

                TypeConverter tc = null;

                // The converter attribute is looked up without inheritance, unlike
                // SerialPropertyAttribute.
                var tcan = infos[i].GetCustomAttributes(typeof(SerialTypeConverterAttribute), false).SingleOrDefault() as SerialTypeConverterAttribute;
                if (tcan != null)
                {
                    ShowExtended("" + tcan.Type.FullName);
                    // A fresh converter is created for each property on every call and needs a
                    // parameterless constructor; if the created type is not a TypeConverter, tc
                    // stays null and the property falls back to the enum or ChangeType path.
                    tc = Activator.CreateInstance(tcan.Type) as TypeConverter;
                }

                ShowExtended("");
                if (tc == null)
                    ShowExtended("");
                action(infos[i], serial_attribute, tc);
                ShowExtended("");
            }
        }

        static void ShowInfo(string msg)
        {
            // Handler exceptions are swallowed so that reporting can never abort reading or
            // writing.
            try
            {
                if (MsgEvent != null)
                    MsgEvent(msg);
            }
            catch
            {
            }
            return;
        }
        static void ShowExtended(string msg)
        {          
            try
            {
                if (bShowExtendedInfo)
                    if (MsgEvent != null)
                        MsgEvent(msg);
            }
            catch
            {
            }
            return;        
        }

        /// <summary>
        /// Builds a multi-line text: one line first, then the caller line if Caller is not null,
        /// then the message and exception type, or a single placeholder line when e is null.
        /// </summary>
        public static string GetException(Exception e, string Caller)
        {
            var sb = new StringBuilder();
            sb.AppendLine("");

            try
            {
                if (Caller != null)
                    sb.AppendLine("" + Caller);

                if (e != null)
                {
                    if (!string.IsNullOrEmpty(e.Message))
                        sb.AppendLine("" + e.Message);
                    else
                        sb.AppendLine("");

                    sb.AppendLine("" + e.GetType());
                }
                else
                {
                    sb.AppendLine("");
                }
            }
            catch (Exception ex)
            {
                sb.AppendLine("" + ex.Message);
            }

            return sb.ToString();
        }
    }
}
