using System;
using System.Linq;

namespace SciFi
{
    /// <summary>
    /// Holds position, size and lines for RenderTextBox and FrameTextBox. An xloc or yloc of -1
    /// must be replaced before drawing.
    /// </summary>
    public partial class SpecTextBox
    {
        //A UI element for a text box
        public bool dirty; //Dirty indicates that the lines array is not formatted for the length of the text box yet
        public SpecTextBox() {
            //Call before a you do any operations on a text box
            content = new String[0]; 
            ResetLines(); //Prepare for appending lines
            xloc = -1; //x and y locations are default placeholder flags - can be separest
            yloc = -1;
            width = 5; //Ignore defaults if height is at least 3 and width is at least 5
            height = 3;
            dirty = false; //Defualt content starts blank and "formatted"
        }
        /// <summary>
        /// currentoutputline follows the height at call time. In the constructor this runs before
        /// height is set, so it starts at -2.
        /// </summary>
        void ResetLines()
        {
            currentbottomline = -1;
            currentoutputline = height - 2;
            content = new String[0];
        }
    }
}
