/*
 * Builds a random maze on a sizeX by sizeY grid in Awake and spawns a prefab for each open
 * interior cell. Every cell starts as wall and the outer ring is opened. dig then carves passages
 * from (2,2), moving two cells at a time. Each interior cell gets a four-bit mask of its open
 * neighbours, and that mask picks the blockParts entry to spawn. Gizmos draw the grid once Awake
 * has set isInitialized.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MageGenerator_MapCellParts
{

    /// <summary>
    /// Candidate prefabs for one neighbour mask; each spawned cell picks one at random.
    /// </summary>
    public Transform[] block;
}

[Serializable]
public class MageGenerator_MapCell
{

    public bool fWall = true;
	/// <summary>
	/// Stays -1 until Awake writes the mask; cells on the outer ring keep -1.
	/// </summary>
	public int blockType = -1;
}

[Serializable]
public class MazeGenerator : MonoBehaviour
{
	public int sizeX = 15;
	public int sizeY = 15;
	public Vector2 blockSize = new Vector2(15,15);
	/// <summary>
	/// Sixteen entries, one for each four-bit mask value from 0 to 15.
	/// </summary>
	public MageGenerator_MapCellParts[] blockParts = new MageGenerator_MapCellParts[16];
	public UnityScript.Lang.Array mapData = new UnityScript.Lang.Array();

    private bool isInitialized = false;

    private MageGenerator_MapCell GetCell(int x, int y) {
        return (MageGenerator_MapCell) ((UnityScript.Lang.Array) mapData[y])[x];
    }

	public void Awake () {
	    for (var y = 0; y < sizeY; y++) {
	        mapData[y] = new UnityScript.Lang.Array();                       // array of array
	        for (var x = 0; x < sizeX; x++)
	            ((UnityScript.Lang.Array) mapData[y])[x] = new MageGenerator_MapCell(); // array of struct
	    }
	
		// The opened ring counts as open for the masks of neighbouring cells. dig never reaches
		// it, because its targets stay within 2..size-3.
		for (var x = 0; x < sizeX; x++) {
			GetCell(x, 0).fWall = false;
			GetCell(x, sizeY - 1).fWall = false;
		}
		
		for (var y = 0; y < sizeY; y++) {
			GetCell(0, y).fWall = false;
			GetCell(sizeX - 1, y).fWall = false;
		}

        GetCell(2, 2).fWall = false;
        dig(2, 2);

        // Bit 1 is x-1, bit 2 is y+1, bit 4 is x+1 and bit 8 is y-1. A cell open to the left and
        // right gets 1|4 = 5.
        for (var y = 1; y < sizeY - 1; y++) {
            for (var x = 1; x < sizeX - 1; x++) {
                var type = 0;
                if (!GetCell(x - 1, y).fWall) type |= 1;
                if (!GetCell(x, y + 1).fWall) type |= 2;
                if (!GetCell(x + 1, y).fWall) type |= 4;
                if (!GetCell(x, y - 1).fWall) type |= 8;

                GetCell(x, y).blockType = type;
            }
        }

		isInitialized = true;
		
        // Only the range dig can open is spawned; row and column 1 always stay wall.
        for (var y = 2; y < sizeY - 2; y++) {
            for (var x = 2; x < sizeX - 2; x++) {
                if (!GetCell(x, y).fWall) {
                    var type = GetCell(x, y).blockType;

                    var ix = UnityEngine.Random.Range(0, blockParts[type].block.Length);
                    // The (x-1) offset puts cell (2,2) at (15,0,15) from the transform when
                    // blockSize is 15.
                    var blockPos = new Vector3((x - 1) * blockSize.x, 0, (y - 1) * blockSize.y) + transform.position;
                    Transform go = (Transform) UnityEngine.Object.Instantiate(blockParts[type].block[ix], blockPos, Quaternion.identity);
					var rot = go.eulerAngles;
					// Every piece gets yaw 270 whatever its type.
					rot.y = 270;
				    go.eulerAngles = rot;
                    // Names look like "4_6_type5_0": row, column, mask, variant.
                    go.name = y + "_" + x + "_type" + type + "_" + ix;
                    go.parent = transform;
                }
            }
        }
	}

    public void dig(int x, int y) {
        int mx = 0;
        int my = 0;
		
		int myRandom = UnityEngine.Random.Range(0, 4);
		int step = -1;
		for (var i = 0; i < 4; i++) {
			// Directions are tried counting down from a random start, mod 4. myRandom 1 gives the
			// order 1, 0, 3, 2.
			int direction = ((myRandom + step * i)+ 4) % 4;
			if(direction == 0) {
				mx = 0;
				my = -1;
			} else if (direction == 1) {
				mx = -1;
				my = 0;
			} else if (direction == 2) {
				mx = 0;
				my = 1;
			} else if (direction == 3) {
				mx = 1;
				my = 0;
			}
			
			// The target two cells away must lie inside 2..size-3 and still be wall. The cell
			// between and the target are then opened, and carving continues from the target.
			if (x + mx * 2 > 1 && y + my * 2 > 1 && x + mx * 2 < sizeX - 2 && y + my * 2 < sizeY - 2 && GetCell(x + mx * 2, y + my * 2).fWall) {
				GetCell(x + mx, y + my).fWall = false;
				GetCell(x + mx * 2, y + my * 2).fWall = false;
				
				dig(x + mx * 2, y + my * 2);
			}
		}
    }

    public void OnDrawGizmosSelected() {
        if (isInitialized) {
            for (var y = 1; y < sizeY - 1; y++) {
                for (var x = 1; x < sizeX - 1; x++) {
                    if (GetCell(x, y).fWall) {
                        Gizmos.color = new Color(1, 1, 1, 0.5f);
                        // Gizmos use unit spacing, not blockSize.
                        Gizmos.DrawWireCube(transform.position + new Vector3(x, 0, y), new Vector3(1, 1, 1));
                    } else {
                        // Higher masks draw lighter; mask 15 gives a ≈ 0.94.
                        float a = GetCell(x, y).blockType / 16.0f;
                        Gizmos.color = new Color(1, a, a, 0.3f);
                        Gizmos.DrawWireCube(transform.position + new Vector3(x, 0, y), new Vector3(0.3f, 0.3f, 0.3f));
                    }
                }
            }
        }
    }
	
	public void Main()
	{
	}
}
