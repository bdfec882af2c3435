using System;
using System.Windows.Forms;

namespace TowersOfHanoi
{
    static class Program
    {
        /// <summary>
        /// The start menu is the main form: closing it (frmEnding does) ends the program.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new frmStart());
        }
    }
}
