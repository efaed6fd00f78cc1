/*
 * Plays the game through its window. Each test builds a Game, drives it with keys, cell clicks and
 * menu items, and checks the Board behind it. Answering handles the confirmation and message
 * dialogs. The tests pin down the jump rules (three cells straight or two diagonally, onto green
 * cells only), the cursor limits, undo, restart, exit, help, the win at move 100, the splash and
 * the grid sizing.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace TenXTen.Tests
{
    public class GameTests
    {
        /// <summary>
        /// Moves 1..98 fill every cell but (6,9), which holds move 99, and (9,9), three cells to
        /// its right, the one green target left.
        /// </summary>
        internal static byte[] GridAtMove99()
        {
            // Cells go row by row, ten per row, so index 96 is (6,9) and index 99 is (9,9). Moves
            // 1 to 98 skip index 96, and index 99 stays green.
            byte[] grid = new byte[100];
            byte move = 1;
            for (int i = 0; i < 99; i++)
                if (i != 96)
                    grid[i] = move++;
            grid[96] = 99;
            grid[99] = Board.MOVEPOSSIBLE;
            return grid;
        }

        static int Count(Board board, byte state)
        {
            // Counts the grid bytes holding the given state.
            return board.toByteArray().Count(cell => cell == state);
        }

        [Fact]
        public void StartShowsAnEmptyGridWithTheCursorInTheMiddleAndASplashThatGoes()
        {
            // Splashes still open from earlier tests are remembered, so Single below finds only
            // the one this window opened.
            var before = Application.OpenForms.OfType<frmSplash>().ToList();
            using (var game = new Game())
            {
                Assert.Equal("10x10", game.Text);
                Assert.Equal(new[] { "&Undo", "Help", "&Restart", "&Exit" },
                    game.Menu.MenuItems.Cast<MenuItem>().Select(item => item.Text));
                Assert.Equal(Board.INITIALIZING, game.Board.gameState);
                Assert.Equal(new[] { 5, 5 }, new[] { game.Board.xPosition, game.Board.yPosition });
                Assert.Equal(100, Count(game.Board, Board.EMPTY));

                frmSplash splash = Application.OpenForms.OfType<frmSplash>().Except(before).Single();
                Assert.True(splash.TopMost);
                // The splash's timer ticks only while messages are pumped. The loop pumps them for
                // up to five seconds, well past the two-second close.
                DateTime end = DateTime.Now.AddSeconds(5);
                while (!splash.IsDisposed && DateTime.Now < end)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                Assert.True(splash.IsDisposed);

                // The grid is sized to the client area, below the menu: min(400 / 10, 200 / 10) = 20,
                // made odd.
                game.ClientSize = new System.Drawing.Size(400, 200);
                game.Refresh();
                Assert.Equal(19, game.CellSize);
            }
        }

        [Fact]
        public void KeysMoveTheCursorAndEnterTakesTheStart()
        {
            using (var game = new Game())
            {
                // Before the start, D4 and Up each move the cursor one cell, from (5,5) to (4,4),
                // and Return starts there. All eight jumps from (4,4) stay on the grid, which is
                // why there are 8 green cells.
                game.Key(Keys.D4);
                game.Key(Keys.Up);
                game.Key(Keys.Return);

                Board board = game.Board;
                Assert.Equal(Board.PLAYING, board.gameState);
                Assert.Equal(1, board.getCellState(4, 4));
                Assert.Equal(Board.MOVEPOSSIBLE, board.getCellState(7, 4));
                Assert.Equal(Board.MOVEPOSSIBLE, board.getCellState(2, 2));
                Assert.Equal(8, Count(board, Board.MOVEPOSSIBLE));
            }
        }

        [Fact]
        public void AClickTakesTheClickedCellAsStart()
        {
            using (var game = new Game())
            {
                // Before the start, a click takes any cell directly as move 1.
                game.ClickCell(0, 9);

                Assert.Equal(Board.PLAYING, game.Board.gameState);
                Assert.Equal(1, game.Board.getCellState(0, 9));
            }
        }

        [Fact]
        public void TheCursorStaysOnTheGrid()
        {
            using (var game = new Game())
            {
                // Seven presses left and up from (5,5) would reach -2, and eleven right and down
                // from (0,0) would reach 11. Both stop at the edge, and neither starts the game.
                foreach (Keys key in new[] { Keys.Left, Keys.Up })
                    for (int i = 0; i < 7; i++)
                        game.Key(key);
                Assert.Equal(new[] { 0, 0 }, new[] { game.Board.xPosition, game.Board.yPosition });

                foreach (Keys key in new[] { Keys.Right, Keys.Down })
                    for (int i = 0; i < 11; i++)
                        game.Key(key);
                Assert.Equal(new[] { 9, 9 }, new[] { game.Board.xPosition, game.Board.yPosition });
                Assert.Equal(Board.INITIALIZING, game.Board.gameState);
            }
        }

        [Fact]
        public void KeypadKeysAndClicksJumpToGreenCells()
        {
            using (var game = new Game())
            {
                game.Key(Keys.Return);
                // 1 up-left, 2 up, 7 down-left, 8 down, 9 down-right, 4 left, 3 up-right; 6 is in
                // the win test.
                Keys[] keys = { Keys.D1, Keys.D2, Keys.D7, Keys.D8, Keys.D9, Keys.D4, Keys.D3 };
                // Landings trace a path from (5,5): two up-left to (3,3), three up to (3,0), two
                // down-left to (1,2), and so on. They are numbered from 2.
                int[,] cells = { { 3, 3 }, { 3, 0 }, { 1, 2 }, { 1, 5 }, { 3, 7 }, { 0, 7 }, { 2, 5 } };
                for (int i = 0; i < keys.Length; i++)
                {
                    game.Key(keys[i]);
                    Assert.Equal(i + 2, game.Board.getCellState(cells[i, 0], cells[i, 1]));
                }
                // (2,8) is three cells below (2,5), so it is green and the click makes it move 9.
                game.ClickCell(2, 8);
                Assert.Equal(9, game.Board.getCellState(2, 8));
            }
        }

        [Fact]
        public void JumpsToCellsThatAreNotGreenAreRefused()
        {
            using (var game = new Game())
            {
                // The game starts at (1,5). From there, D4 would land at (-2,5), off the grid.
                // (2,5) is only one cell away, and Space is not a jump key, so the counter stays
                // at 1.
                for (int i = 0; i < 4; i++)
                    game.Key(Keys.Left);
                game.Key(Keys.Return);
                game.Key(Keys.D4);
                game.ClickCell(2, 5);
                game.Key(Keys.Space);
                Assert.Equal(1, game.Board.counter);

                // D6 reaches (4,5) as move 2. D4 from there would land back on the taken start at
                // (1,5), so it is refused and the cursor stays put.
                game.Key(Keys.D6);
                game.Key(Keys.D4);
                Assert.Equal(2, game.Board.counter);
                Assert.Equal(new[] { 4, 5 }, new[] { game.Board.xPosition, game.Board.yPosition });
            }
        }

        [Fact]
        public void UndoTakesBackTheJumpThenTheStartThenNothing()
        {
            using (var game = new Game())
            {
                game.Key(Keys.Return);
                game.Key(Keys.D6);

                // The first undo takes back the jump to (8,5). The cursor returns to (5,5), (8,5)
                // turns green again, and (8,2), green only as a jump from (8,5), goes back to
                // empty.
                game.ClickMenu("&Undo");
                Board board = game.Board;
                Assert.Equal(Board.PLAYING, board.gameState);
                Assert.Equal(new[] { 5, 5 }, new[] { board.xPosition, board.yPosition });
                Assert.Equal(Board.MOVEPOSSIBLE, board.getCellState(8, 5));
                Assert.Equal(Board.EMPTY, board.getCellState(8, 2));
                Assert.Equal(8, Count(board, Board.MOVEPOSSIBLE));

                game.ClickMenu("&Undo");
                Assert.Equal(Board.INITIALIZING, board.gameState);
                Assert.Equal(100, Count(board, Board.EMPTY));

                // With no moves left, undo changes nothing.
                game.ClickMenu("&Undo");
                Assert.Equal(Board.INITIALIZING, board.gameState);
                Assert.Equal(0, board.counter);
            }
        }

        [Fact]
        public void RestartAsksAndYesGivesAFreshBoard()
        {
            using (var game = new Game())
            {
                game.Key(Keys.Return);

                // Each answer comes from one dialog captioned 10x10. No keeps the started game
                // with its single move.
                Assert.Equal(new[] { "10x10" }, Game.Answering(DialogResult.No, () => game.ClickMenu("&Restart")));
                Assert.Equal(1, game.Board.counter);

                Assert.Equal(new[] { "10x10" }, Game.Answering(DialogResult.Yes, () => game.ClickMenu("&Restart")));
                Assert.Equal(Board.INITIALIZING, game.Board.gameState);
                Assert.Equal(100, Count(game.Board, Board.EMPTY));
            }
        }

        [Fact]
        public void ExitAsksAndYesClosesTheWindow()
        {
            using (var game = new Game())
            {
                Assert.Equal(new[] { "10x10" }, Game.Answering(DialogResult.No, () => game.ClickMenu("&Exit")));
                Assert.False(game.IsDisposed);

                // Yes closes the window, and since it was shown with Show, that disposes it.
                Game.Answering(DialogResult.Yes, () => game.ClickMenu("&Exit"));
                Assert.True(game.IsDisposed);
            }
        }

        [Fact]
        public void HelpShowsTheRules()
        {
            using (var game = new Game())
            {
                Assert.Equal(new[] { "10x10: Help" }, Game.Answering(DialogResult.OK, () => game.ClickMenu("Help")));
            }
        }

        [Fact]
        public void FillingTheLastCellWinsAndUndoStillWorks()
        {
            using (var game = new Game())
            {
                // The prepared board has move 99 at (6,9). D6 jumps three to the right, filling
                // (9,9) as move 100 and winning, and the win message is answered with OK.
                game.Board = new Board(0, GridAtMove99());

                Assert.Equal(new[] { "10x10" }, Game.Answering(DialogResult.OK, () => game.Key(Keys.D6)));
                Assert.Equal(Board.WON, game.Board.gameState);
                Assert.Equal(100, game.Board.getCellState(9, 9));

                // Undoing the winning move returns to play, with (9,9) green again.
                game.ClickMenu("&Undo");
                Assert.Equal(Board.PLAYING, game.Board.gameState);
                Assert.Equal(Board.MOVEPOSSIBLE, game.Board.getCellState(9, 9));
            }
        }
    }
}
