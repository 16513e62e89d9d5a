/*
 * Empty WindowPopup subclass; all open and close behaviour is inherited.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.UI;
using SmartLocalization;

public class LoseWindow : WindowPopup {

}
