/*
 * Links four terrains as a 2x2 tile, in edit mode too. It throws unless exactly four are assigned.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[ExecuteInEditMode]
public class TerrainTiler : MonoBehaviour
{
    public Terrain[] terrains;
    public void Start () {
        if (terrains.Length != 4)
            throw new Exception("Incorrect number of terrains");
        // The arguments are left, top, right, bottom. Terrain 0 is top-left, 1 top-right, 2
        // bottom-left and 3 bottom-right.
        terrains[0].SetNeighbors(null, null, terrains[1], terrains[2]);
        terrains[1].SetNeighbors(terrains[0], null, null, terrains[3]);
        terrains[2].SetNeighbors(null, terrains[0], terrains[3], null);
        terrains[3].SetNeighbors(terrains[2], terrains[1], null, null);
    }
	
	public void Main()
	{
	}
}
