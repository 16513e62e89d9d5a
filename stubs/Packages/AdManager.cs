// Stand-in for the ad plugin's AdManager: playing an ad only reports it.
using UnityEngine;

public class AdManager {
    public static readonly AdManager Instance = new AdManager();

    public void ShowVideoSkippableOrFull() { Engine.Print("ad: video played"); }
}
