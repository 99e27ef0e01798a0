// where a settings object reads its values: from its node in the settings file, or its built-in defaults
// (XmlSettingsBase reads the file only under the first, its default(AccessSource))
public enum AccessSource
{
	UseFile,
	UseDefaults
}
