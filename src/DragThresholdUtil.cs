using UnityEngine;
using UnityEngine.EventSystems;

public class DragThresholdUtil : MonoBehaviour {
	// This script is just a quick setting of the threshold value in the EventSystem.
	// The value should be high enough to combat accidental drags
	void Start () {
		var defaultThreshold = EventSystem.current.pixelDragThreshold;

		// The threshold scales with dpi relative to 160. For example, 5 pixels at 320 dpi becomes
		// 10. Max keeps it from falling below the default, for instance when dpi reads 0.
		EventSystem.current.pixelDragThreshold = Mathf.Max (defaultThreshold, (int)(defaultThreshold * Screen.dpi / 160f));
	}
}
