// A plain stand-in of the TapForTap ad SDK: it prints where the banner would stand.
using UnityEngine;

public enum TapForTapVerticalAlignment { Bottom }

public enum TapForTapHorizontalAlignment { Center }

public static class TapForTap
{
	public static void initialize(string appId) { }

	public static void CreateAdView(TapForTapVerticalAlignment vertical, TapForTapHorizontalAlignment horizontal) =>
		Debug.Log($"ad banner: {vertical} {horizontal}");
}
