/*
 * Draws a full-width image toolbar, 30 pixels high, along the screen bottom on every GUI pass, and
 * logs the selected index when a GUI control changed.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class GUIEquipment : MonoBehaviour
{
	public int toolbarInt = 0;
	public string[] toolbarStrings = new String[]{"Toolbar1", "Toolbar2", "Toolbar3"};
	public Texture[] toolbarImages;
	public GUIStyle myStyle;
	
	public void OnGUI () {
		toolbarInt = GUI.Toolbar (new Rect(0, Screen.height - 30, Screen.width, 30), toolbarInt, toolbarImages, myStyle);
		if (GUI.changed)
			print(toolbarInt + "  button was clicked");
	}
	
	public void Main()
	{
	}
}
