/*
 * Builds a checkerboard of two by two tiles sized from this object's scale. Once the player has
 * entered the trigger and startTime has run out, it drops the tiles row by row, one random tile at
 * a time, and destroys itself when none are left. Leaving after the countdown has finished stops
 * the dropping and rearms the countdown.
 */
using UnityEngine;
using System.Collections.Generic;

public class FloorScript : MonoBehaviour {

    float dX;
    float dZ;

    float tempStep;
    float tempStart;

    public GameObject tile1;
    public GameObject tile2;

    GameObject tempTile;

    int row;
    int collumn;

    bool start;

    List<GameObject> tiles = new List<GameObject>();
    List<GameObject> tileRow = new List<GameObject>();

    public float startTime = 2f;
    public float rowFallTime = 0.5f;
    public float tileLife = 5f;

	// Use this for initialization
	void Start () {
        GetComponent<MeshRenderer>().enabled = false;
        tempStart = startTime;
        dX = transform.localScale.x / 2;
        dZ = transform.localScale.z / 2;
        // Each tile waits rowFallTime / (2 * dX). For example, scale x 8 gives dX 4, so with
        // rowFallTime 0.5 a tile drops about every 0.0625 s and a row of four takes about 0.25 s.
        tempStep = rowFallTime / (2 * dX);

        transform.localScale = new Vector3(1, .2f, 1);

        GetComponent<BoxCollider>().size = new Vector3(2 * dX, 1, 2 * dZ - 2);

        MakeFloor();
	}

    void FixedUpdate()
    {
        if (!start)
        {
            return;
        }

        if (tempStart <= 0)
        {
            if (tileRow.Count == 0)
            {
                if (tiles.Count == 0)
                {
                    Destroy(gameObject);
                    return;
                }
                // Each row holds dX tiles, so this takes the last row MakeFloor built.
                int start = tiles.Count - (int)dX;

                tileRow = tiles.GetRange(start, (int)dX);
                tiles.RemoveRange(start, (int)dX);
            }
            if (tempStep <= 0)
            {
                int removed = Random.Range(0, tileRow.Count);
                tileRow[removed].GetComponent<Tile>().enabled = true;
                tileRow[removed].GetComponent<Tile>().Fall(tileLife);
                tileRow.RemoveAt(removed);

                tempStep = rowFallTime / (2 * dX);
            }
            else
            {
                tempStep -= Time.fixedDeltaTime;
            }
        }
        else
        {
            tempStart -= Time.fixedDeltaTime;
        }
    }

    void MakeFloor()
    {
        bool start = false;
        if (dX % 1 != 0 || dZ % 1 != 0)
        {
            Debug.LogWarning("The floor you are trying to make cannot contain an exact amount of tiles. \n Please make the floor's size an even number");
        }

        // Rows step by two from dZ down to just above -dZ, and columns do the same from dX. A
        // scale of 8 by 6 gives 3 rows of 4 tiles, centred at x 3, 1, -1, -3 and z 2, 0, -2.
        for (row = (int)dZ; row > -(int)dZ; row -= 2)
        {
            for (collumn = (int)dX; collumn > -(int)dX; collumn -= 2)
            {
                tempTile = Instantiate(start ? tile1 : tile2, transform.position + 
                                                                (collumn - 1) * Vector3.right + 
                                                                (row - 1) * Vector3.forward, Quaternion.identity) as GameObject;
                
                start = !start;

                tempTile.transform.parent = transform;

                tiles.Add(tempTile);
            }
            // When a row has an even number of tiles, the per-tile toggle ends where it began, so
            // it flips once more to offset the next row's pattern.
            start = dX % 2 == 0 ? !start : start;
        }
        tempTile = null;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))            
        {
            start = true;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player") && tempStart <= 0)
        {
            start = false;
            tempStart = startTime;
        }
    }
}
