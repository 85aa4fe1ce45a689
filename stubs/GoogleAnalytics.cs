// Stand-in for Google Analytics for Unity: prints each screen it would log.
using UnityEngine;

public class GoogleAnalytics {

	public static readonly GoogleAnalytics instance = new GoogleAnalytics ();

	public void LogScreen (string title) {
		Debug.Log ("Analytics: " + title);
	}
}
