public class RegistryItem2
{
	private string label;

	private int ordinal;

	public RegistryItem2(string name, int sku)
	{
		Label = name;
		Ordinal = sku;
	}

	public string Label
	{
		get { return label; }
		private set { label = value; }
	}

	public int Ordinal
	{
		get { return ordinal; }
		private set { ordinal = value; }
	}
}
