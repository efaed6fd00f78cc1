/*
 * Round-trips boards through toByteArray and the Board constructor. It checks that state, cursor
 * and undo come back right for four grids: a fresh one, one with a FULL cell, a game in progress
 * and a won game.
 */
using Xunit;

namespace TenXTen.Tests
{
    public class BoardTests
    {
        [Fact]
        public void ASavedGridLoadsBackInItsState()
        {
            Assert.Equal(Board.INITIALIZING, new Board(0, new Board(0, null).toByteArray()).gameState);

            // Index 55 reads back as cell (5,5). With only that FULL cell set, the grid loads as
            // not started, and undo leaves the FULL cell in place.
            byte[] blocked = new byte[100];
            blocked[55] = Board.FULL;
            var fresh = new Board(0, blocked);
            Assert.Equal(Board.INITIALIZING, fresh.gameState);
            Assert.Equal(2, fresh.AddMove(0, 0));
            fresh.Undo();
            Assert.Equal(Board.INITIALIZING, fresh.gameState);
            Assert.Equal(Board.FULL, fresh.getCellState(5, 5));

            var played = new Board(0, null);
            played.AddMove(5, 5);
            played.AddMove(8, 5);
            // The loaded cursor sits on the last move, (8,5). So (8,2), three cells up, is a legal
            // jump and takes number 3.
            var loaded = new Board(0, played.toByteArray());
            Assert.Equal(Board.PLAYING, loaded.gameState);
            Assert.Equal(new[] { 8, 5 }, new[] { loaded.xPosition, loaded.yPosition });
            Assert.True(loaded.ValidateMove(8, 2));
            Assert.Equal(3, loaded.AddMove(8, 2));
            loaded.Undo();
            Assert.Equal(new[] { 8, 5 }, new[] { loaded.xPosition, loaded.yPosition });
            Assert.Equal(Board.MOVEPOSSIBLE, loaded.getCellState(8, 2));

            var won = new Board(0, GameTests.GridAtMove99());
            won.AddMove(9, 9);
            Assert.Equal(Board.WON, new Board(0, won.toByteArray()).gameState);
        }
    }
}
