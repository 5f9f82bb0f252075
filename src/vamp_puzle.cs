/*
 * Runs a 4x4 sliding-tile puzzle. Start collects the tile transforms under puzleParent, lays them
 * out from a fixed grid of tile indices where -1 marks the empty cell, and records that cell.
 * presButton moves a clicked tile into the empty cell when they share an edge, updating the grid,
 * the empty-cell coordinates and the tile position together. When a move leaves the empty cell in
 * column 3 of the top or bottom row, chekAll tests the grid, and if it passes the puzzle locks and
 * GameComplete fires.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


public class vamp_puzle : MonoBehaviour
{
    /// <summary>
    /// Set once the puzzle is solved; after that presButton ignores every press.
    /// </summary>
    private bool gameCompleted;
    public AudioSource soundPuzle;

    public UnityEvent GameComplete;
    public GameObject puzleParent;


    /// <summary>
    /// Tile transforms in child order; a grid value n refers to puzleArray[n].
    /// </summary>
    public List<Transform> puzleArray;
    /// <summary>
    /// Indexed [row, column]; each cell holds a tile index or -1 for the empty cell.
    /// </summary>
    public int[,] puzleArray1;
    /// <summary>
    /// Row and column of the empty cell, kept matching where -1 sits in puzleArray1.
    /// </summary>
    private int free_x, free_y;
    
    // Use this for initialization
    void Start()
    {
        gameCompleted = false;
        puzleArray = new List<Transform>();

        foreach (Transform parent in puzleParent.transform)
        {
            puzleArray.Add(parent);

        }
        Debug.Log("puzleArray "+ puzleArray.Count);



        puzleArray1 = new int[4, 4] { {8, 1, 12, 14},{11, -1, 2, 6},{7, 5, 13, 3 },{ 10, 9, 0, 4 } };

        // This layout replaces the one above, so it is the one used.
        puzleArray1 = new int[4, 4] { { 0, 1, -1, 2 }, { 4, 5, 6, 7 }, { 8, 9, 10, 11 }, { 12, 13, 14, 3 } };


        for (int y = 0; y < 4; y++)
        {
            for (int x = 0; x < 4; x++)
            {
                int codArrey = puzleArray1[y, x];
                if (codArrey >= 0)
                {
                    Debug.Log(codArrey);
                    Transform goP = puzleArray[codArrey];
                    // Tiles sit 100 units apart, with rows running down along negative y.
                    goP.localPosition = new Vector3(100 * x, -100 * y, -1.1f);
                }
                else // = -1
                {
                    free_x = x;
                    free_y = y;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void presButtonOld(int cod)
    {

        // cod is a cell number read row by row, so cod 6 gives column 2, row 1.
        int free_x1 = cod % 4;
        int free_y1 = (cod - free_x1) / 4;
   


        int codArrey = puzleArray1[free_y1, free_x1];

        if (codArrey < 0)
            return;

        int dx = Mathf.Abs(free_x1 - free_x);
        int dy = Mathf.Abs(free_y1 - free_y);

        Debug.Log("y=" + free_y1 + " x=" + free_x1);
        Debug.Log("y=" + free_y + " x =" + free_x);
        Debug.Log("y="+dy + " x =" + dx);

        Debug.Log("-------------------");
        if ((dx == 0 && dy == 1) || (dx == 1 && dy == 0))
        {
            Transform goP = puzleArray[codArrey];

        
            // Unlike Start and presButton, this places the tile at unscaled grid coordinates.
            goP.localPosition = new Vector3((float)free_x, -(float)free_y, -0.1f);
            puzleArray1[free_y1, free_x1] = -1;
            puzleArray1[free_y, free_x] = codArrey;
            free_x = free_x1;
            free_y = free_y1;


            for (int y = 0; y < 4; y++)
            {


                Debug.Log( puzleArray1[y,0] + " " +
                    puzleArray1[y, 1] + " " +
                    puzleArray1[y, 2] + " " +
                    puzleArray1[y, 3] + " ");
            }






        }



    }


    public void presButton(int cod)
    {
        if (gameCompleted) return;




        int free_y1 = -1;
        int free_x1 = -1;
        // Finds the tile's cell by scanning the grid for its index.
        for (int y = 0; y < 4; y++)
        {
            for (int x = 0; x < 4; x++)
            {
                if (cod == puzleArray1[y, x])
                {

                    free_y1 = y;
                    free_x1 = x;
                }
            }
        }


        int codArrey = cod;

        if (codArrey < 0)
            return;

        int dx = Mathf.Abs(free_x1 - free_x);
        int dy = Mathf.Abs(free_y1 - free_y);

        // A tile moves only if it is exactly one step horizontally or vertically from the empty
        // cell.
        if ((dx == 0 && dy == 1) || (dx == 1 && dy == 0))
        {
            soundPuzle.Play();
            Transform goP = puzleArray[codArrey];


            goP.localPosition = new Vector3(free_x * 100, -free_y * 100, -0.1f);
            puzleArray1[free_y1, free_x1] = -1;
            puzleArray1[free_y, free_x] = codArrey;
            free_x = free_x1;
            free_y = free_y1;

            

            // The full check runs only when the empty cell ends in column 3 of row 0 or row 3.
            if (free_y == 3 || free_y == 0)
                if (free_x == 3)
                    if (chekAll())
                    {
                        gameCompleted = true;
                        GameComplete.Invoke();
                    }



        }



    }

    bool chekAll()
    {
        for (int y = 0; y < 4; y++)
        {
            for (int x = 0; x < 4; x++)
            {
                // The solved grid reads 0 to 15 row by row, so row 1, column 2 expects 6.
                int codnum = x + y * 4;

                if (puzleArray1[y, x] != codnum)
                {
                    // A mismatch in column 3 of row 0 or row 3 is allowed, leaving room for the
                    // empty cell there.
                    if (x == 3)
                        if (y == 3 || y == 0)
                            continue;

                    return false;
                }
            }
        }
        return true;
    }
}
