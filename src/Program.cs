using System;
using System.Windows.Forms;

namespace TenXTen
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            // Runs the message loop until the game form is closed.
            Application.Run(new frmGame());
        }
    }
}
