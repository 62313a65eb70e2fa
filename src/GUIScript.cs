/*
 * A component whose GUI and Main callbacks do nothing.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class GUIScript : MonoBehaviour
{
	public void OnGUI () {
	}
	
	public void Main()
	{
	}
}
