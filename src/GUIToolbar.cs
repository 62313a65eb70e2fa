/*
 * Draws the bottom image toolbar and, when the selection changes, finds a GUIWindow in the scene
 * and shows its window only while index 0 is selected.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class GUIToolbar : MonoBehaviour
{
	public int toolbarInt = 0;
	public string[] toolbarStrings = new String[]{"Toolbar1", "Toolbar2", "Toolbar3"};
	public Texture[] toolbarImages;
	public GUIStyle myStyle;
	
	public void OnGUI () {
		toolbarInt = GUI.Toolbar (new Rect(0, Screen.height - 30, Screen.width, 30), toolbarInt, toolbarImages, myStyle);
		if (GUI.changed)
		{
			print(toolbarInt + "  button was clicked");
			// FindObjectOfType returns a single instance, so only one GUIWindow is switched.
			var window = (GUIWindow) UnityEngine.Object.FindObjectOfType(typeof(GUIWindow));
			if (toolbarInt == 0)
				window.doWindow = true;
			else
				window.doWindow = false;
		}
	}
	
	public void Main()
	{
	}
}
