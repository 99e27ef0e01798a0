public class ItemHandler
{
	private readonly VcRedistVersion version;

	private readonly RegistryCheck[] valueChecks;

	private readonly RegistryCheck[] keyChecks;

	public ItemHandler(VcRedistVersion version, RegistryCheck[] valueChecks, RegistryCheck[] keyChecks)
	{
		this.version = version;
		this.valueChecks = valueChecks;
		this.keyChecks = keyChecks;
	}

	public RegistryCheck[] GetKeyChecks()
	{
		return keyChecks;
	}

	public RegistryCheck[] GetValueChecks()
	{
		return valueChecks;
	}

	public VcRedistVersion GetRedistVersion()
	{
		return version;
	}
}
