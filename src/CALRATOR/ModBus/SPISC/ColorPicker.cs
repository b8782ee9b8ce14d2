/*
 * Hands out colours from a fixed palette in round-robin order. Each instance keeps its own
 * position, so two pickers give the same sequence independently, and after the last palette entry
 * the next call starts again at the first.
 */
using System.Drawing;

namespace CALRATOR.ModBus.SPISC
{
    internal class ColorPicker
    {
        #region Fields (2)

        /// <summary>
        /// Starts at -1 so that the first GetNextColor call increments it to 0 and returns the
        /// first palette entry.
        /// </summary>
        private int curColor = -1;
        
        private static readonly Color[] S_Colors = new Color[] { Color.FromArgb(184,204,228), Color.FromArgb(255,255,102), Color.FromArgb(255,192,000), 
            Color.FromArgb(197,217,241), Color.FromArgb(250,191,143), Color.FromArgb(153,255,153), 
            Color.FromArgb(197,217,241), Color.FromArgb(255,255,000), Color.FromArgb(153,255,153), 
            Color.FromArgb(000,255,000), Color.FromArgb(235,241,222), Color.LightGreen, Color.LimeGreen, Color.LightYellow, Color.Yellow, Color.Orange, Color.DarkOrange };

        #endregion Fields
        #region Methods (1)

        #region Public methods (1)

        public Color GetNextColor()
        {
            curColor++;
            // Checked right after the increment, so the index never reaches S_Colors.Length when
            // the array is read.
            if (curColor == S_Colors.Length)
            {
                curColor = 0;
            }
            return S_Colors[curColor];
        }

        #endregion Public methods

        #endregion Methods
    }
}
