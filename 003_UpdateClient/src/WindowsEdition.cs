// how the running Windows stands to an update's listed versions: a fits (or nothing is listed), b is below a
// listed version of the same major.minor, c is below one whose build is 9000
public enum WindowsEdition
{
	a,
	b,
	c
}
