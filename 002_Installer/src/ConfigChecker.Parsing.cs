using System;
using System.Xml;

public partial class ConfigChecker : BaseConfigNode
{
    public static ConfigChecker FromXml(string xml)
    {
        try {
            if(xml != null && xml != "") {
            } else {
                throw new Exception(Logger.Decode("䉄", 18));
            }
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            XmlNode rootNode;
            rootNode = document.SelectSingleNode(BaseConfigNode.adr);
            if(rootNode == null) {
            } else {
                ConfigChecker config = new ConfigChecker(document, rootNode);
                ((BaseConfigNode)config).a();
                return config;
            }
            throw new Exception(Logger.Decode("䉀", 18));
        } catch(Exception ex) {
            throw new Exception(Logger.Decode("䉀", 18) + ex.Message);
        }
    }
    public static ConfigChecker TryFromXml(string value)
    {
        try {
            if(value != null && value != "") {
            } else {
                return null;
            }
            return FromXml(XmlTemplate.Replace(Placeholder, value));
        } catch {
        }
        return null;
    }

    private void BindChildren()
    {
        this.a(ShortcutItem.FromXmlNodes(base.l()));
        this.a(EnvironmentSetting.FromNodes(base.s()));
        this.a(RegistrySetting.FromNodes(base.o()));
        this.a(XmlNodeWrapper.WrapNodes(base.m()));
        this.a(PatchComponent.CreateFromNodes(base.j()));
        this.a(XmlSettingNode2.ParseAll(base.h()));
        this.a(CacheManager.a(base.q()));
    }
}
