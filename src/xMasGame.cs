/*
 * Runs a four-in-a-row game on a 6×6 grid of cells between the computer (owner 1) and a tapping
 * player (owner 2), with the computer moving first. Start binds the child cells into puzleArray,
 * and every computer move waits 1.1 s in the pauseTurn coroutine before turnWolfAfterPause chooses
 * and places it. tapedCell places the player's piece, records its address in lastPlayerAdr and
 * hands the turn back, so play alternates through playerTurn. getCellForTurn tries, in order, a
 * random centre cell for the first two moves, a win, a block, an extension of its own pairs, a
 * block of pairs around the player's last piece, and finally a random empty cell of top priority,
 * where priorities grow along every line through the computer's earlier pieces. After each move
 * chekRowForPlayerAndNumber looks for four in a row, and a full board without one fires
 * NichyaEvent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Needs at least 36 child objects, each carrying an xMasGameCell, directly under its own
/// transform. tapedCell and startNewGame are the public entry points; everything else runs from
/// Start and the pauseTurn coroutine.
/// </summary>
public class xMasGame : MonoBehaviour
{
    /// <summary>
    /// Both sides are 6, and the code depends on a square 6×6 board: many loops bound both indices
    /// by ColumnLength, and the window starts in CellTowin, getWinnerList and
    /// chekRowForPlayerAndNumber, plus the literal 5 in playerWasTurnToCell, are written for six.
    /// </summary>
    private int ColumnLength = 6;
    private int RowHeight = 6;

    /// <summary>
    /// Cells indexed [i,j] in the order Start assigns them; each cell's adres holds the same pair,
    /// which cellForAdres and the neighbour scans use to step around the board.
    /// </summary>
    public xMasGameCell[,] puzleArray;

    /// <summary>
    /// igr1 goes on the computer's cells and igr2 on the player's.
    /// </summary>
    public Sprite igr1;
    public Sprite igr2;
    /// <summary>
    /// Played once for every piece placed, by either side.
    /// </summary>
    public AudioSource sound;

    /// <summary>
    /// WinEvent fires when the player (owner 2) gets four in a row, LoseEvent when the computer
    /// (owner 1) does, and NichyaEvent when no empty cell is left.
    /// </summary>
    public UnityEvent WinEvent;
    public UnityEvent LoseEvent;
    public UnityEvent NichyaEvent;


    /// <summary>
    /// Both are set true at each game start; getCellForTurn clears firstTurn on the computer's
    /// first move and secondTurn on its second, so exactly those two moves are random centre picks.
    /// </summary>
    private bool firstTurn = false;
    private bool secondTurn = false;
    /// <summary>
    /// Set only when one side wins; tapedCell ignores taps while it is true.
    /// </summary>
    private bool gameOVer = false;

    /// <summary>
    /// Address of the player's most recent piece; getCellForTurn passes its cell to
    /// DoeWasTurnToCell to look for the player's pairs around it.
    /// </summary>
    private cellAdres lastPlayerAdr;
    
    private List<xMasGameCell> findedMarsh = new List<xMasGameCell>();
    
    //переменная хранит чей ход: если 1 - ход компьютера, если 2 - ход игрока
    private int playerTurn = 0;

    // Start is called before the first frame update
    void Start()
    {
        findedMarsh = new List<xMasGameCell>();

        // Takes the xMasGameCell of every direct child in hierarchy order; that order decides
        // where each cell sits on the board.
        var cellsObjects = new List<xMasGameCell>();

        foreach (Transform chieldCell in this.transform)
        {
            cellsObjects.Add(chieldCell.GetComponent<xMasGameCell>());
        }
        puzleArray = new xMasGameCell [ColumnLength,RowHeight];

        for (int i = 0; i < ColumnLength; i++)
            for (int j = 0; j < RowHeight; j++)
            {
                // Row-major mapping: child n lands at [n / 6, n % 6], so child 13 becomes [2,1].
                // With fewer than 36 children the list indexer throws.
                var index = i * ColumnLength + j;
                cellsObjects[index].adres = new cellAdres(i,j);
                puzleArray[i,j] = cellsObjects[index];
            }
        // clearCells reads puzleArray, so it can only run after the grid is filled.
        clearCells();
        firstTurn = true;
        secondTurn = true;
        cellsObjects.Clear();
        cellsObjects = null;

        // The computer opens: playerTurn = 1 makes tapedCell ignore taps until turnWolfAfterPause
        // hands the turn over.
        playerTurn = 1;
        gameOVer = false;
        this.turnWolf();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Stops a pending computer move, resets the turn flags and cells, then starts the computer's
    /// opening move.
    /// </summary>
    public void startNewGame()
    {
        // Cancels a pauseTurn still waiting from the old game; otherwise that pending computer
        // move would land on the freshly cleared board.
        StopAllCoroutines();
        playerTurn = 1;
        firstTurn = true;
        secondTurn = true;
        clearCells();
        gameOVer = false;
        this.turnWolf();
    }

    //чистим все клетки и вновь загружаем спрайт для каждой клетки
    private void clearCells()
    {
        for (int i = 0; i < ColumnLength; i++)
            for (int j = 0; j < RowHeight; j++)
            {
                puzleArray[i,j].clear();
            }
        // After clearing, the four centre cells [2,2], [2,3], [3,2] and [3,3] get priority 1,
        // which getCellForTurn compares when it falls back to the highest-priority empty cells.
        puzleArray[2,2].priority = 1;
        puzleArray[2,3].priority = 1;
        puzleArray[3,2].priority = 1;
        puzleArray[3,3].priority = 1;
    }
    
    
  // нажатие на ячейку
    public void tapedCell(xMasGameCell cell)
    {
        // Taps are ignored during the computer's turn (including its 1.1 s pause), on an occupied
        // cell, and after a win.
        if (playerTurn == 1)
            return;
        if (cell.state != 0)
            return;
        if (gameOVer)
            return;
        sound.Play();

        cell.SetMaster(2);
        cell.myIcon.sprite = igr2;

        // Stored for the next computer move, which looks for the player's pairs around this cell.
        lastPlayerAdr = cell.adres;

          

        // Only the player's win is checked here; a board filled by this move is caught as a draw
        // at the start of turnWolfAfterPause.
        if (chekEndGame(2))
        {
            gameOVer = true;
            // getWinnerList returns the four cells of the first fully owned window it meets, and
            // each gets SetColored(true).
            var list = getWinnerList(2);
            foreach (var winnerCell in list)
            {
                winnerCell.SetColored(true);
            }
            WinEvent.Invoke();
            return;
        }
        
        //делаем робот 1 ход
        playerTurn = 1;
        // playerTurn was set to 1 just above, so taps made during the 1.1 s pause are rejected.
        this.turnWolf();
    }

    private void turnDow()
    {
        
    }

    /// <summary>
    /// Schedules the computer's move instead of making it at once; pauseTurn waits 1.1 s and then
    /// calls turnWolfAfterPause.
    /// </summary>
    private void turnWolf()
    {
        StartCoroutine(pauseTurn());
    }

    /// <summary>
    /// Returns true only when no cell has state 0, i.e. the board is full; it does not look at who
    /// owns any line.
    /// </summary>
    private bool chekNICHYA()
    {
        var retVal = true;
        for (int j = 0; j < ColumnLength; j++)
            for (int k = 0; k < RowHeight; k++)
            {
                var cell = puzleArray[j, k];
                if (cell.state == 0)
                    return false;
            }

        return retVal;
    }

    
    
    /// <summary>
    /// Makes one computer move: draw check, choose a cell, place it, raise priorities along its
    /// lines, then check for a computer win or a full board before handing the turn to the player.
    /// The opening draw check also means getCellForTurn always has at least one empty cell to look
    /// at.
    /// </summary>
    private void turnWolfAfterPause()
    {
        //если ничья то прекращаем
        if (chekNICHYA())
        {
            // Reached when the player's last tap filled the board; playerTurn stays 1 and the
            // method returns, so further taps are ignored until startNewGame.
            NichyaEvent.Invoke();
            return;
        }

        //ПОЛУЧИТЬ ЯЧЕЙКУ ДЛЯ ХОДА
        var cellFOrTurn = getCellForTurn();
        

        
        sound.Play();
        cellFOrTurn.SetMaster(1);
        cellFOrTurn.myIcon.sprite = igr1;

        // Raises the priority of empty cells sharing a row, column or diagonal with the new piece;
        // only computer moves feed these priorities.
        playerWasTurnToCell(cellFOrTurn);

            if (firstTurn)
            {
            }

            if (chekEndGame(1))
            {
                // Both gameOVer and playerTurn = 1 now block taps, and LoseEvent reports the
                // computer's four in a row.
                gameOVer = true;
                var list = getWinnerList(1);
                foreach (var winnerCell in list)
                {
                    winnerCell.SetColored(true);
                }
                LoseEvent.Invoke();
                return;
            }
            
            

            // A second draw check catches a board the computer's own move just filled.
            if (chekNICHYA())
            {
                //если ничья то прекращаем
                NichyaEvent.Invoke();
                return;
            }

            //переход хода к игроку
            playerTurn = 2;
    }
    
    
    /// <summary>
    /// Maps an address to its cell, returning null for a null address or one outside 0..5 on either
    /// axis, e.g. (6,2) or (-1,0). The neighbour scans rely on that null to drop line ends that
    /// fall off the board.
    /// </summary>
    private xMasGameCell cellForAdres(cellAdres adr)
    {
        if (adr == null)
            return null;
        if (adr.x >= 0 && adr.x < ColumnLength && adr.y >=0 && adr.y < ColumnLength)
        {
            return puzleArray[adr.x, adr.y];
        }

        return null;
    }

    /// <summary>
    /// Given the two cells one step beyond each end of a pair of playNum's pieces, adds the empty
    /// end(s) worth playing: both if both are empty, the empty one if the other already belongs to
    /// playNum, none if an end is missing or belongs to another owner. The same cell can be added
    /// by many calls, which raises its odds in the uniform random pick in getCellForTurn.
    /// </summary>
    private void addHighCell(int playNum, xMasGameCell chekCell_left, xMasGameCell chekCell_right, List<xMasGameCell> hightPrior)
    {
        if (chekCell_left != null && chekCell_right != null)
        {
            if (chekCell_left.state == 0 && chekCell_right.state == 0)
            {
                hightPrior.Add(chekCell_left);
                hightPrior.Add(chekCell_right);
            }
            else
            {
                if (chekCell_left.state == playNum && chekCell_right.state == 0)
                {
                    hightPrior.Add(chekCell_right);
                }

                if (chekCell_left.state == 0 && chekCell_right.state == playNum)
                {
                    hightPrior.Add(chekCell_left);
                }
            }
        }
        
    }
    
    /// <summary>
    /// Same rule as the overload above with the owner fixed at 2; DoeWasTurnToCell uses it to
    /// collect cells that bracket the player's pairs.
    /// </summary>
    private void addHighCell(xMasGameCell chekCell_left, xMasGameCell chekCell_right, List<xMasGameCell> hightPrior)
    {
        if (chekCell_left != null && chekCell_right != null)
        {
            if (chekCell_left.state == 0 && chekCell_right.state == 0)
            {
                hightPrior.Add(chekCell_left);
                hightPrior.Add(chekCell_right);
            }
            else
            {
                if (chekCell_left.state == 2 && chekCell_right.state == 0)
                {
                    hightPrior.Add(chekCell_right);
                }

                if (chekCell_left.state == 0 && chekCell_right.state == 2)
                {
                    hightPrior.Add(chekCell_left);
                }
            }
        }
        
    }
    
    /// <summary>
    /// Slides a four-cell window over every line that can hold four: each row and column with
    /// starts 0–2, and in both diagonal directions the diagonals of length 6, 5 and 4, 54 windows
    /// in all. Returns the empty cell of the first window holding three of playNum's pieces plus an
    /// empty cell; in four cells that empty one is the only one, so playing it completes four.
    /// Returns null when no window qualifies.
    /// </summary>
    private xMasGameCell CellTowin(int playNum)
    {
        xMasGameCell retCell = null;
        //проверка горизонталь
        for (int i = 0; i <ColumnLength; i++)
        {
            // Starts j = 0, 1, 2 give the windows [i,0..3], [i,1..4] and [i,2..5] of a six-cell
            // line.
            for (int j =0; j < 3; j++)
            {
                var playerMaximalCout = 0;
                xMasGameCell emptyCell = null;
                for (var k = j; k < 4 + j; k++)
                {
                    var retCelldo = puzleArray[i, k];
                    if (retCelldo.state == playNum)
                        playerMaximalCout++;
                    if (retCelldo.state == 0)
                        emptyCell = retCelldo;
                }

                // Example: window states 1,1,0,1 for playNum 1 give a count of 3 and emptyCell at
                // the 0, which is returned.
                if (playerMaximalCout == 3 && emptyCell != null)
                    return emptyCell;

            }
        }
        
        
      //проверка вертикаль
        
        for (int i = 0; i < ColumnLength; i++)
        {
            for (int j =0; j < 3; j++)
            {
                var playerMaximalCout = 0;
                xMasGameCell emptyCell = null;
                for (var k = j; k < 4 + j; k++)
                {
                    // Indices swapped: k walks the first index, so this is the line along the
                    // first index at second index i.
                    var retCelldo = puzleArray[k, i];
                    if (retCelldo.state == playNum)
                        playerMaximalCout++;
                    if (retCelldo.state == 0)
                        emptyCell = retCelldo;
                }

                if (playerMaximalCout == 3 && emptyCell != null)
                    return emptyCell;

            }
        }
        
        var lastIndex = ColumnLength - 1;
        
        
        
      // проверка  //  левая диагональ  
        for (int j =0; j < 3; j++)
        {
            var playerMaximalCout = 0;
            xMasGameCell emptyCell = null;
            for (var k = j; k < 4 + j; k++)
            {
                // Main diagonal [k,k], with three windows as in a row.
                var retCelldo = puzleArray[k, k];
                if (retCelldo.state == playNum)
                    playerMaximalCout++;
                if (retCelldo.state == 0)
                    emptyCell = retCelldo;
            }

            if (playerMaximalCout == 3 && emptyCell != null)
                return emptyCell;

        }
        
        
      // проверка  // правая проверка
        for (int j =0; j < 3; j++)
        {
            var playerMaximalCout = 0;
            xMasGameCell emptyCell = null;
            for (var k = j; k < 4 + j; k++)
            {
                // lastIndex is 5, so [k, 5-k] runs from [0,5] to [5,0].
                var retCelldo = puzleArray[k, lastIndex-k];
                if (retCelldo.state == playNum)
                    playerMaximalCout++;
                if (retCelldo.state == 0)
                    emptyCell = retCelldo;
            }

            if (playerMaximalCout == 3 && emptyCell != null)
                return emptyCell;

        }
        
        
        // левая диагональ  
        for (int j =0; j < 2; j++)
        {
            var playerMaximalCout = 0;
            xMasGameCell emptyCell = null;
            for (var k = j; k < 4 + j; k++)
            {
                // [k,k+1] runs [0,1]..[4,5], five cells, so only starts 0 and 1 fit.
                var retCelldo = puzleArray[k, k + 1];
                if (retCelldo.state == playNum)
                    playerMaximalCout++;
                if (retCelldo.state == 0)
                    emptyCell = retCelldo;
            }

            if (playerMaximalCout == 3 && emptyCell != null)
                return emptyCell;

        }
        
        // правая диагональ
        for (int j =0; j < 2; j++)
        {
            var playerMaximalCout = 0;
            xMasGameCell emptyCell = null;
            for (var k = j; k < 4 + j; k++)
            {
                // [k, 4-k] runs [0,4]..[4,0].
                var retCelldo = puzleArray[k, lastIndex-(1+k)];
                if (retCelldo.state == playNum)
                    playerMaximalCout++;
                if (retCelldo.state == 0)
                    emptyCell = retCelldo;
            }

            if (playerMaximalCout == 3 && emptyCell != null)
                return emptyCell;

        }   
        //левая диагональ 

        for (int j =0; j < 2; j++)
        {
            var playerMaximalCout = 0;
            xMasGameCell emptyCell = null;
            for (var k = j; k < 4 + j; k++)
            {
                // [k+1,k] runs [1,0]..[5,4].
                var retCelldo = puzleArray[k + 1, k];
                if (retCelldo.state == playNum)
                    playerMaximalCout++;
                if (retCelldo.state == 0)
                    emptyCell = retCelldo;
            }

            if (playerMaximalCout == 3 && emptyCell != null)
                return emptyCell;

        }
        
        
        // правая диагональ
        for (int j =0; j < 2; j++)
        {
            var playerMaximalCout = 0;
            xMasGameCell emptyCell = null;
            for (var k = j; k < 4 + j; k++)
            {
                // [k+1, 5-k] runs [1,5]..[5,1].
                var retCelldo = puzleArray[k + 1, lastIndex - k];
                if (retCelldo.state == playNum)
                    playerMaximalCout++;
                if (retCelldo.state == 0)
                    emptyCell = retCelldo;
            }

            if (playerMaximalCout == 3 && emptyCell != null)
                return emptyCell;

        }
        
        
        // левая диагональ   222
        for (int j =0; j < 1; j++)
        {
            var playerMaximalCout = 0;
            xMasGameCell emptyCell = null;
            for (var k = j; k < 4 + j; k++)
            {
                // A four-cell diagonal has a single window: [0,2]..[3,5].
                var retCelldo = puzleArray[k, k+2];
                if (retCelldo.state == playNum)
                    playerMaximalCout++;
                if (retCelldo.state == 0)
                    emptyCell = retCelldo;
            }

            if (playerMaximalCout == 3 && emptyCell != null)
                return emptyCell;

        }
        
        // правая диагональ222
        for (int j =0; j < 1; j++)
        {
            var playerMaximalCout = 0;
            xMasGameCell emptyCell = null;
            for (var k = j; k < 4 + j; k++)
            {
                // [k, 3-k] runs [0,3]..[3,0].
                var retCelldo = puzleArray[k, lastIndex-(2 + k)];
                if (retCelldo.state == playNum)
                    playerMaximalCout++;
                if (retCelldo.state == 0)
                    emptyCell = retCelldo;
            }

            if (playerMaximalCout == 3 && emptyCell != null)
                return emptyCell;

        }   
        
        //левая диагональ 222

        for (int j =0; j < 1; j++)
        {
            var playerMaximalCout = 0;
            xMasGameCell emptyCell = null;
            for (var k = j; k < 4 + j; k++)
            {
                // [k+2,k] runs [2,0]..[5,3].
                var retCelldo = puzleArray[k + 2, k];
                if (retCelldo.state == playNum)
                    playerMaximalCout++;
                if (retCelldo.state == 0)
                    emptyCell = retCelldo;
            }

            if (playerMaximalCout == 3 && emptyCell != null)
                return emptyCell;

        }
        
        
        // правая диагональ222
        for (int j =0; j < 1; j++)
        {
            var playerMaximalCout = 0;
            xMasGameCell emptyCell = null;
            for (var k = j; k < 4 + j; k++)
            {
                // [k+2, 5-k] runs [2,5]..[5,2].
                var retCelldo = puzleArray[k + 2, lastIndex - k];
                if (retCelldo.state == playNum)
                    playerMaximalCout++;
                if (retCelldo.state == 0)
                    emptyCell = retCelldo;
            }

            if (playerMaximalCout == 3 && emptyCell != null)
                return emptyCell;

        }
        
        // No window has three pieces and a gap, so there is no completing cell.
        return retCell;
    }

    
    
    /// <summary>
    /// Scans the same 54 windows as CellTowin in the same order and returns the cells of the first
    /// one fully owned by numberPlayer. The list therefore holds exactly four cells on success and
    /// is empty when no window is complete.
    /// </summary>
    private List<xMasGameCell> getWinnerList(int numberPlayer)
    {
        var retList = new List<xMasGameCell>();
        
        //проверка горизонталь
        for (int i = 0; i <ColumnLength; i++)
        {
            for (int j =0; j < 3; j++)
            {
                var playerMaximalCout = 0;
                for (var k = j; k < 4 + j; k++)
                {
                    var retCelldo = puzleArray[i, k];
                    if (retCelldo.state == numberPlayer)
                    {
                        retList.Add(retCelldo);
                        playerMaximalCout++;
                    }
                }
                
                if (playerMaximalCout == 4)
                    return retList;
                // Drops this window's partial matches before the next window; without it, pieces
                // from earlier windows would pile into the returned list.
                retList.Clear();

            }
        }
        
        
        //проверка вертикаль
        
        for (int i = 0; i <ColumnLength; i++)
        {
            for (int j =0; j < 3; j++)
            {
                var playerMaximalCout = 0;
                for (var k = j; k < 4 + j; k++)
                {
                    var retCelldo = puzleArray[k, i];
                    if (retCelldo.state == numberPlayer)
                    {
                        retList.Add(retCelldo);
                        playerMaximalCout++;
                    }
                }
                
                if (playerMaximalCout == 4)
                    return retList;
                retList.Clear();
            }
        }
        
        
        var lastIndex = ColumnLength - 1;
        // левая диагональ  
        for (int j =0; j < 3; j++)
        {
            var playerMaximalCout = 0;
            for (var k = j; k < 4 + j; k++)
            {
                var retCelldo = puzleArray[k, k];
                if (retCelldo.state == numberPlayer)
                {
                    retList.Add(retCelldo);
                    playerMaximalCout++;
                }
            }
                
            if (playerMaximalCout == 4)
                return retList;
            retList.Clear();

        }
        
        
        // правая проверка
        for (int j =0; j < 3; j++)
        {
            var playerMaximalCout = 0;
            for (var k = j; k < 4 + j; k++)
            {
                var retCelldo = puzleArray[k, lastIndex-k];
                if (retCelldo.state == numberPlayer)
                {
                    retList.Add(retCelldo);
                    playerMaximalCout++;
                }
            }
                
            if (playerMaximalCout == 4)
                return retList;
            retList.Clear();

        }
        
        
        // левая диагональ  
        for (int j =0; j < 2; j++)
        {
            var playerMaximalCout = 0;
            for (var k = j; k < 4 + j; k++)
            {
                var retCelldo = puzleArray[k, k + 1];
                if (retCelldo.state == numberPlayer)
                {
                    retList.Add(retCelldo);
                    playerMaximalCout++;
                }
            }
                
            if (playerMaximalCout == 4)
                return retList;
            retList.Clear();

        }
        
        // правая диагональ
        for (int j =0; j < 2; j++)
        {
            var playerMaximalCout = 0;
            for (var k = j; k < 4 + j; k++)
            {
                var retCelldo = puzleArray[k, lastIndex-(1+k)];
                if (retCelldo.state == numberPlayer)
                {
                    retList.Add(retCelldo);
                    playerMaximalCout++;
                }
            }
                
            if (playerMaximalCout == 4)
                return retList;
            retList.Clear();

        }   
        //левая диагональ 

        for (int j =0; j < 2; j++)
        {
            var playerMaximalCout = 0;
            for (var k = j; k < 4 + j; k++)
            {
                var retCelldo = puzleArray[k + 1, k];
                if (retCelldo.state == numberPlayer)
                {
                    retList.Add(retCelldo);
                    playerMaximalCout++;
                }
            }
                
            if (playerMaximalCout == 4)
                return retList;
            retList.Clear();

        }
        
        
        // правая диагональ
        for (int j =0; j < 2; j++)
        {
            var playerMaximalCout = 0;
            for (var k = j; k < 4 + j; k++)
            {
                var retCelldo = puzleArray[k + 1, lastIndex - k];
                if (retCelldo.state == numberPlayer)
                {
                    retList.Add(retCelldo);
                    playerMaximalCout++;
                }
            }
                
            if (playerMaximalCout == 4)
                return retList;
            retList.Clear();

        }
        
        
        // левая диагональ   222
        for (int j =0; j < 1; j++)
        {
            var playerMaximalCout = 0;
            for (var k = j; k < 4 + j; k++)
            {
                var retCelldo = puzleArray[k, k+2];
                if (retCelldo.state == numberPlayer)
                {
                    retList.Add(retCelldo);
                    playerMaximalCout++;
                }
            }
                
            if (playerMaximalCout == 4)
                return retList;
            retList.Clear();

        }
        
        // правая диагональ222
        for (int j =0; j < 1; j++)
        {
            var playerMaximalCout = 0;
            for (var k = j; k < 4 + j; k++)
            {
                var retCelldo = puzleArray[k, lastIndex-(2 + k)];
                if (retCelldo.state == numberPlayer)
                {
                    retList.Add(retCelldo);
                    playerMaximalCout++;
                }
            }
                
            if (playerMaximalCout == 4)
                return retList;
            retList.Clear();

        }   
        //левая диагональ 222

        for (int j =0; j < 1; j++)
        {
            var playerMaximalCout = 0;
            for (var k = j; k < 4 + j; k++)
            {
                var retCelldo = puzleArray[k + 2, k];
                if (retCelldo.state == numberPlayer)
                {
                    retList.Add(retCelldo);
                    playerMaximalCout++;
                }
            }
                
            if (playerMaximalCout == 4)
                return retList;
            retList.Clear();

        }
        
        
        // правая диагональ222
        for (int j =0; j < 1; j++)
        {
            var playerMaximalCout = 0;
            for (var k = j; k < 4 + j; k++)
            {
                var retCelldo = puzleArray[k + 2, lastIndex - k];
                if (retCelldo.state == numberPlayer)
                {
                    retList.Add(retCelldo);
                    playerMaximalCout++;
                }
            }
                
            if (playerMaximalCout == 4)
                return retList;
            retList.Clear();

        }
        return retList;
    }
    
    
    
    /// <summary>
    /// Finds cells that extend playNum's adjacent pairs into three or four. Only interior cells
    /// (both indices 1..4) are taken as a pair's first piece; for each of the eight neighbours also
    /// owned by playNum, the cells one step beyond both ends of the pair go to addHighCell. A pair
    /// whose two pieces are both interior is seen from each of them, so its ends enter the list
    /// twice.
    /// </summary>
    private List<xMasGameCell> getListOfHighPriorCellsForPlay(int playNum)
    {
        var hightPriorCells = new List<xMasGameCell>();
        
        
        //кладем в лист ячейки с которыми можно совладать на основе ИИ
        //если два занятых подр. с 1 стороны, если 1 и 1 то добавить с другой стороны если 1 и 0 то добавить сторно где 0
        for (int k = 1; k < ColumnLength - 1; k++)
            for (int j = 1; j < ColumnLength - 1; j++)
            {
                var cellWolf = puzleArray[k, j];
                if (!(cellWolf.state == playNum))
                    continue;

                //соседи слева и справа  
                var chekCell = cellForAdres(new cellAdres(cellWolf.adres.x + 1, cellWolf.adres.y));
                // Example: pieces at (2,2) and (3,2) make the ends (1,2) and (4,2).
                if (chekCell != null)
                {
                    if (chekCell.state == playNum)
                    {
                        var chekCell_left = cellForAdres(new cellAdres(cellWolf.adres.x - 1, cellWolf.adres.y));
                        var chekCell_right = cellForAdres(new cellAdres(cellWolf.adres.x + 2, cellWolf.adres.y));
                        addHighCell(playNum, chekCell_left, chekCell_right, hightPriorCells);
                    }
                }

                // Mirror case with the neighbour at x-1 and ends at x+1 and x-2; from the other
                // piece of the pair it gives the same ends as the block above.
                chekCell = cellForAdres(new cellAdres(cellWolf.adres.x - 1, cellWolf.adres.y));
                if (chekCell != null)
                {
                    if (chekCell.state == playNum)
                    {
                        var chekCell_right = cellForAdres(new cellAdres(cellWolf.adres.x + 1, cellWolf.adres.y));
                        var chekCell_left = cellForAdres(new cellAdres(cellWolf.adres.x - 2, cellWolf.adres.y));
                        addHighCell(playNum, chekCell_right, chekCell_left, hightPriorCells);
                    }
                }

                // The same two checks along the second index.
                chekCell = cellForAdres(new cellAdres(cellWolf.adres.x, cellWolf.adres.y + 1));
                if (chekCell != null)
                {
                    if (chekCell.state == playNum)
                    {
                        var chekCell_left = cellForAdres(new cellAdres(cellWolf.adres.x, cellWolf.adres.y - 1));
                        var chekCell_right = cellForAdres(new cellAdres(cellWolf.adres.x, cellWolf.adres.y + 2));
                        addHighCell(playNum, chekCell_left, chekCell_right, hightPriorCells);
                    }
                }

                chekCell = cellForAdres(new cellAdres(cellWolf.adres.x, cellWolf.adres.y - 1));
                if (chekCell != null)
                {
                    if (chekCell.state == playNum)
                    {
                        var chekCell_left = cellForAdres(new cellAdres(cellWolf.adres.x, cellWolf.adres.y + 1));
                        var chekCell_right = cellForAdres(new cellAdres(cellWolf.adres.x, cellWolf.adres.y - 2));
                        addHighCell(playNum, chekCell_left, chekCell_right, hightPriorCells);
                    }
                }

                // Diagonal pairs: for the neighbour (x+1,y+1) the ends are (x-1,y-1) and
                // (x+2,y+2); the next three blocks handle the other diagonal neighbours the same
                // way.
                chekCell = cellForAdres(new cellAdres(cellWolf.adres.x + 1, cellWolf.adres.y + 1));
                if (chekCell != null)
                {
                    if (chekCell.state == playNum)
                    {
                        var chekCell_left = cellForAdres(new cellAdres(cellWolf.adres.x - 1, cellWolf.adres.y - 1));
                        var chekCell_right = cellForAdres(new cellAdres(cellWolf.adres.x + 2, cellWolf.adres.y + 2));
                        addHighCell(playNum, chekCell_left, chekCell_right, hightPriorCells);
                    }
                }

                chekCell = cellForAdres(new cellAdres(cellWolf.adres.x - 1, cellWolf.adres.y - 1));
                if (chekCell != null)
                {
                    if (chekCell.state == playNum)
                    {
                        var chekCell_right = cellForAdres(new cellAdres(cellWolf.adres.x - 2, cellWolf.adres.y - 2));
                        var chekCell_left = cellForAdres(new cellAdres(cellWolf.adres.x + 1, cellWolf.adres.y + 1));
                        addHighCell(playNum, chekCell_left, chekCell_right, hightPriorCells);
                    }
                }

                chekCell = cellForAdres(new cellAdres(cellWolf.adres.x - 1, cellWolf.adres.y + 1));
                if (chekCell != null)
                {
                    if (chekCell.state == playNum)
                    {
                        var chekCell_right = cellForAdres(new cellAdres(cellWolf.adres.x - 2, cellWolf.adres.y + 2));
                        var chekCell_left = cellForAdres(new cellAdres(cellWolf.adres.x + 1, cellWolf.adres.y - 1));
                        addHighCell(playNum, chekCell_left, chekCell_right, hightPriorCells);
                    }
                }

                chekCell = cellForAdres(new cellAdres(cellWolf.adres.x + 1, cellWolf.adres.y - 1));
                if (chekCell != null)
                {
                    if (chekCell.state == playNum)
                    {
                        var chekCell_left = cellForAdres(new cellAdres(cellWolf.adres.x + 2, cellWolf.adres.y - 2));
                        var chekCell_right = cellForAdres(new cellAdres(cellWolf.adres.x - 1, cellWolf.adres.y + 1));
                        addHighCell(playNum, chekCell_left, chekCell_right, hightPriorCells);
                    }
                }
            }
        return hightPriorCells;
        
    }
    
    /// <summary>
    /// Looks only around one cell, the player's last piece: for each of its eight neighbours owned
    /// by the player (state 2), the two cells beyond that pair go to the two-argument addHighCell,
    /// collecting empty cells that stop the pair from growing. The caller must pass a non-null
    /// cell, since cell.adres is read at once.
    /// </summary>
    private List<xMasGameCell> DoeWasTurnToCell(xMasGameCell cell)
    {
        var hightPriorCells = new List<xMasGameCell>();
        
        
        //кладем в лист ячейки с которыми можно совладать на основе ИИ
        //если два занятых подр. с 1 стороны, если 1 и 1 то добавить с другой стороны если 1 и 0 то добавить сторно где 0
        var chekCell1 = cellForAdres(new cellAdres(cell.adres.x + 1, cell.adres.y));
        // Example: player pieces at (3,3) and (4,3) make the ends (2,3) and (5,3); both are added
        // if empty, only (2,3) if (5,3) is already the player's.
        if (chekCell1 != null)
        {
            if (chekCell1.state == 2)
            {
                var chekCell_left = cellForAdres(new cellAdres(cell.adres.x - 1, cell.adres.y));
                var chekCell_right = cellForAdres(new cellAdres(cell.adres.x + 2, cell.adres.y));
                addHighCell( chekCell_left, chekCell_right, hightPriorCells);
            }
        }

        chekCell1 = cellForAdres(new cellAdres(cell.adres.x - 1, cell.adres.y));
        if (chekCell1 != null)
        {
            if (chekCell1.state == 2)
            {
                var chekCell_right = cellForAdres(new cellAdres(cell.adres.x + 1, cell.adres.y));
                var chekCell_left = cellForAdres(new cellAdres(cell.adres.x - 2, cell.adres.y));
                addHighCell( chekCell_right, chekCell_left, hightPriorCells);
            }
        }

        chekCell1 = cellForAdres(new cellAdres(cell.adres.x, cell.adres.y + 1));
        if (chekCell1 != null)
        {
            if (chekCell1.state == 2)
            {
                var chekCell_left = cellForAdres(new cellAdres(cell.adres.x, cell.adres.y - 1));
                var chekCell_right = cellForAdres(new cellAdres(cell.adres.x, cell.adres.y + 2));
                addHighCell( chekCell_left, chekCell_right, hightPriorCells);
            }
        }

        chekCell1 = cellForAdres(new cellAdres(cell.adres.x, cell.adres.y - 1));
        if (chekCell1 != null)
        {
            if (chekCell1.state == 2)
            {
                var chekCell_left = cellForAdres(new cellAdres(cell.adres.x, cell.adres.y + 1));
                var chekCell_right = cellForAdres(new cellAdres(cell.adres.x, cell.adres.y - 2));
                addHighCell( chekCell_left, chekCell_right, hightPriorCells);
            }
        }

        chekCell1 = cellForAdres(new cellAdres(cell.adres.x + 1, cell.adres.y + 1));
        if (chekCell1 != null)
        {
            if (chekCell1.state == 2)
            {
                var chekCell_left = cellForAdres(new cellAdres(cell.adres.x - 1, cell.adres.y - 1));
                var chekCell_right = cellForAdres(new cellAdres(cell.adres.x + 2, cell.adres.y + 2));
                addHighCell( chekCell_left, chekCell_right, hightPriorCells);
            }
        }

        chekCell1 = cellForAdres(new cellAdres(cell.adres.x - 1, cell.adres.y - 1));
        if (chekCell1 != null)
        {
            if (chekCell1.state == 2)
            {
                var chekCell_right = cellForAdres(new cellAdres(cell.adres.x - 2, cell.adres.y - 2));
                var chekCell_left = cellForAdres(new cellAdres(cell.adres.x + 1, cell.adres.y + 1));
                addHighCell( chekCell_left, chekCell_right, hightPriorCells);
            }
        }
        chekCell1 = cellForAdres(new cellAdres(cell.adres.x - 1, cell.adres.y + 1));
        if (chekCell1 != null)
        {
            if (chekCell1.state == 2)
            {
                var chekCell_right = cellForAdres(new cellAdres(cell.adres.x - 2, cell.adres.y + 2));
                var chekCell_left = cellForAdres(new cellAdres(cell.adres.x + 1, cell.adres.y - 1));
                addHighCell( chekCell_left, chekCell_right, hightPriorCells);
            }
        }

        chekCell1 = cellForAdres(new cellAdres(cell.adres.x + 1, cell.adres.y - 1));
        if (chekCell1 != null)
        {
            if (chekCell1.state == 2)
            {
                var chekCell_left = cellForAdres(new cellAdres(cell.adres.x + 2, cell.adres.y - 2));
                var chekCell_right = cellForAdres(new cellAdres(cell.adres.x - 1, cell.adres.y + 1));
                addHighCell( chekCell_left, chekCell_right, hightPriorCells);
            }
        }
     
        return hightPriorCells;
        
    }
    
    /// <summary>
    /// Adds 1 to the priority of every empty cell on the four full lines through cell: both
    /// straight lines and both diagonals. Occupied cells, cell itself included, are left alone.
    /// Apart from clearCells this class only raises priorities here, so empty cells crossed by many
    /// computer lines gather the highest values that getCellForTurn compares.
    /// </summary>
    private void playerWasTurnToCell(xMasGameCell cell)
    {
        //код повышения приоритета ячеек на которых число горизонталей может стать больше 5
        for (var i = 0; i < ColumnLength; i++)
        {

            // One loop covers both straight lines, [i,y] and [x,i] for i = 0..5.
            var lineCell = puzleArray[i, cell.adres.y];
            if (lineCell.state == 0)
                lineCell.priority++;
            
            lineCell = puzleArray[cell.adres.x, i];
            if (lineCell.state == 0)
                lineCell.priority++;
        }
        
        // Cells on one diagonal of this direction share x - y. Example: (1,3) gives -2, so the
        // walk starts at (0,2) and visits 6 - 2 = 4 cells up to (3,5); (4,1) gives 3, starting at
        // (3,0) for 3 cells.
        var diagDiff = cell.adres.x - cell.adres.y;
        var diagLen = diagDiff;
        var x1 = 0;
        var y1 = 0;
        
        if (diagDiff < 0)
        {
            diagLen = -diagDiff;
            y1 = diagLen;
        }
        else
        {
            x1 = diagLen;
        }

        for (var i = 0; i < ColumnLength - diagLen; i++)
        {
            var lineCell = puzleArray[i + x1, i + y1];
            if (lineCell.state == 0)
                lineCell.priority++;
        }
        
        //приоритет для другой диагонали
        var d_2_value = cell.adres.x + cell.adres.y;
        var d_2_start_y = 0;
        var d_2_start_x = d_2_value - 5;
        // Cells on the other diagonal share s = x + y. For s > 5 the walk starts at [5, s-5]:
        // (4,3) gives s = 7 and visits [5,2], [4,3], [3,4], [2,5]. For s ≤ 5 it visits [i, s-i]
        // for i = 0..s: (1,2) gives [0,3], [1,2], [2,1], [3,0]. The literal 5 is the last index of
        // the 6×6 board.
        if (d_2_value > 5)
        { 
            
            d_2_start_y = 5 - d_2_start_x;
            for (int i = 0; i <= d_2_start_y; i++)
            {
                var lineCell = puzleArray[5 - i, i + d_2_start_x];
                if (lineCell.state == 0)
                    lineCell.priority++;
            }
        }
        else
        {
            
            d_2_start_y = d_2_value;
            for (int i = 0; i <= d_2_start_y; i++)
            {
                var lineCell = puzleArray[i, d_2_start_y - i];
                if (lineCell.state == 0)
                    lineCell.priority++;
            }
            
        }
        
        
        return ;
    }
    
    /// <summary>
    /// Chooses the computer's cell, returning at the first rule that yields one: opening centre
    /// pick, own winning cell, cell blocking the player's four, extension of own pairs, block of
    /// pairs around the player's last piece, and finally a random empty cell of top priority.
    /// </summary>
    private xMasGameCell getCellForTurn()
    {
        //код для первого хода 
        if (firstTurn || secondTurn)
        {
            // Uses up one opening flag: firstTurn on the computer's first move, secondTurn on its
            // second.
            if (firstTurn)
                firstTurn = false;
            else
                secondTurn = false;

            var listFreeCellsFrorFirstTurnWolf = new List<xMasGameCell>();
            //берем в список все доступные
            for (var i = 2; i < 4; i++)
                for (var j = 2; j < 4; j++)
                {
                    var cellFreeWolf = puzleArray[i,j];
                    if (cellFreeWolf.state == 0)
                        listFreeCellsFrorFirstTurnWolf.Add(cellFreeWolf);
                }

            // On the second computer move at most two centre cells can be taken, one per side, so
            // free centre cells remain. Random.Range with int arguments excludes the upper bound,
            // so the index stays inside the list.
            var wIndex = Random.Range(0, listFreeCellsFrorFirstTurnWolf.Count);
            
            return listFreeCellsFrorFirstTurnWolf[wIndex];
        }
        else
        {
            //если он может выиграть, то сначала заменить ячейку на победу
            var cell = CellTowin(1);
            // Winning comes before blocking: the computer's own completing cell is taken before
            // the player's.
            if (cell != null)
                return cell;
            
            //если он может выиграть игрока, то сначала заменить ячейку на его поражение
             cell = CellTowin(2);
             // Block: an empty cell where the player holds three of four in some window.
             if (cell != null)
                 return cell;
            
             //если у него есть ячейки с которым он может выиграть и у игрока нет то выиграть через них
             var listHighPriorCells = getListOfHighPriorCellsForPlay(1);
             // Extending its own pairs comes before reacting to the player's pairs; a cell listed
             // twice is twice as likely in this uniform pick.
             if (listHighPriorCells.Count > 0)
             {
                 Debug.Log("HIGEST_PRIOR_FOR_MY_CHICK count = " + listHighPriorCells.Count);
                 var wIndex = Random.Range(0, listHighPriorCells.Count);
                 return listHighPriorCells[wIndex];
             }
             
                 // The fallback list is built here even when the blocking step below returns; it
                 // holds every empty cell whose priority equals the highest among empty cells.
                 var listChek = new List<xMasGameCell>();
                 var maxcellPrior = -1;
                 
                 //находим с макс приоритетом
                 for (var i = 0; i < ColumnLength; i++)
                     for (var j = 0; j < RowHeight; j++)
                     {
                         var cell1 = puzleArray[i,j];
                         // Only empty cells may raise the maximum, so a high priority left on an
                         // occupied cell cannot hide the empty ones.
                         if (cell1.priority > maxcellPrior )
                         {
                             if (cell1.state == 0)
                                 maxcellPrior = cell1.priority;
                         }
                     }
                 //создаем лист со всеми приорит ячейками
                 for (var i = 0; i < ColumnLength; i++)
                     for (var j = 0; j < RowHeight; j++)
                     {
                         var cell1 = puzleArray[i,j];
                         if (cell1.priority == maxcellPrior)
                         {
                             if (cell1.state == 0)
                                 listChek.Add(cell1);
                         }
                     }
                 
              // lastPlayerAdr is set by now: from the third computer move on, a player tap in the
              // current game always came first. The loop below keeps the first blocking cell with
              // the highest priority, since the comparison is strict.
              var listCellsFor = DoeWasTurnToCell(cellForAdres(lastPlayerAdr));
              //создаем лист приорит ячейки 
              maxcellPrior = -1;
              xMasGameCell retCell = null;
              if (listCellsFor.Count >0)
              {
                  //попробоват сделать выбор на основе приоритета
                  foreach (var cell1 in listCellsFor)
                  {
                      if (cell1.priority > maxcellPrior)
                      {
                          maxcellPrior = cell1.priority;
                          retCell = cell1;
                      }
                  }
              }

              if (retCell != null)
                  return retCell;
              
              // Uniform pick among the top-priority empty cells collected above.
              var wIndex2 = Random.Range(0, listChek.Count);
              return listChek[wIndex2];
        }
      
            
    }
    
    
    
    /// <summary>
    /// Coroutine behind every computer move: waits 1.1 s of scaled game time, then plays.
    /// startNewGame stops a pending one with StopAllCoroutines.
    /// </summary>
    IEnumerator pauseTurn()
    {
        yield return new WaitForSeconds(1.1f);
        this.turnWolfAfterPause();
    }
    
    /// <summary>
    /// A win is four consecutive pieces of one owner on any line.
    /// </summary>
    private bool chekEndGame(int numPlayer)
    {
        return this.chekRowForPlayerAndNumber(numPlayer, 4);
    }

    /// <summary>
    /// Walks every line that can hold number pieces, counts consecutive numPlayer cells, resets the
    /// count at any other cell, and returns true as soon as a run reaches number. Rows and columns
    /// share one loop, then come the two six-cell diagonals, the four five-cell diagonals and the
    /// four four-cell diagonals.
    /// </summary>
    private bool chekRowForPlayerAndNumber(int numPlayer, int number)
    {
        //просматриваем вертикаль г
       
       for (int i = 0; i < ColumnLength; i++)
       {
           // Counts restart for every i, so a run cannot join the end of one line to the start of
           // the next.
           int countHor = 0;
           int countVert = 0;
           for (int j = 0; j < RowHeight; j++)
           {
               // Example with number 4: states 1,1,0,1,1,1 give counts 1,2,0,1,2,3, which is no
               // win.
               if (puzleArray[i, j].state == numPlayer)
               {
                   countHor++;
                   if (countHor == number)
                       return true;
               }
               else
               {
                   countHor = 0;
               }
  

               // The swapped index pair reads the other straight direction in the same pass.
               if (puzleArray[j, i].state == numPlayer)
               {
                   countVert++;
                   if (countVert == number)
                       return true;
               }
               else
               {
                   countVert = 0;
               }
           }
       }
       

       var lastIndex = ColumnLength - 1;
       int diag_1_cout = 0;
       int diag_2_cout = 0;
       
       for (int j = 0; j < ColumnLength; j++)
       {
           if (puzleArray[j, j].state == numPlayer)
           {
               diag_1_cout++;
               if (diag_1_cout == number)
                   return true;
           }
           else
           {
               diag_1_cout = 0;
           }
           
           if (puzleArray[j, lastIndex - j].state == numPlayer)
           {
               diag_2_cout++;
               if (diag_2_cout == number)
                   return true;
           }
           else
           {
               diag_2_cout = 0;
           }
           
       }
       
       
       
        // The counters are reused for the next diagonals and must be zeroed: if [3,3], [4,4],
        // [5,5] ended a run of 3, a piece at [0,1] would otherwise count as the fourth.
        diag_1_cout = 0;
        diag_2_cout = 0;
       
       int diag_3_cout = 0;
       int diag_4_cout = 0;
       
       // j = 0..4 walks the four five-cell diagonals together: [j,j+1], [j,4-j], [j+1,j] and
       // [j+1,5-j].
       for (int j = 0; j < ColumnLength - 1; j++)
       {
           if (puzleArray[j, j + 1].state == numPlayer)
           {
               diag_1_cout++;
               if (diag_1_cout == number)
                   return true;
           }
           else
           {
               diag_1_cout = 0;
           }
           
           // With lastIndex = 5 and j = 0 this starts at [0,4], one step inside the main
           // anti-diagonal. It walks five cells down to [4,0].
           if (puzleArray[j, lastIndex - 1 - j].state == numPlayer)
           {
               diag_2_cout++;
               if (diag_2_cout == number)
                   return true;
           }
           else
           {
               diag_2_cout = 0;
           }
           
           if (puzleArray[j + 1, j].state == numPlayer)
           {
               diag_3_cout++;
               if (diag_3_cout == number)
                   return true;
           }
           else
           {
               diag_3_cout = 0;
           }
           
           if (puzleArray[j + 1, lastIndex - j].state == numPlayer)
           {
               diag_4_cout++;
               if (diag_4_cout == number)
                   return true;
           }
           else
           {
               diag_4_cout = 0;
           }
           
       }
       
       // Zeroed again for the four-cell diagonals, where a run of 4 has to fill the whole line.
       diag_1_cout = 0;
       diag_2_cout = 0;
       
        diag_3_cout = 0;
        diag_4_cout = 0;
        
        // j = 0..3 walks [j,j+2], [j,3-j], [j+2,j] and [j+2,5-j].
        for (int j = 0; j < ColumnLength - 2; j++)
        {
            if (puzleArray[j, j + 2].state == numPlayer)
            {
                diag_1_cout++;
                if (diag_1_cout == number)
                    return true;
            }
            else
            {
                diag_1_cout = 0;
            }
            
            if (puzleArray[j, lastIndex - 2 - j].state == numPlayer)
            {
                diag_2_cout++;
                if (diag_2_cout == number)
                    return true;
            }
            else
            {
                diag_2_cout = 0;
            }
            
            if (puzleArray[j + 2, j].state == numPlayer)
            {
                diag_3_cout++;
                if (diag_3_cout == number)
                    return true;
            }
            else
            {
                diag_3_cout = 0;
            }
            
            if (puzleArray[j + 2, lastIndex - j].state == numPlayer)
            {
                diag_4_cout++;
                if (diag_4_cout == number)
                    return true;
            }
            else
            {
                diag_4_cout = 0;
            }
            
        }
        
       // No line holds a run of number pieces.
       return false;
    }
    
    
}
