/*
 * Decides whether the item has content: a non-empty own title means yes, an empty or excluded base
 * title means no, and otherwise ResolveState hands the decision to ExportDocument.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Windows.Forms;
using XmlProperty;

public partial class ContentChecker : ConfigItem
{
	public bool HasContent()
	{
		bool unsaved = false;
		if (!string.IsNullOrEmpty(this.Title()))
		{
			return true;
		}
		if (string.IsNullOrEmpty(base.Title()))
		{
			return false;
		}
		// A base title containing the text from Localizer.b counts as no content.
		if (base.Title().Contains(Localizer.b("", 4)))
		{
			return false;
		}
		unsaved = true;
		return this.ResolveState(false, false, unsaved);
	}

	public bool ResolveState(bool option1, bool option2, bool? state)
	{
		// Passes no ContentChecker to ExportDocument.
		return this.ExportDocument(option1, option2, (ContentChecker)null, state);
	}
}
