using UnityEngine;
using System;

internal partial class GarbageCollectManager : MonoBehaviour
{
	private int frameFreq;

	public GarbageCollectManager()
	{
		// frame frequency to call System.GC.Collect()
		frameFreq = 30;
	}

	private void Update() {
		// Forces a collection whenever the frame count divides evenly by frameFreq (30 gives
		// frames 30, 60, 90); frameFreq must stay nonzero.
		if ( ( Time.frameCount % frameFreq ) == 0 ) {
			GC.Collect();
		}
	}

}
