/*
 * Wraps the real game window for tests. The constructor shows and paints it, and reflection reads
 * or swaps private fields of frmGame. Keys, cell clicks and menu items go straight to the window's
 * handlers. Answering runs an action while a polling timer answers any modal dialogs it opens.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace TenXTen.Tests
{
    /// <summary>
    /// The game window as the player meets it: shown and painted, with keys and clicks reaching
    /// the handlers that InitializeComponent wires.
    /// </summary>
    class Game : frmGame
    {
        public Game()
        {
            Show();
            Refresh();
        }

        /// <summary>
        /// GetField returns null for a name frmGame does not declare, so a misspelled field fails
        /// at GetValue.
        /// </summary>
        static FieldInfo Field(string name)
        {
            return typeof(frmGame).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
        }

        public Board Board
        {
            get { return (Board)Field("board").GetValue(this); }
            set { Field("board").SetValue(this, value); }
        }

        public void Key(Keys key)
        {
            OnKeyUp(new KeyEventArgs(key));
        }

        public int CellSize
        {
            get { return (int)Field("cellSize").GetValue(this); }
        }

        public void ClickCell(int x, int y)
        {
            int cellSize = CellSize;
            // Aims at the cell's center, adding only a horizontal offset. At cell size 19, cell
            // (2,8) is hit at xdisplacement + 47 across and 161 down.
            int xdisplacement = (int)Field("xdisplacement").GetValue(this);
            OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1,
                xdisplacement + x * cellSize + cellSize / 2, y * cellSize + cellSize / 2, 0));
        }

        public void ClickMenu(string text)
        {
            // Single throws unless exactly one top-level item has this text, ampersand included.
            Menu.MenuItems.Cast<MenuItem>().Single(item => item.Text == text).PerformClick();
        }

        /// <summary>
        /// Runs the action, answers each message box it opens, and returns their captions.
        /// </summary>
        public static List<string> Answering(DialogResult answer, System.Action action)
        {
            var captions = new List<string>();
            using (var timer = new Timer { Interval = 50 })
            {
                // A modal dialog blocks action() inside its own message loop, but that loop still
                // delivers these ticks on the same thread. Disposing the timer once action returns
                // stops the polling.
                timer.Tick += (sender, e) =>
                {
                    // Forms that already have a result are skipped, so each dialog is recorded
                    // once. Setting DialogResult closes a modal form.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.DialogResult == DialogResult.None).ToList())
                    {
                        captions.Add(box.Text);
                        box.DialogResult = answer;
                    }
                };
                timer.Start();
                action();
            }
            return captions;
        }
    }
}
