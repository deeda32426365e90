// Stand-in for the Unity engine (not Unity's code): Unity Ads without network.
using System;
namespace UnityEngine.Advertisements;

public enum ShowResult { Failed, Skipped, Finished }
public class ShowOptions { public Action<ShowResult> resultCallback; }
public static class Advertisement {
	// Stand-in only, not Unity's: whether an ad is ready and how a shown ad ends (StandIn.Reset restores these).
	public static bool StandInReady = true;
	public static ShowResult StandInResult = ShowResult.Finished;
	public static bool IsReady(string placementId) => StandInReady;
	public static void Show(string placementId, ShowOptions options) => options?.resultCallback?.Invoke(StandInReady ? StandInResult : ShowResult.Failed);
}
