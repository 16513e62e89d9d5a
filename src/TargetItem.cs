/*
 * Sets a label's text and gives it the font that SmartLocalization's LanguageManager returns for
 * the key "Font".
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Analytics;
using Facebook.Unity;
using UnityEngine.UI;
using SmartLocalization;
public class TargetItem : MonoBehaviour {

	public Text textTarget;

	public void SetTargetText(string text)
	{
		textTarget.text = text;
		textTarget.font = SmartLocalization.LanguageManager.Instance.GetFont("Font");
	}
}
