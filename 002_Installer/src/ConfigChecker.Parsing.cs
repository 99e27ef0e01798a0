/*
 * Builds a ConfigChecker from XML text by parsing it, selecting the root node with
 * BaseConfigNode.adr, and calling IsPackageRoot before returning it. TryFromXml splices a value
 * into XmlTemplate and returns null instead of throwing. BindChildren turns each base-class node
 * query into typed items and stores them.
 */
using System;
using System.Xml;

public partial class ConfigChecker : BaseConfigNode
{
    public static ConfigChecker FromXml(string xml)
    {
        try {
            if(xml != null && xml != "") {
            } else {
                // Null or empty input throws here, and the catch below wraps this exception too.
                throw new Exception(Logger.Decode("䉄", 18));
            }
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            XmlNode rootNode;
            rootNode = document.SelectSingleNode(BaseConfigNode.adr);
            if(rootNode == null) {
            } else {
                ConfigChecker config = new ConfigChecker(document, rootNode);
                ((BaseConfigNode)config).IsPackageRoot();
                return config;
            }
            // Reached only when the root selector matches nothing.
            throw new Exception(Logger.Decode("䉀", 18));
        } catch(Exception ex) {
            // Every failure in the try block, including the two throws above, is rethrown with
            // this prefix and the inner message.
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
            // Every occurrence of Placeholder in XmlTemplate is replaced with value, and the
            // result is parsed by FromXml.
            return FromXml(XmlTemplate.Replace(Placeholder, value));
        } catch {
        }
        // Any exception from FromXml is swallowed, so callers see only null.
        return null;
    }

    /// <summary>
    /// Each setter receives the typed collection built from its matching base-class node list.
    /// </summary>
    private void BindChildren()
    {
        this.SetShortcuts(ShortcutItem.FromXmlNodes(base.GetShortcutNodes()));
        this.SetEnvironmentSettings(EnvironmentSetting.FromNodes(base.GetSettingNodes()));
        this.SetRegistrySettings(RegistrySetting.FromNodes(base.GetRegistryNodes()));
        this.SetEntries(XmlNodeWrapper.WrapNodes(base.EntryNodes()));
        this.SetComponents(PatchComponent.CreateFromNodes(base.ComponentNodes()));
        this.SetRequirements(XmlSettingNode2.ParseAll(base.RequirementNodes()));
        this.SetCaches(CacheManager.FromNodeList(base.FileNodes()));
    }
}
