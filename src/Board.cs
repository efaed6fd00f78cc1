/*
 * Keeps the state of a grid puzzle of XDIMENSION by YDIMENSION cells (10 by 10), where each cell
 * holds EMPTY, FULL, MOVEPOSSIBLE or the number of the move that filled it. AddMove writes counter
 * + 1 at the chosen cell, clears the markers around the previous position and marks the empty
 * cells reachable from the new one, so ValidateMove accepts only marked cells. Undo removes the
 * last move and rebuilds the markers around the cell holding the new counter. The constructor can
 * rebuild the state from a byte array in the layout toByteArray writes, and gameState tracks
 * INITIALIZING, PLAYING and WON.
 */
namespace TenXTen
{
    class Board
    {


        /// <summary>
        /// Move numbers run from 1 to 100, so FULL and MOVEPOSSIBLE sit above that range; the
        /// constructor relies on this when it takes only values up to 100 as moves.
        /// </summary>
        public const byte EMPTY = 0;
        /// <summary>
        /// Board's own moves never write FULL; such cells come from loaded data, are counted into
        /// startcounter and count toward the 100 cells that end the game.
        /// </summary>
        public const byte FULL = 122;
        /// <summary>
        /// Marks a cell the current position can jump to; it is reset to EMPTY before the position
        /// changes.
        /// </summary>
        public const byte MOVEPOSSIBLE = 124;

        public const int INITIALIZING = 0;
        public const int PLAYING = 1;
        public const int WON = 2;

        /// <summary>
        /// XDIMENSION * YDIMENSION (100) is the counter value at which AddMove sets WON.
        /// </summary>
        public int XDIMENSION = 10;
        public int YDIMENSION = 10;
        /// <summary>
        /// A jump covers PERPENDICULARSTEP cells along a row or column, or DIAGONALSTEP cells on
        /// each axis along a diagonal, giving eight targets.
        /// </summary>
        public static int DIAGONALSTEP = 2;
        public static int PERPENDICULARSTEP = 3;

        public int gameState;

        /// <summary>
        /// Cell of the last move while playing, or the cursor while a start is chosen; markers are
        /// cleared and set around this cell.
        /// </summary>
        public int xPosition;
        public int yPosition;
        public byte[][] boardData;
        /// <summary>
        /// Number of the last move written; AddMove writes counter + 1. A loaded board with 4 FULL
        /// cells and no moves starts at 4, so its first move is 5 and the game ends at 100 after 96
        /// moves.
        /// </summary>
        public byte counter;
        /// <summary>
        /// Undo uses startcounter + 1 as the number of the first move to tell when undoing returns
        /// to INITIALIZING.
        /// </summary>
        public byte startcounter;
        public int level;

        /// <summary>
        /// With byteArray null every cell is EMPTY and the cursor is the centre cell (5, 5).
        /// Otherwise byteArray must hold at least XDIMENSION * YDIMENSION bytes; markers are copied
        /// as they stand.
        /// </summary>
        public Board(int level, byte[] byteArray)
        {
            int i, j;
            this.level = level;
            boardData = new byte[XDIMENSION][];
            for (i = 0; i < XDIMENSION; i++)
            {
                boardData[i] = new byte[YDIMENSION];
            }
            counter = 0;
            startcounter = counter;
            gameState = INITIALIZING;
            xPosition = XDIMENSION / 2;
            yPosition = YDIMENSION / 2;
            if (byteArray != null)
            {
                byte b;
                for (i = 0; i < XDIMENSION; i++)
                    for (j = 0; j < YDIMENSION; j++)
                    {
                        // x varies fastest, so cell (3, 2) is byte 23, the same layout toByteArray
                        // writes.
                        b = byteArray[i + j * YDIMENSION];
                        boardData[i][j] = b;
                        // Keeps the highest move number seen, so the position ends on the last
                        // move; EMPTY never passes counter < b.
                        if ((b <= 100) && (counter < b))
                        {
                            xPosition = i;
                            yPosition = j;
                            counter = b;
                        }
                        if (b == FULL)
                        {
                            startcounter++;
                        }
                    }
                // With no move number yet, moves are counted on from the FULL cells.
                if (counter == 0)
                    counter = startcounter;
                if (counter == startcounter)
                {
                    gameState = INITIALIZING;
                }
                // A loaded grid with no move goes back to choosing a start. Otherwise it ends in WON
                // when move 100 is present, and in PLAYING otherwise.
                else switch (counter)
                {
                    case 100:
                        gameState = WON;
                        break;
                    default:
                        gameState = PLAYING;
                        break;
                }
            }
        }

        /// <summary>
        /// Flattens the grid row by row into the layout the constructor reads back.
        /// </summary>
        public byte[] toByteArray()
        {
            byte[] b = new byte[XDIMENSION * YDIMENSION];
            for (int i = 0; i < XDIMENSION; i++)
            {
                for (int j = 0; j < YDIMENSION; j++)
                {
                    b[i + j * YDIMENSION] = boardData[i][j];
                }
            }
            return b;
        }

        /// <summary>
        /// Lets ValidateMove and EmptyMove take off-board targets such as (-3, 0) without indexing
        /// outside the arrays.
        /// </summary>
        public bool InsideMove(int x, int y)
        {
            if ((x >= 0) && (x < XDIMENSION) && (y >= 0) && (y < YDIMENSION))
                return true;
            else
                return false;
        }

        /// <summary>
        /// The MOVEPOSSIBLE markers are the only record of legal moves, so this depends on AddMove
        /// or Undo having set them.
        /// </summary>
        public bool ValidateMove(int x, int y)
        {

            if (InsideMove(x, y) &&
                    (boardData[x][y] == Board.MOVEPOSSIBLE))
                return true;
            else
                return false;

        }

        /// <summary>
        /// Numbered, FULL and marked cells all give false, so marking never overwrites a played
        /// cell.
        /// </summary>
        public bool EmptyMove(int x, int y)
        {
            if (InsideMove(x, y) && boardData[x][y] == Board.EMPTY)
                return true;
            else
                return false;
        }

        void ClearMovePossible(int x, int y)
        {
            if (ValidateMove(x, y))
                boardData[x][y] = Board.EMPTY;
        }

        /// <summary>
        /// Must run before xPosition and yPosition change, since it looks only at the eight targets
        /// of the position they hold.
        /// </summary>
        void ClearMovePossible()
        {
            ClearMovePossible(xPosition - PERPENDICULARSTEP, yPosition);
            ClearMovePossible(xPosition + PERPENDICULARSTEP, yPosition);
            ClearMovePossible(xPosition, yPosition - PERPENDICULARSTEP);
            ClearMovePossible(xPosition, yPosition + PERPENDICULARSTEP);
            ClearMovePossible(xPosition - DIAGONALSTEP, yPosition + DIAGONALSTEP);
            ClearMovePossible(xPosition - DIAGONALSTEP, yPosition - DIAGONALSTEP);
            ClearMovePossible(xPosition + DIAGONALSTEP, yPosition + DIAGONALSTEP);
            ClearMovePossible(xPosition + DIAGONALSTEP, yPosition - DIAGONALSTEP);
        }

        /// <summary>
        /// Does no legality check; callers check with ValidateMove or EmptyMove first. Example: a
        /// first move at (0, 0) writes 1 and marks (3, 0), (0, 3) and (2, 2); the other five
        /// targets are off the board.
        /// </summary>
        public byte AddMove(int x, int y)
        {
            ClearMovePossible();

            xPosition = x;
            yPosition = y;
            counter++;
            boardData[x][y] = counter;

            if ((EmptyMove(x - PERPENDICULARSTEP, y)))
                boardData[x - PERPENDICULARSTEP][y] = Board.MOVEPOSSIBLE;

            if ((EmptyMove(x + PERPENDICULARSTEP, y)))
                boardData[x + PERPENDICULARSTEP][y] = Board.MOVEPOSSIBLE;

            if ((EmptyMove(x, y - PERPENDICULARSTEP)))
                boardData[x][y - PERPENDICULARSTEP] = Board.MOVEPOSSIBLE;

            if ((EmptyMove(x, y + PERPENDICULARSTEP)))
                boardData[x][y + PERPENDICULARSTEP] = Board.MOVEPOSSIBLE;

            if ((EmptyMove(x - DIAGONALSTEP, y + DIAGONALSTEP)))
                boardData[x - DIAGONALSTEP][y + DIAGONALSTEP] = Board.MOVEPOSSIBLE;

            if ((EmptyMove(x - DIAGONALSTEP, y - DIAGONALSTEP)))
                boardData[x - DIAGONALSTEP][y - DIAGONALSTEP] = Board.MOVEPOSSIBLE;

            if ((EmptyMove(x + DIAGONALSTEP, y + DIAGONALSTEP)))
                boardData[x + DIAGONALSTEP][y + DIAGONALSTEP] = Board.MOVEPOSSIBLE;

            if ((EmptyMove(x + DIAGONALSTEP, y - DIAGONALSTEP)))
                boardData[x + DIAGONALSTEP][y - DIAGONALSTEP] = Board.MOVEPOSSIBLE;

            if (counter == (YDIMENSION * XDIMENSION))
            {
                gameState = WON;
            }

            return counter;
        }

        public void Undo()
        {
            if (gameState != INITIALIZING)
            {
                if (counter > (startcounter + 1))
                {
                    // Markers are cleared while the position still points at the move being
                    // removed.
                    ClearMovePossible();
                    boardData[xPosition][yPosition] = EMPTY;
                    counter--;
                    // Undoing from WON drops counter from 100 to 99, so play resumes.
                    if (counter < 100)
                        gameState = PLAYING;
                    // Restores the position to the cell holding the previous move number. counter
                    // was above startcounter + 1, so it is now at least 1 and EMPTY cells never
                    // match.
                    for (int i = 0; i < XDIMENSION; i++)
                        for (int j = 0; j < YDIMENSION; j++)
                        {
                            if (boardData[i][j] == counter)
                            {
                                xPosition = i;
                                yPosition = j;
                                if ((EmptyMove(i - PERPENDICULARSTEP, j)))
                                    boardData[i - PERPENDICULARSTEP][j] = Board.MOVEPOSSIBLE;

                                if ((EmptyMove(i + PERPENDICULARSTEP, j)))
                                    boardData[i + PERPENDICULARSTEP][j] = Board.MOVEPOSSIBLE;

                                if ((EmptyMove(i, j - PERPENDICULARSTEP)))
                                    boardData[i][j - PERPENDICULARSTEP] = Board.MOVEPOSSIBLE;

                                if ((EmptyMove(i, j + PERPENDICULARSTEP)))
                                    boardData[i][j + PERPENDICULARSTEP] = Board.MOVEPOSSIBLE;

                                if ((EmptyMove(i - DIAGONALSTEP, j + DIAGONALSTEP)))
                                    boardData[i - DIAGONALSTEP][j + DIAGONALSTEP] = Board.MOVEPOSSIBLE;

                                if ((EmptyMove(i - DIAGONALSTEP, j - DIAGONALSTEP)))
                                    boardData[i - DIAGONALSTEP][j - DIAGONALSTEP] = Board.MOVEPOSSIBLE;

                                if ((EmptyMove(i + DIAGONALSTEP, j + DIAGONALSTEP)))
                                    boardData[i + DIAGONALSTEP][j + DIAGONALSTEP] = Board.MOVEPOSSIBLE;

                                if ((EmptyMove(i + DIAGONALSTEP, j - DIAGONALSTEP)))
                                    boardData[i + DIAGONALSTEP][j - DIAGONALSTEP] = Board.MOVEPOSSIBLE;
                            }
                        }
                }
                else
                {
                    // counter was startcounter + 1, so it returns to the value the constructor
                    // gives a board with no moves; the cursor stays on the erased cell.
                    ClearMovePossible();
                    boardData[xPosition][yPosition] = EMPTY;
                    counter--;
                    gameState = INITIALIZING;
                }
            }
        }

        /// <summary>
        /// Raw cell value with no bounds check; callers pass indices inside the grid.
        /// </summary>
        public byte getCellState(int x, int y)
        {
            return boardData[x][y];
        }
    }
}
