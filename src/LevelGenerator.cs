/*
 * Builds a level on a cubic grid of cells: a free interior sized by the requested size, wrapped in
 * a blocked border two cells thick. The first platform goes on a random interior cell. Each later
 * platform is picked from unblocked cells on the three axis lines through the previous one, and
 * every placement blocks a neighbourhood around it so platforms stay apart. Platforms come from
 * the OPbase pool, and the last one placed is swapped for the Exit object. CreateLevel relies on
 * Awake having filled nearOffsets first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One grid cell. Position equals its array indices as a world position, and IsBlocked marks cells
/// that may no longer take a platform.
/// </summary>
public class Casella {
    public Vector3 Position;
    public GameObject currentObject;
    public bool IsBlocked;
    public int arrayX;
    public int arrayY;
    public int arrayZ;
}

/// <summary>
/// A step from one grid cell to another, in whole cells along each axis.
/// </summary>
public class Offset {
    public int x;
    public int y;
    public int z;

    public Offset(int x, int y, int z) {
        this.x = x;
        this.y = y;
        this.z = z;
    }
}

public class LevelGenerator : MonoBehaviour {
	
	public GameObject Exit;
	public GameObject Player;
	public GameObject StartPlatform;
	public GameObject Bussola;
	public GameObject PosFollow;
	public OPbase PlatformsPool;

	private Casella[,,] grid;
    private int currentSize;
	private int currentPlatformsNumber;
    /// <summary>
    /// Cells blocked around every placed platform. In each axis plane these are the cells with both
    /// coordinates within ±2 and a combined distance of at most 3, including the cell itself; that
    /// makes 49 offsets, each counted once.
    /// </summary>
    private List<Offset> nearOffsets;
    private List<Casella> listSelectables;
    /// <summary>
    /// Anchor for choosing the next platform; PlacePlatform updates it.
    /// </summary>
    Casella lastPlacedCasella;

	// Use this for initialization
	void Awake () {
		if(Exit == null) {
			Exit = GameObject.Find("exit");
		}
		
		if(Player == null) {
			Player = GameObject.Find("player");
		}
		
		if(StartPlatform == null) {
			StartPlatform = GameObject.Find("startPlatform");
		}
		
		if(Bussola == null) {
			Bussola = GameObject.Find("bussola");
		}
		
		if(PosFollow == null) {
			PosFollow = GameObject.Find("posFollow");
		}

        listSelectables = new List<Casella>();
        nearOffsets = new List<Offset>();

        // Because these offsets reach ±2 on each axis, the grid needs a two-cell border: any
        // unblocked cell sits at an index from 2 to currentSize-3, so adding an offset stays
        // inside the array.
        nearOffsets.Add(new Offset(-2,  1, 0));
        nearOffsets.Add(new Offset(-2,  0, 0));
        nearOffsets.Add(new Offset(-2, -1, 0));
        nearOffsets.Add(new Offset(-1,  2, 0));
        nearOffsets.Add(new Offset(-1,  1, 0));
        nearOffsets.Add(new Offset(-1,  0, 0));
        nearOffsets.Add(new Offset(-1, -1, 0));
        nearOffsets.Add(new Offset(-1, -2, 0));
        nearOffsets.Add(new Offset( 0,  2, 0));
        nearOffsets.Add(new Offset( 0,  1, 0));
        nearOffsets.Add(new Offset( 0,  0, 0));
        nearOffsets.Add(new Offset( 0, -1, 0));
        nearOffsets.Add(new Offset( 0, -2, 0));
        nearOffsets.Add(new Offset( 1,  2, 0));
        nearOffsets.Add(new Offset( 1,  1, 0));
        nearOffsets.Add(new Offset( 1,  0, 0));
        nearOffsets.Add(new Offset( 1, -1, 0));
        nearOffsets.Add(new Offset( 1, -2, 0));
        nearOffsets.Add(new Offset( 2,  1, 0));
        nearOffsets.Add(new Offset( 2,  0, 0));
        nearOffsets.Add(new Offset( 2, -1, 0));

        nearOffsets.Add(new Offset(-2,  0,  1));
        nearOffsets.Add(new Offset(-2,  0, -1));
        nearOffsets.Add(new Offset(-1,  0,  2));
        nearOffsets.Add(new Offset(-1,  0,  1));
        nearOffsets.Add(new Offset(-1,  0, -1));
        nearOffsets.Add(new Offset(-1,  0, -2));
        nearOffsets.Add(new Offset( 0,  0,  2));
        nearOffsets.Add(new Offset( 0,  0,  1));
        nearOffsets.Add(new Offset( 0,  0, -1));
        nearOffsets.Add(new Offset( 0,  0, -2));
        nearOffsets.Add(new Offset( 1,  0,  2));
        nearOffsets.Add(new Offset( 1,  0,  1));
        nearOffsets.Add(new Offset( 1,  0, -1));
        nearOffsets.Add(new Offset( 1,  0, -2));
        nearOffsets.Add(new Offset( 2,  0,  1));
        nearOffsets.Add(new Offset( 2,  0, -1));

        nearOffsets.Add(new Offset( 0,  2,  1));
        nearOffsets.Add(new Offset( 0,  2, -1));
        nearOffsets.Add(new Offset( 0,  1,  2));
        nearOffsets.Add(new Offset( 0,  1,  1));
        nearOffsets.Add(new Offset( 0,  1, -1));
        nearOffsets.Add(new Offset( 0,  1, -2));
        nearOffsets.Add(new Offset( 0, -1,  2));
        nearOffsets.Add(new Offset( 0, -1,  1));
        nearOffsets.Add(new Offset( 0, -1, -1));
        nearOffsets.Add(new Offset( 0, -1, -2));
        nearOffsets.Add(new Offset( 0, -2,  1));
        nearOffsets.Add(new Offset( 0, -2, -1));
    }

	public void CreateLevel (int size, int platformsNumber) {
        // Adds two border cells on each side of an axis. Size 10 gives a 14-cell axis whose free
        // indices run from 2 to 11, exactly 10 cells.
        currentSize = size + 4;
		currentPlatformsNumber = platformsNumber;

		// Returns the previous level's platforms to the pool before the grid is rebuilt.
		PlatformsPool.RemoveAll();

        grid = new Casella[currentSize, currentSize, currentSize];
		
        // Creare la griglia dove andranno a stare tutte le piattaforme (tutte le caselle)
        for (int i = 0; i < currentSize; i++) {
            for (int j = 0; j < currentSize; j++) {
                for (int k = 0; k < currentSize; k++) {
                    Casella newCasella = new Casella();
                    newCasella.Position = new Vector3(i, j, k);
                    newCasella.arrayX = i;
                    newCasella.arrayY = j;
                    newCasella.arrayZ = k;

                    if (i < 2 || j < 2 || k < 2) {
                        newCasella.IsBlocked = true;
                    }

                    if (i > currentSize - 3 || j > currentSize - 3 || k > currentSize - 3) {
                        newCasella.IsBlocked = true;
                    }

                    grid[i, j, k] = newCasella;
                }
            }
        }

        // Posizionare le prime piattaforme
        int distance = 7;
        PlaceFirstPlatform();

        // Each pass tries to add one platform. If it finds no candidate, nothing is placed and
        // lastPlacedCasella stays the same, so later passes scan the same exhausted lines and the
        // level can end with fewer platforms than requested.
        for(int i = 1; i < currentPlatformsNumber; i++) {
            listSelectables.Clear();

            // X pos
            for (int n = 0; n < currentSize; n++) {
                Casella currentCasella = grid[n, lastPlacedCasella.arrayY, lastPlacedCasella.arrayZ];
                if (!currentCasella.IsBlocked) {
                    // Only cells fewer than 7 cells away on this line become candidates; farther
                    // ones are blocked for good. PlacePlatform has already blocked ±2 along each
                    // axis, so candidates lie 3 to 6 cells from the previous platform.
                    if (Mathf.Abs(n - lastPlacedCasella.arrayX) < distance) {
                        listSelectables.Add(currentCasella);
                    } else {
                        currentCasella.IsBlocked = true;
                    }
                }
            }

            // Y pos
            for (int n = 0; n < currentSize; n++) {
                Casella currentCasella = grid[lastPlacedCasella.arrayX, n, lastPlacedCasella.arrayZ];
                if (!currentCasella.IsBlocked) {
                    if (Mathf.Abs(n - lastPlacedCasella.arrayY) < distance) {
                        listSelectables.Add(currentCasella);
                    } else {
                        currentCasella.IsBlocked = true;
                    }
                }
            }

            // Z pos
            for (int n = 0; n < currentSize; n++) {
                Casella currentCasella = grid[lastPlacedCasella.arrayX, lastPlacedCasella.arrayY, n];
                if (!currentCasella.IsBlocked) {
                    if (Mathf.Abs(n - lastPlacedCasella.arrayZ) < distance) {
                        listSelectables.Add(currentCasella);
                    } else {
                        currentCasella.IsBlocked = true;
                    }
                }
            }

            // After the pick, every candidate on the three lines is blocked, so a later platform
            // can never land on them.
            if (listSelectables.Count > 0) {
                Casella currentCasella = listSelectables[UnityEngine.Random.Range(0, listSelectables.Count)];
                PlacePlatform(currentCasella);

                foreach (Casella cas in listSelectables) {
                    cas.IsBlocked = true;
                }
            }
        }

		// Posizionare l'uscita
        PlaceExit();
    }

    /// <summary>
    /// Takes the next pooled object and blocks the cell plus its nearOffsets neighbourhood, which
    /// also stops the cell itself from being chosen again.
    /// </summary>
    void PlacePlatform(Casella cas) {
        cas.currentObject = PlatformsPool.Get(cas.Position, Quaternion.identity);
        foreach (Offset offSet in nearOffsets) {
            grid[cas.arrayX + offSet.x, cas.arrayY + offSet.y, cas.arrayZ + offSet.z].IsBlocked = true;
        }

        lastPlacedCasella = cas;
    }

    void PlaceFirstPlatform() {
        StartPlatform.SetActive(true);
        // Upper bound exclusive, so indices run from 2 to currentSize - 4, inside the free
        // region.
        lastPlacedCasella = grid[UnityEngine.Random.Range(2, currentSize - 3), UnityEngine.Random.Range(2, currentSize - 3), UnityEngine.Random.Range(2, currentSize - 3)];
        PlacePlatform(lastPlacedCasella);
        
        // Blocks every interior cell directly below the first platform, down to index 2.
        for (int n = lastPlacedCasella.arrayY; n > 1; n--) {
            grid[lastPlacedCasella.arrayX, n, lastPlacedCasella.arrayZ].IsBlocked = true;
        }
        
        // Sets the start platform 15 units under the first platform and the player one unit above
        // the start platform. For a first cell at (5, 8, 3), the start platform goes to (5, -7, 3)
        // and the player to (5, -6, 3).
        Player.GetComponent<Player>().CurrentPlatform = StartPlatform;
        Vector3 pos = StartPlatform.transform.position;
        pos.y = lastPlacedCasella.arrayY - 15;
        pos.x = lastPlacedCasella.arrayX;
        pos.z = lastPlacedCasella.arrayZ;
        StartPlatform.transform.position = pos;

        Vector3 ppos = StartPlatform.transform.position;
        ppos.y = ppos.y + 1;
        Player.transform.position = ppos;

        Bussola.transform.position = Player.transform.position;
        Bussola.transform.rotation = Quaternion.identity;
        // The follower is snapped to its target and then raised 10 units. The start platform is
        // hidden again once Jump has been called.
        PosFollow.GetComponent<PositionFollow>().ResetToTargetPos();
        PosFollow.transform.position = PosFollow.transform.position + Vector3.up * 10;
        Player.GetComponent<Player>().Jump();
        StartPlatform.SetActive(false);
    }

    /// <summary>
    /// The last platform's pooled object goes back to the pool and the Exit takes its cell; if only
    /// one platform was placed, that is the first platform.
    /// </summary>
    void PlaceExit() {
        PlatformsPool.Remove(lastPlacedCasella.currentObject);
        lastPlacedCasella.currentObject = Exit;
        Exit.SetActive(true);
        Exit.transform.position = lastPlacedCasella.Position;
        Exit.transform.rotation = Quaternion.identity;
    }
}
