// Stand-in for the RevMob SDK: prints the full-screen ads it would show.
using System.Collections.Generic;
using UnityEngine;

public class RevMob {

	public static RevMob Start (Dictionary<string, string> appIds) {
		Debug.Log ("RevMob: started");
		return new RevMob ();
	}

	public void ShowFullscreen () {
		Debug.Log ("RevMob: full screen shown");
	}
}
