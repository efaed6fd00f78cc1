/*
 * Shows one Board in a window and turns taps, keys and menu commands into calls on it. Each paint
 * draws the whole grid into an off-screen bitmap, computes cellSize and xdisplacement from the
 * client size and copies the bitmap to the screen. frmGame_MouseUp uses those two values to map a
 * tap back to a cell, so a paint must happen before taps are mapped. Taps and keys both end in
 * frmGame_CheckAndMove, which picks the start cell while INITIALIZING, makes a move onto a marked
 * cell while PLAYING and ignores input once WON. After each change Invalidate makes OnPaint redraw
 * from the board's state.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace TenXTen
{
    /// <summary>
    /// Summary description for frmGame.
    /// </summary>
    public class frmGame : System.Windows.Forms.Form
    {
        /// <summary>
        /// Direction codes made by frmGame_KeyUp; they are only compared with each other, and 0
        /// stands for a key without a code.
        /// </summary>
        public const byte DOWNLEFT = 1;
        public const byte DOWN = 2;
        public const byte DOWNRIGHT = 3;
        public const byte LEFT = 4;
        public const byte RIGHT = 6;
        public const byte UPLEFT = 7;
        public const byte UP = 8;
        public const byte UPRIGHT = 9;
        public const byte SELECT = 10;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Colours, pens and brushes are static, created once and shared by every paint.
        /// </summary>
        private static Color GROUNDCOLOR = Color.White;
        private static Pen penBackGroundColor = new Pen(GROUNDCOLOR);
        private static SolidBrush brushBackGroundColor = new SolidBrush(GROUNDCOLOR);
        private static Color FILLCOLOR = Color.Black;
        private static Pen penFillColor = new Pen(FILLCOLOR);
        private static SolidBrush brushFillColor = new SolidBrush(FILLCOLOR);
        private static Color SHADOWCOLOR = Color.Gray;
        private static SolidBrush brushShadowColor = new SolidBrush(SHADOWCOLOR);
        private static Pen penShadowColor = new Pen(SHADOWCOLOR);
        private static Color FULLCOLOR = Color.Green;
        private static SolidBrush brushFullColor = new SolidBrush(FULLCOLOR);
        private static Color INITIALIZINGCOLOR = Color.Red;
        private static Pen penInitializingColor = new Pen(INITIALIZINGCOLOR);
        private static Color MOVEPOSSIBLECOLOR = Color.Lime;
        private static SolidBrush brushMovePossibleColor = new SolidBrush(MOVEPOSSIBLECOLOR);
        private static Color SHADOWMOVEPOSSIBLECOLOR = Color.ForestGreen;
        private static SolidBrush brushShadowMovePossibleColor = new SolidBrush(SHADOWMOVEPOSSIBLECOLOR);
        private static Color TEXTCOLOR = Color.Black;

        /// <summary>
        /// frmGame passes a sound alias name with a zero module handle and ignores the result.
        /// </summary>
        [DllImport("CoreDll.dll")]
        private static extern int PlaySound(string szSound, IntPtr hMod, PlaySoundFlags flags);

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.mnuUndo = new System.Windows.Forms.MenuItem();
            this.mnuHelp = new System.Windows.Forms.MenuItem();
            this.mnuStartOver = new System.Windows.Forms.MenuItem();
            this.mnuExit = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.mnuUndo);
            this.mainMenu.MenuItems.Add(this.mnuHelp);
            this.mainMenu.MenuItems.Add(this.mnuStartOver);
            this.mainMenu.MenuItems.Add(this.mnuExit);
            // 
            // mnuUndo
            // 
            this.mnuUndo.Text = "&Undo";
            this.mnuUndo.Click += new System.EventHandler(this.mnuUndo_Click);
            // 
            // mnuHelp
            // 
            this.mnuHelp.Text = "Help";
            this.mnuHelp.Click += new System.EventHandler(this.mnuHelp_Click);
            // 
            // mnuStartOver
            // 
            this.mnuStartOver.Text = "&Restart";
            this.mnuStartOver.Click += new System.EventHandler(this.mnuStartOver_Click);
            // 
            // mnuExit
            // 
            this.mnuExit.Text = "&Exit";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // frmGame
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Menu = this.mainMenu;
            this.Name = "frmGame";
            this.Text = "10x10";
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.frmGame_MouseUp);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmGame_KeyUp);
            this.ResumeLayout(false);

        }
        #endregion 

        public bool loadImage = true;
        private Random r = new Random();

        public int level = 1; //0: no image, 1..n: image with number

        private string[] images = { "i1.dat", "i2.dat", "i3.dat", 
			"i4.dat", "i5.dat", "i6.dat", "i7.dat", "i8.dat", "i9.dat", 
			"i10.dat", "i11.dat", "i12.dat", "i13.dat" };

        private MainMenu mainMenu;
        private MenuItem mnuUndo;
        private MenuItem mnuStartOver;
        private MenuItem mnuExit;
        private MenuItem mnuHelp;

        /// <summary>
        /// Starts with an empty board, so startcounter is 0, and shows frmSplash without waiting
        /// for it to close.
        /// </summary>
        public frmGame()
        {
            InitializeComponent();
            board = new Board(0, null);
            frmSplash f = new frmSplash();
            f.Show();
        }

        /// <summary>
        /// Replaced by a new empty Board on Restart.
        /// </summary>
        Board board;
        /// <summary>
        /// Set by each OnPaint and read by the drawing helpers and frmGame_MouseUp.
        /// </summary>
        int cellSize;
        int xdisplacement;

        Image backgroundImage;

        /// <summary>
        /// Each frame is drawn here first and copied to the screen in one call.
        /// </summary>
        Bitmap offScreen;


        protected override void OnPaint(PaintEventArgs e)
        {
            int width, height;
            // The client size, so the grid and the status text stay inside the window.
            width = ClientSize.Width;
            height = ClientSize.Height;

            // INITIALIZE backgound
            if (offScreen == null)
            {
                offScreen = new Bitmap(ClientSize.Width, ClientSize.Height);
            }

            // After a resize the old bitmap is released before one of the new size is made.
            if ((offScreen.Width != ClientSize.Width) ||
                (offScreen.Height != ClientSize.Height))
            {
                offScreen.Dispose();
                offScreen = new Bitmap(ClientSize.Width, ClientSize.Height);
            }

            Graphics g = Graphics.FromImage(offScreen);
            g.FillRectangle(brushBackGroundColor, 0, 0, width, height);
            // Cells are square, fit both directions and are forced odd. With a 240 by 268 client:
            // min(24, 26) = 24, made 23, and xdisplacement = (240 - 230) / 2 = 5 centres the grid;
            // it is not centred vertically.
            cellSize = Math.Min(width / board.XDIMENSION, height / board.YDIMENSION);
            if ((cellSize % 2) == 0) //margin
                cellSize--;
            xdisplacement = (width - cellSize * board.XDIMENSION) / 2;

            for (int i = 0; i < board.XDIMENSION; i++)
                for (int j = 0; j < board.YDIMENSION; j++)
                {
                    drawcell(g, i, j);
                }

            string info = "";
            // In WON neither branch runs, so info stays empty.
            if (board.gameState == Board.INITIALIZING)
            {
                g.DrawRectangle(penInitializingColor, xdisplacement + board.xPosition * cellSize, board.yPosition * cellSize, cellSize - 1, cellSize - 1);
                info = "Choose a starting point!";
            }
            else if (board.gameState == Board.PLAYING)
            {
                // Example: counter 37 gives "63 left". Because counter starts at the FULL count,
                // FULL cells are not counted as left.
                info = (100 - board.counter).ToString() + " left";
            }

            // The status line sits just under the grid and is drawn only if it fits; in the
            // example the grid ends at 230 of 268 pixels.
            if (cellSize * board.YDIMENSION + g.MeasureString(info, this.Font).Height < height)
            {
                System.Drawing.StringFormat format;

                format = new System.Drawing.StringFormat();
                format.Alignment = System.Drawing.StringAlignment.Center;
                format.FormatFlags = System.Drawing.StringFormatFlags.NoClip;
                g.DrawString(info, this.Font,
                    brushFillColor,
                    width / 2, cellSize * board.YDIMENSION,
                    format);

                format.Dispose();
            }

            // The source rectangle is the client area at the bitmap's origin, so the copy is
            // one-to-one.
            e.Graphics.DrawImage(offScreen,
                0, 0,
                this.ClientRectangle,
                GraphicsUnit.Pixel);
            // The Graphics is made per paint and released here; the bitmap is kept for the next
            // paint.
            g.Dispose();

        }

        /// <summary>
        /// OnPaint covers the whole client area, so no erase is needed first.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            //do nothing
        }

        /// <summary>
        /// A gray copy one pixel down and right gives a shadow, skipped for cells of 5 pixels or
        /// less. Width cellSize - 1 makes the outline span cellSize pixels, since DrawRectangle
        /// draws one pixel wider than its width.
        /// </summary>
        private void drawemptycell(Graphics g, int x, int y)
        {

            if (cellSize > 5)
                g.DrawRectangle(penShadowColor,
                    xdisplacement + 1 + x * cellSize,
                    y * cellSize + 1,
                    cellSize - 1,
                    cellSize - 1);
            g.DrawRectangle(penFillColor,
                xdisplacement + x * cellSize,
                y * cellSize,
                cellSize - 1,
                cellSize - 1);
        }

        /// <summary>
        /// Markers are lime balls, FULL cells green squares and move numbers black balls, each ball
        /// over a darker copy one pixel lower right.
        /// </summary>
        private void drawcell(Graphics g, int x, int y)
        {
            switch (board.getCellState(x, y))
            {
                case Board.EMPTY:
                    drawemptycell(g, x, y);
                    break;
                case Board.MOVEPOSSIBLE:
                    drawemptycell(g, x, y);
                    g.FillEllipse(brushShadowMovePossibleColor,
                        xdisplacement + x * cellSize + 2,
                        y * cellSize + 2,
                        cellSize - 4,
                        cellSize - 4);
                    g.FillEllipse(brushMovePossibleColor,
                        xdisplacement + x * cellSize + 1,
                        y * cellSize + 1,
                        cellSize - 4,
                        cellSize - 4);
                    break;
                case Board.FULL:
                    drawemptycell(g, x, y);
                    g.FillRectangle(brushFullColor,
                        xdisplacement + x * cellSize + 2,
                        y * cellSize + 2,
                        cellSize - 4,
                        cellSize - 4);
                    break;
                default:
                    if (backgroundImage == null || level == 0 || level > 999)
                    {
                        drawemptycell(g, x, y);
                        g.FillEllipse(brushShadowColor,
                            xdisplacement + x * cellSize + 2,
                            y * cellSize + 2,
                            cellSize - 4,
                            cellSize - 4);
                        g.FillEllipse(brushFillColor,
                            xdisplacement + x * cellSize + 1,
                            y * cellSize + 1,
                            cellSize - 4,
                            cellSize - 4);


                    }
                    else
                    {
                        drawimageclip(g, x, y,
                            cellSize, xdisplacement);
                    }
                    break;
            }
            // Outlines the last move in red at the board's position rather than at x and y;
            // AddMove and Undo keep that position on the cell holding counter.
            if (board.getCellState(x, y) == board.counter)
                g.DrawRectangle(penInitializingColor,
                    xdisplacement + board.xPosition * cellSize,
                    board.yPosition * cellSize,
                    cellSize - 1,
                    cellSize - 1);
        }

        private void drawimageclip(Graphics g, int x, int y, int cellSize, int xdisplacement)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Targets may be off the board; InsideMove inside EmptyMove and ValidateMove rejects them.
        /// </summary>
        private void frmGame_CheckAndMove(int xPosition, int yPosition)
        {
            switch (board.gameState)
            {
                case Board.WON:
                    break;
                case Board.INITIALIZING:
                    // The cursor moves even when the cell is not EMPTY, so a tap on a FULL cell
                    // only moves the red outline.
                    board.xPosition = xPosition;
                    board.yPosition = yPosition;
                    if (board.EmptyMove(board.xPosition, board.yPosition))
                    {
                        // AddMove leaves gameState alone, so PLAYING is set here after the first
                        // move.
                        board.AddMove(board.xPosition, board.yPosition);
                        this.Invalidate();
                        board.gameState = Board.PLAYING;
                    }
                    break;
                case Board.PLAYING:
                    if (board.ValidateMove(xPosition, yPosition))
                    {
                        board.AddMove(xPosition, yPosition);
                        PlaySound("MouseClick", IntPtr.Zero, PlaySoundFlags.SND_ALIAS);

                        Invalidate();
                        // AddMove sets WON when counter reaches 100, so the message follows the
                        // last move.
                        if (board.gameState == Board.WON)
                        {
                            showLevelCompleted();
                        }
                    }
                    break;
                default:
                    break;
            }
        }



        /// <summary>
        /// Uses cellSize and xdisplacement from the last OnPaint. With cellSize 23 and
        /// xdisplacement 5, a tap at (4, 50) gives floor(-1 / 23) = -1 and y 2, which is off the
        /// board.
        /// </summary>
        private void frmGame_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Converts pixels to a cell index, rounding down so a tap left of the grid is off it.
            int xPosition = (int)Math.Floor((double)(e.X - xdisplacement) / cellSize);
            // Taps below the grid give y of 10 or more and are rejected as off the board.
            int yPosition = e.Y / cellSize;
            frmGame_CheckAndMove(xPosition, yPosition);
        }

        /// <summary>
        /// Plays a system sound by alias, then shows a modal message.
        /// </summary>
        private void showLevelCompleted()
        {
            PlaySound("SystemStart", IntPtr.Zero, PlaySoundFlags.SND_ALIAS);
            System.Windows.Forms.MessageBox.Show("Congratulations Game Completed!", "10x10");
        }

        /// <summary>
        /// Digit, keypad and arrow keys share direction codes. While choosing a start, the four
        /// straight codes move the cursor one cell and SELECT starts there; while playing, each of
        /// the eight codes becomes a jump target; once WON no case runs.
        /// </summary>
        private void frmGame_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            int pressedKey = 0;
            switch (e.KeyCode)
            {
                case System.Windows.Forms.Keys.NumPad1:
                case System.Windows.Forms.Keys.D1:
                    pressedKey = UPLEFT;
                    break;
                case System.Windows.Forms.Keys.NumPad2:
                case System.Windows.Forms.Keys.D2:
                case System.Windows.Forms.Keys.Up:
                    pressedKey = UP;
                    break;
                case System.Windows.Forms.Keys.NumPad3:
                case System.Windows.Forms.Keys.D3:
                    pressedKey = UPRIGHT;
                    break;
                case System.Windows.Forms.Keys.NumPad7:
                case System.Windows.Forms.Keys.D7:
                    pressedKey = DOWNLEFT;
                    break;
                case System.Windows.Forms.Keys.NumPad8:
                case System.Windows.Forms.Keys.D8:
                case System.Windows.Forms.Keys.Down:
                    pressedKey = DOWN;
                    break;
                case System.Windows.Forms.Keys.NumPad9:
                case System.Windows.Forms.Keys.D9:
                    pressedKey = DOWNRIGHT;
                    break;
                case System.Windows.Forms.Keys.NumPad4:
                case System.Windows.Forms.Keys.D4:
                case System.Windows.Forms.Keys.Left:
                    pressedKey = LEFT;
                    break;
                case System.Windows.Forms.Keys.NumPad6:
                case System.Windows.Forms.Keys.D6:
                case System.Windows.Forms.Keys.Right:
                    pressedKey = RIGHT;
                    break;
                case System.Windows.Forms.Keys.NumPad5:
                case System.Windows.Forms.Keys.D5:
                case System.Windows.Forms.Keys.Return:
                case System.Windows.Forms.Keys.Select:
                    pressedKey = SELECT;
                    break;
            }

            // -1 is off the board, so in PLAYING a key without a direction code, or SELECT, gives
            // a target ValidateMove rejects.
            int moveX = -1;
            int moveY = -1;

            switch (board.gameState)
            {
                case Board.INITIALIZING:
                    switch (pressedKey)
                    {
                        case UP:
                            // The cursor is clamped to the grid; a repaint is asked for even when
                            // it did not move.
                            if (board.yPosition > 0)
                                board.yPosition--;
                            Invalidate();
                            break;
                        case DOWN:
                            if (board.yPosition < board.YDIMENSION - 1)
                                board.yPosition++;
                            Invalidate();
                            break;
                        case LEFT:
                            if (board.xPosition > 0)
                                board.xPosition--;
                            Invalidate();
                            break;
                        case RIGHT:
                            if (board.xPosition < board.XDIMENSION - 1)
                                board.xPosition++;
                            Invalidate();
                            break;
                        case SELECT:
                            frmGame_CheckAndMove(board.xPosition, board.yPosition);
                            break;
                    }
                    break;
                case Board.PLAYING:
                    switch (pressedKey)
                    {
                        case UPLEFT:
                            // Targets are relative to the last move: from (5, 5) UPLEFT gives (3,
                            // 3); from (1, 5) LEFT gives (-2, 5), which is rejected.
                            moveX = board.xPosition - Board.DIAGONALSTEP;
                            moveY = board.yPosition - Board.DIAGONALSTEP;
                            break;
                        case UP:
                            moveX = board.xPosition;
                            moveY = board.yPosition - Board.PERPENDICULARSTEP;
                            break;
                        case UPRIGHT:
                            moveX = board.xPosition + Board.DIAGONALSTEP;
                            moveY = board.yPosition - Board.DIAGONALSTEP;
                            break;
                        case DOWNLEFT:
                            moveX = board.xPosition - Board.DIAGONALSTEP;
                            moveY = board.yPosition + Board.DIAGONALSTEP;
                            break;
                        case DOWN:
                            moveX = board.xPosition;
                            moveY = board.yPosition + Board.PERPENDICULARSTEP;
                            break;
                        case DOWNRIGHT:
                            moveX = board.xPosition + Board.DIAGONALSTEP;
                            moveY = board.yPosition + Board.DIAGONALSTEP;
                            break;
                        case LEFT:
                            moveX = board.xPosition - Board.PERPENDICULARSTEP;
                            moveY = board.yPosition;
                            break;
                        case RIGHT:
                            moveX = board.xPosition + Board.PERPENDICULARSTEP;
                            moveY = board.yPosition;
                            break;
                    }
                    frmGame_CheckAndMove(moveX, moveY);
                    break;
            }
        }

        #region Menu ToolBar

        /// <summary>
        /// Nothing changes while a start is being chosen; from WON counter drops to 99 and play
        /// resumes.
        /// </summary>
        private void mnuUndo_Click(object sender, System.EventArgs e)
        {
            board.Undo();
            this.Invalidate();
        }

        /// <summary>
        /// Only after Yes does a new empty Board replace the current one, with the cursor back at
        /// the centre.
        /// </summary>
        private void mnuStartOver_Click(object sender, System.EventArgs e)
        {
            if (MessageBox.Show(
                "Are you sure you want to restart?",
                "10x10",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                board = new Board(0, null);
                this.Invalidate();
            }
        }

        /// <summary>
        /// Closing the form after Yes ends Application.Run in Main.
        /// </summary>
        private void mnuExit_Click(object sender, System.EventArgs e)
        {
            if (MessageBox.Show(
                "Sure to exit?",
                "10x10",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                Close();
            }
        }
        private void mnuHelp_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("The aim is to fill in the board." +
                "\nChoose a starting point (hit 4,6,8,2 to move and 5 to select)." +
                "\nMove horizonatally, vertically by 3 squares or diagonally by 2 squares (hit 1,2,3,4,6,7,8,9)." +
                "\n[click on a green ball]"
                , "10x10: Help");
        }


        #endregion
    }
}
