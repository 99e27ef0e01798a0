public enum ClientProfile
{
	Default2,
	Client,
	Full,
	Extended
}
