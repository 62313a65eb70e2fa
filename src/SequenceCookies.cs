/*
 * Cycles the light's cookie through textures, switching every changeInterval seconds and wrapping
 * around. With 0.33 and 3 textures, at time 1.0 the index is (int)(3.03 % 3) = 0.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SequenceCookies : MonoBehaviour
{
    public Texture[] textures;
    public float changeInterval = 0.33f;
    public void Update () {
        if (textures.Length == 0)
            return;
        int index = (int)((Time.time/changeInterval) % textures.Length);
        light.cookie = textures[index];
    }
	
	public void Main()
	{
	}
}
