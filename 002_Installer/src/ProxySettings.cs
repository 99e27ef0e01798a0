/*
 * Holds the server addresses and HTTP proxy options edited in a property grid, and lets them be
 * copied, compared and diffed. The constructor sets every string to empty and every enum to
 * Default. Clone goes through the protected copy constructor, which hands off to Copy, so Copy is
 * the one place that lists the copied fields. The grid asks IsEnabled about the names given in
 * EnabledName attributes, which greys out proxy fields that don't fit the chosen proxy type.
 * SettingsEqual gives only a yes or no, while BuildReport writes one line for each field that
 * differs, tagged with the caller's id.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

public class ProxySettings:
	UtilityCommon.PropertyGrid.IPropertyObject
{
	#region Implementation

	/// <summary>
	/// Decoded once, when the type is first used, and placed between the caller's id and the text
	/// of every BuildReport line.
	/// </summary>
	private static string				separator = Logger.Decode("", 15);

	private string						serverUrl1;
	private string						serverUrl2;
	private string						serverUrl3;

	/// <summary>
	/// The constructor doesn't set this field, and Copy, SettingsEqual and BuildReport don't touch
	/// it, so a clone starts with null here whatever the source held.
	/// </summary>
	[NonSerialized]
	internal string CachedOutput;

	private string						serverUrl4;
	private bool						expect100Continue;
	private ProxyType					proxyType;
	private string						proxyUrl;
	private ProxyAuthType				proxyAuthentication;
	private ProxyCredentialsMode		defaultProxyCredentials;
	private string						proxyUsername;
	private string						proxyPassword;

	/// <summary>
	/// Strings start empty rather than null, so comparisons and the grid see "" for values that
	/// were never set. The enums start at Default, matching their DefaultValue attributes, and
	/// Expect 100-Continue starts switched on.
	/// </summary>
	public ProxySettings()
	{			
		ServerUrl1						= "";
		ServerUrl2						= "";		
		ServerUrl3						= "";		
		ServerUrl4						= "";		
		HttpExpect100Continue			= true;
		HttpProxyType					= ProxyType.Default;
		HttpProxyUrl					= "";
		HttpProxyAuthentication			= ProxyAuthType.Default;
		HttpDefaultProxyCredentials		= ProxyCredentialsMode.Default;
		HttpProxyUsername				= "";
		HttpProxyPassword				= "";
	}

	/// <summary>
	/// Fields begin at their type defaults and are then filled through the virtual Copy, so a
	/// derived class that overrides Copy has its override run here.
	/// </summary>
	protected ProxySettings(ProxySettings source)
	{
		Copy(source);
	}

	public virtual UtilityCommon.PropertyGrid.IPropertyObject Clone()
	{
		return(new ProxySettings(this));
	}

	/// <summary>
	/// Copies field by field through the properties. An argument that is null or isn't a
	/// ProxySettings is ignored with no error and leaves this object unchanged.
	/// </summary>
	public virtual void Copy(UtilityCommon.PropertyGrid.IPropertyObject obj)
	{
		ProxySettings other	= obj as ProxySettings;
		if(other == null)		return;

		ServerUrl1					= other.ServerUrl1;
		ServerUrl2					= other.ServerUrl2;
		ServerUrl3					= other.ServerUrl3;
		ServerUrl4					= other.ServerUrl4;
		HttpExpect100Continue		= other.HttpExpect100Continue;
		HttpProxyType				= other.HttpProxyType;
		HttpProxyUrl				= other.HttpProxyUrl;
		HttpProxyAuthentication		= other.HttpProxyAuthentication;
		HttpDefaultProxyCredentials	= other.HttpDefaultProxyCredentials;
		HttpProxyUsername			= other.HttpProxyUsername;		
		HttpProxyPassword			= other.HttpProxyPassword;
	}

	public virtual string GetName()
	{
		return("");
	}

	/// <summary>
	/// Always the same size, 550 wide by 530 high, whatever the settings hold.
	/// </summary>
	public virtual Size GetSize()
	{
		return(new Size(550, 530));
	}

	/// <summary>
	/// IPropertyObject::IsEnabled
	/// </summary>
	public bool IsEnabled(string name)
	{
		// Only the Specified proxy type enables the proxy URL and credentials. For example, with
		// None, HasProxy, HasUserName and HasPassword are false but ProxyAuth is true. With
		// Default, only ProxyCred and unnamed properties are enabled.
		bool bProxyPreference	= HttpProxyType == ProxyType.Specified;

		if(name == "HasProxy")					return(bProxyPreference);
		if(name == "ProxyAuth")					return(bProxyPreference || HttpProxyType == ProxyType.None);
		if(name == "ProxyCred")					return(HttpProxyType == ProxyType.Default);
		if(name == "HasUserName")				return(bProxyPreference);
		if(name == "HasPassword")				return(bProxyPreference);

		// Any name not checked above stays enabled, and so does any property without an
		// EnabledName attribute.
		return(true);
	}

	public static bool SettingsEqual(ProxySettings first, ProxySettings second)
	{
		// Two nulls count as equal, but null against any object doesn't. Inside an object, a null
		// string and "" are unequal under string.Compare.
		if(first == null && second == null)	return(true);
		if(first	== null)			return(false);
		if(second	== null)			return(false);
		if(string.Compare(first.ServerUrl1,			second.ServerUrl1, true) != 0)						return(false);
		if(string.Compare(first.ServerUrl2,			second.ServerUrl2, true) != 0)						return(false);
		if(string.Compare(first.ServerUrl3,			second.ServerUrl3, true) != 0)						return(false);
		if(string.Compare(first.ServerUrl4,			second.ServerUrl4, true) != 0)						return(false);
		if(first.HttpExpect100Continue !=	second.HttpExpect100Continue)	return(false);
		if(first.HttpProxyType != second.HttpProxyType)						return(false);
		if(string.Compare(first.HttpProxyUrl,			second.HttpProxyUrl, true) != 0)						return(false);
		if(first.HttpProxyAuthentication != second.HttpProxyAuthentication)	return(false);
		if(first.HttpDefaultProxyCredentials != second.HttpDefaultProxyCredentials)	return(false);
		// Credentials compare with case, so "User" and "user" differ here, unlike the URLs above.
		if(string.Compare(first.HttpProxyUsername,	second.HttpProxyUsername,false) != 0)			return(false);
		if(string.Compare(first.HttpProxyPassword,	second.HttpProxyPassword,false) != 0)			return(false);
		return(true);
	}

	/// <summary>
	/// Uses the same field order and the same case rules as SettingsEqual, adding one line per
	/// mismatch, so an empty result means SettingsEqual would return true for a non-null other.
	/// Each line starts with id and the decoded separator.
	/// </summary>
	public string BuildReport(ProxySettings other, string id)
	{
		StringBuilder s = new StringBuilder();

		// With nothing to compare against, a single line is written and no fields are checked.
		if(other == null)
		{
			s.AppendLine(id + separator + "");
			return(s.ToString());
		}

		if(string.Compare(ServerUrl1,				other.ServerUrl1, true) != 0)				s.AppendLine(id + separator + "");
		if(string.Compare(ServerUrl2,				other.ServerUrl2, true) != 0)				s.AppendLine(id + separator + "");
		if(string.Compare(ServerUrl3,				other.ServerUrl3, true) != 0)				s.AppendLine(id + separator + "");
		if(string.Compare(ServerUrl4,				other.ServerUrl4, true) != 0)				s.AppendLine(id + separator + "");
		if(this.HttpExpect100Continue !=			other.HttpExpect100Continue)			s.AppendLine(id + separator + "");
		if(HttpProxyType != other.HttpProxyType)															s.AppendLine(id + separator + "");
		if(string.Compare(HttpProxyUrl,				other.HttpProxyUrl, true) != 0)				s.AppendLine(id + separator + "");
		if(HttpProxyAuthentication != other.HttpProxyAuthentication)										s.AppendLine(id + separator + "");
		if(HttpDefaultProxyCredentials != other.HttpDefaultProxyCredentials)								s.AppendLine(id + separator + "");
		if(string.Compare(HttpProxyUsername,		other.HttpProxyUsername,false) != 0)	s.AppendLine(id + separator + "");
		if(string.Compare(HttpProxyPassword,		other.HttpProxyPassword,false) != 0)	s.AppendLine(id + separator + "");

		return(s.ToString());
	}


  
	/// <summary>
	/// PropertyOrder numbers run 1 to 4 for the server addresses, then 5 for Expect 100-Continue,
	/// and start again at 1 in the proxy categories. That suggests the ordering is applied within a
	/// category.
	/// </summary>
	[UtilityCommon.PropertyGrid.SerialProperty("ServerUrl1","")]
	[ReadOnly(false), Category("1. Server"),  DisplayName("Server address #1"), Description("Enter the full primary HTTP address:port of the server. Examples: http://SomeNet.com:8080/ , http://10.1.1.1:80/"), Browsable(true)]
	[UtilityCommon.PropertyGrid.PropertyOrder(1)]
	public string ServerUrl1 { get{return(this.serverUrl1);}	set{this.serverUrl1=value;} }

	[UtilityCommon.PropertyGrid.SerialProperty("ServerUrl2","")]
	[ReadOnly(false), Category("1. Server"),  DisplayName("Server address #2"), Description("Enter the full secondary HTTP address:port of the server. Examples: http://SomeNet.com:8080/ , http://10.1.1.1:80/"), Browsable(true)]
	[UtilityCommon.PropertyGrid.PropertyOrder(2)]
	public string ServerUrl2 { get{return(this.serverUrl2);}	set{this.serverUrl2=value;} }

	[UtilityCommon.PropertyGrid.SerialProperty("ServerUrl3","")]
	[ReadOnly(false), Category("1. Server"), DisplayName("Server address #3"), Description("Enter the full 3rd HTTP address:port of the server. Examples: http://SomeNet.com:8080/ , http://10.1.1.1:80/"), Browsable(true)]
	[UtilityCommon.PropertyGrid.PropertyOrder(3)]
	public string ServerUrl3 { get{return(this.serverUrl3);}	set{this.serverUrl3=value;} }

	[UtilityCommon.PropertyGrid.SerialProperty("ServerUrl4","")]
	[ReadOnly(false), Category("1. Server"),  DisplayName("Server address #4"), Description("Enter the full 4th HTTP address:port of the server. Examples: http://SomeNet.com:8080/ , http://10.1.1.1:80/"), Browsable(true)]
	[UtilityCommon.PropertyGrid.PropertyOrder(4)]
	public string ServerUrl4 { get{return(this.serverUrl4);}	set{this.serverUrl4=value;} }

	/// <summary>
	/// Covers the HTTP Expect: 100-continue handshake. The description advises turning it off only
	/// when a server answers with 417 Expectation Failed.
	/// </summary>
	[UtilityCommon.PropertyGrid.SerialProperty("HttpExpect100Continue","")]
	[ReadOnly(false), Category("2. Connection"),  DisplayName("Expect 100-Continue"), Description("This behaviour is supported by most HTTP proxy servers. Disable this behaviour only if you encounter (417) Expectation Failed warnings."), DefaultValue(true), Browsable(true)]
	[UtilityCommon.PropertyGrid.PropertyOrder(5)]
	public bool HttpExpect100Continue { get{return(this.expect100Continue);}	set{this.expect100Continue=value;} }

	/// <summary>
	/// The enum converter shows each value by its display name, both in the grid and in serialized
	/// text. This value also drives every IsEnabled answer for the proxy fields below.
	/// </summary>
	[UtilityCommon.PropertyGrid.SerialProperty("HttpProxyType","")]
	[UtilityCommon.PropertyGrid.SerialTypeConverter(typeof(UtilityCommon.PropertyGrid.EnumNameConverter<ProxyType,ProxyTypeNames>))]
	[ReadOnly(false), Category("3. Proxy Server (HTTP)"),  DisplayName("Type"), Description("Licensing can contact the server, using the default Internet Explorer proxy settings (if configured), using a user specified proxy, or directly without using any proxy."), TypeConverter(typeof(UtilityCommon.PropertyGrid.EnumNameConverter<ProxyType,ProxyTypeNames>)),  DefaultValue(ProxyType.Default), Browsable(true)]
	[UtilityCommon.PropertyGrid.PropertyOrder(1)]
	public ProxyType HttpProxyType { get{return(this.proxyType);}	set{this.proxyType=value;} }

	/// <summary>
	/// Editable only when HttpProxyType is Specified, through the HasProxy name checked in
	/// IsEnabled.
	/// </summary>
	[UtilityCommon.PropertyGrid.SerialProperty("HttpProxyUrl","")]
	[ReadOnly(false), Category("3. Proxy Server (HTTP)"),  DisplayName("URL"), Description("Enter the address:port of your network proxy if it is different than the Internet Explorer default proxy. Examples: http://SomeNet.com:8080/ , http://10.1.1.1:80/"), UtilityCommon.PropertyGrid.EnabledName("HasProxy"), DefaultValue(""), Browsable(true)]
	[UtilityCommon.PropertyGrid.PropertyOrder(1)]
	public string HttpProxyUrl { get{return(this.proxyUrl);}	set{this.proxyUrl=value;} }

	/// <summary>
	/// Editable when HttpProxyType is Specified or None, but not when it is Default.
	/// </summary>
	[UtilityCommon.PropertyGrid.SerialProperty("HttpProxyAuthentication","")]
	[UtilityCommon.PropertyGrid.SerialTypeConverter(typeof(UtilityCommon.PropertyGrid.EnumNameConverter<ProxyAuthType,ProxyAuthNames>))]
	[ReadOnly(false), Category("4. Proxy User Authentication"),  DisplayName("Authentication"), Description("Select the authentication method employed by your proxy server. Select Default if unknown."), TypeConverter(typeof(UtilityCommon.PropertyGrid.EnumNameConverter<ProxyAuthType,ProxyAuthNames>)),  DefaultValue(ProxyAuthType.Default), Browsable(true)]
	[UtilityCommon.PropertyGrid.PropertyOrder(1)]
	[UtilityCommon.PropertyGrid.EnabledName("ProxyAuth")]
	public ProxyAuthType HttpProxyAuthentication { get{return(this.proxyAuthentication);}	set{this.proxyAuthentication=value;} }

	/// <summary>
	/// Editable only when HttpProxyType is Default, the reverse of the username and password
	/// fields.
	/// </summary>
	[UtilityCommon.PropertyGrid.SerialProperty("HttpDefaultProxyCredentials","")]
	[UtilityCommon.PropertyGrid.SerialTypeConverter(typeof(UtilityCommon.PropertyGrid.EnumNameConverter<ProxyCredentialsMode,ProxyCredentialsNames>))]
	[ReadOnly(false), Category("4. Proxy User Authentication"),  DisplayName("Credentials for default web proxy"), Description("Select Default if the default web proxy uses the same credentials as the Internet Explorer proxy (if used), None if no credentials are used, Network if your proxy uses your network credentials, or System if your proxy uses your Windows login credentials."), TypeConverter(typeof(UtilityCommon.PropertyGrid.EnumNameConverter<ProxyCredentialsMode,ProxyCredentialsNames>)),  DefaultValue(ProxyCredentialsMode.Default), Browsable(true)]
	[UtilityCommon.PropertyGrid.PropertyOrder(2)]
	[UtilityCommon.PropertyGrid.EnabledName("ProxyCred")]
	public ProxyCredentialsMode HttpDefaultProxyCredentials { get{return(this.defaultProxyCredentials);}	set{this.defaultProxyCredentials=value;} }

	/// <summary>
	/// Enabled through HasUserName, which IsEnabled ties to the Specified proxy type, just like
	/// HasProxy.
	/// </summary>
	[UtilityCommon.PropertyGrid.SerialProperty("HttpProxyUsername","")]
	[ReadOnly(false), Category("4. Proxy User Authentication"),  DisplayName("Username"), Description("Enter the username required by your proxy server for authentication. Leave blank if not required."), UtilityCommon.PropertyGrid.EnabledName("HasUserName"), DefaultValue(""), Browsable(true)]
	[UtilityCommon.PropertyGrid.PropertyOrder(3)]
	public string HttpProxyUsername { get{return(this.proxyUsername);}	set{this.proxyUsername=value;} }

	/// <summary>
	/// PasswordPropertyText masks the value in the grid only. The field still holds plain text,
	/// which Copy, SettingsEqual and BuildReport read directly.
	/// </summary>
	[UtilityCommon.PropertyGrid.SerialProperty("HttpProxyPassword","")]
	[ReadOnly(false), Category("4. Proxy User Authentication"),  DisplayName("Password"), Description("Enter the password required by your proxy server for authentication. Leave blank if not required."), PasswordPropertyText(true),  UtilityCommon.PropertyGrid.EnabledName("HasPassword"), DefaultValue(""), Browsable(true)]
	[UtilityCommon.PropertyGrid.PropertyOrder(4)]
	public string HttpProxyPassword { get{return(this.proxyPassword);}	set{this.proxyPassword=value;} }
	#endregion

}
