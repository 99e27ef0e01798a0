/*
 * Declares the shared static state of VcRedistDetector2: an index, read-only strings and a count,
 * an enabled flag, a handler, and the single shared instance that SetInstance sets.
 */
using System;

public partial class VcRedistDetector2 : CacheBase {
	private static System.Collections.SortedList entryIndex;

	/// <summary>
	/// Being readonly, this array reference can only be assigned in a constructor, though its
	/// elements can still change.
	/// </summary>
	private readonly ItemHandler[] entries;

	private static readonly string StringOne;

	private static readonly string StringTwo;

	private static readonly string StringThree;

	private static readonly string Resources;

	private static readonly string StringFive;

	private static readonly string StringSix;

	private static readonly string StringSeven;

	private static readonly string StringEight;

	private static readonly string StringNine;

	private static readonly string StringTen;

	private static readonly string StringEleven;

	private static readonly string StringTwelve;

	private static readonly string StringThirteen;

	private static VcRedistDetector2 Instance;

	public static bool IsEnabled;

	private static readonly int MaxCount;

	private static InstallationChangedHandler installationChangedHandler;

	/// <summary>
	/// Serializers that honour NonSerialized skip this field.
	/// </summary>
	[System.NonSerialized]
	internal string Name;

	[System.Runtime.CompilerServices.SpecialName]
	private static void SetInstance(VcRedistDetector2 instance) {
		Instance = instance;
	}
}
