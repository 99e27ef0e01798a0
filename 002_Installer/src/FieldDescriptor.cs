using System.Xml;

public class FieldDescriptor
{
	public XmlNode Node;

	private int position;

	private string text;

	private bool enabled;

	private ValueHolder container;

	private string name;

	public string Name
	{
		get { return name; }
		private set { name = value; }
	}

	public int Position
	{
		get { return position; }
		private set { position = value; }
	}

	private string Text
	{
		set { text = value; }
	}

	public bool Enabled
	{
		get { return enabled; }
		private set { enabled = value; }
	}

	public ValueHolder Container
	{
		get { return container; }
		private set { container = value; }
	}

	public FieldDescriptor(string name, string text, bool enabled)
	{
		Name = name;
		Node = null;
		Position = 0;
		Enabled = enabled;
		Container = null;
		Text = text;
	}

	public FieldDescriptor(string name, int position, bool enabled, ValueHolder container)
	{
		Name = name;
		Node = null;
		Position = position;
		Enabled = enabled;
		Container = container;
		Text = null;
	}
}
