using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class UVScroller : MonoBehaviour
{
	// Texture offset units a second; UnderwaterEffects switches this on and off.
	public Vector2 speed = new Vector2(0.1f, 0.1f);
	
	public void Update () {
		renderer.material.mainTextureOffset = new Vector2(Time.time * speed.x, Time.time * speed.y);
	}
	
	public void Main()
	{
	}
}
