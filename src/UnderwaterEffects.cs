using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class UnderwaterEffects : MonoBehaviour
{
	// simple script to implement transition between water and underwater states
	
	public float waterLevel;
	public Color uColor = new Color(1, 1, 1, 1);
	public float uDensity = 0.05f;
	private Color aColor = new Color(1, 1, 1, 1);
	private float aDensity;
	public Renderer waterSurface;
	public Renderer underwaterSurface;
	public Color underWaterLightColor = new Color(0.1f, 0.1f, 0.1f, 0);
	public Light sunLight;
	public Light causticLight;
	private Color aboveWaterLighting;
	private bool below = false;
	private SequenceCookies cookie;
	private UVScroller UVScroll;
	
    public void Awake() {
	      //use world space water level if water height = 0
          if (waterLevel == 0) {
               var water = (Water) UnityEngine.Object.FindObjectOfType(typeof(Water));
               if (water) {
                    waterLevel = water.gameObject.transform.position.y;
               }
          }
  
	
	  // The fog and sun values are saved here so they can be restored on surfacing.
	  aColor = RenderSettings.fogColor; 	// getting the global fog values
	  aDensity = RenderSettings.fogDensity;
				
	  causticLight.enabled = false;		//setting up light queue
	  aboveWaterLighting = sunLight.color;

	  // The caustic light must carry SequenceCookies, and the underwater surface must carry
	  // UVScroller; otherwise the lines that disable them will throw.
	  cookie = (SequenceCookies) causticLight.GetComponent(typeof(SequenceCookies));
	  if (underwaterSurface)
	  	UVScroll = (UVScroller) underwaterSurface.GetComponent(typeof(UVScroller));
	
		// CHECK if underwaterSurface and waterSurface exists are exits
		if (!waterSurface || !underwaterSurface) {
			Debug.LogError("assign water & underwater surfaces");
			// The component is disabled, but the rest of Awake still runs.
			enabled = false;
		}
	
		if (underwaterSurface != null)
	      		underwaterSurface.enabled = false;
	  cookie.enabled = false;
	  if (underwaterSurface)
	  	UVScroll.enabled = false;
			
	}
		
	
    public void Update() {
		//if camera is above the water surface and the flag is set, restore the normal settings
		if (waterLevel < transform.position.y && below) {
			RenderSettings.fogDensity = aDensity;
	  	    RenderSettings.fogColor = aColor;
		    sunLight.color = aboveWaterLighting;
				
	  	    below = false;				
			waterSurface.enabled = true;
			underwaterSurface.enabled = false;
			causticLight.enabled = false;
		    cookie.enabled = false;
			UVScroll.enabled = false;
	  	}
		
		//change to underwater settings if camera is below waterlevel and flag is set to false
		if (waterLevel > transform.position.y && !below) {
	  	    RenderSettings.fogDensity = uDensity;
	  	    RenderSettings.fogColor = uColor;
	  	    sunLight.color = underWaterLightColor;
					
	  	    below = true;
			waterSurface.enabled = false;
			underwaterSurface.enabled = true;
			causticLight.enabled = true;
		    cookie.enabled = true;
			UVScroll.enabled = true;
		}
	}
	
	public void Main()
	{
	}
}
