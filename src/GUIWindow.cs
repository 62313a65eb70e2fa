/*
 * While doWindow is true, draws a draggable window with an image toolbar on its bottom edge and a
 * close button at its top right. Inside the window, a mouse drag followed by a left-button release
 * over a toolbar slot logs that slot as dropped.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class GUIWindow : MonoBehaviour
{
	public Rect windowRect = new Rect(20, 20, 300, 200);
	public Texture2D closeicon;
	public bool doWindow = false;
	public Texture[] toolbarImages;
	public int toolbarInt = 0;
	public GUIStyle myStyle;
	/// <summary>
	/// Set by any drag event inside the window and cleared only when the release lands on a slot
	/// square.
	/// </summary>
	private bool dragging = false;
	
	public void OnGUI () {
		if (doWindow)
			windowRect = GUI.Window(0, windowRect, WindowFunction, "My Window");
	}
	
	public void WindowFunction (int windowID) {
		toolbarInt = GUI.Toolbar (new Rect(0, windowRect.height - 30, windowRect.width, 30), toolbarInt, toolbarImages, myStyle);
		
		if (Event.current.type == EventType.MouseDrag)
			dragging = true;
		
		if (dragging && Event.current.button == 0 && Event.current.type == EventType.MouseUp) {
			for (var i = 0; i < toolbarImages.Length; i++) {
				// Slot i starts at i times width divided by image count. With width 300 and 3
				// images, slot 1's square spans x 100..130 and y 170..200 in window coordinates.
				if (new Rect(i * (windowRect.width / toolbarImages.Length), windowRect.height - 30, 30, 30).Contains(Event.current.mousePosition)) {
						print(i + " dropped");
					dragging = false;
				}
			}
		}
		   
		if (GUI.Button(new Rect(windowRect.width - 100, 0, 100, 50), closeicon, myStyle))
			doWindow = false;
		
		// Called last, so the whole window acts as a drag handle and the controls above get their clicks first.
		GUI.DragWindow();
	}
	
	public void Main()
	{
	}
}
