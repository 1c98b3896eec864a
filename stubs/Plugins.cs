// Stand-ins for the outside plug-ins the game's scripts call: iTween's camera fade (no renderer: it
// keeps the fade amount last asked for), the spline walker of SWS, the camera's SmoothFollow and the
// store's product record of Sdkbox (nothing here buys).
using System;
using System.Collections;

public static class iTween {
	/// <summary>The fade amount last asked for: 0 clear, 1 black.</summary>
	public static float cameraFade;

	public static void CameraFadeAdd () { }

	public static void CameraFadeTo (Hashtable args) {
		cameraFade = Convert.ToSingle (args["amount"]);
	}

	public static Hashtable Hash (params object[] args) {
		Hashtable table = new Hashtable ();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}
}

public class SmoothFollow : UnityEngine.MonoBehaviour {
	public float distance = 10f;
	public float height = 5f;
}

namespace SWS {
	public class splineMove : UnityEngine.MonoBehaviour {
		public bool paused;
		public void Pause () { paused = true; }
		public void Resume () { paused = false; }
	}
}

namespace Sdkbox {
	public class Product {
		public string name;
		public string id;
	}
}
