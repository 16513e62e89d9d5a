using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Utils {

    // Removes every child now: detached and hidden at once, destroyed at the end of the frame.
    public static void ClearTransform (Transform parent) {
        for (int i = parent.childCount - 1; i >= 0; i--) {
            Transform child = parent.GetChild (i);
            child.SetParent (null);
            child.gameObject.SetActive (false);
            Object.Destroy (child.gameObject);
        }
    }

    // True when the pointer is not over the UI.
    public static bool IsNotUIClick () {
        return EventSystem.current == null || !EventSystem.current.IsPointerOverGameObject ();
    }

    // The first number in a name: "Level12" gives 12, no digits give 0.
    public static int ExtractNumber (string name) {
        int n;
        Match m = Regex.Match (name ?? "", @"\d+");
        return m.Success && int.TryParse (m.Value, out n) ? n : 0;
    }
}
