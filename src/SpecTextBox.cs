using System;
using System.Collections.Generic;
using System.Linq;

namespace SciFi
{
    public partial class SpecTextBox
    {

        public int totallines;
        public int currentbottomline;
        public int currentoutputline;
        public bool wordwrap;
        public bool seektobottom;
        public int width;
        public int height;
        public int xloc;
        public int yloc;

        public bool wantsinput = false;
        public int choices = 0;
        public int choiceline = 0;
        public int selectedchoice = 0;

        //This should be private, but may actually provide some ease application-wise
        public string[] content;

        //Separated from content for if the Spec wants to take user input here
        public string[] storedchoices;       

        /**
         * The constructor has two default OFFICIAL options; if more options are being created, they
         * should be assigned individually after the object is constructed
         * 
         **/
        public SpecTextBox(int x, int y, int xsize, int ysize, int rows, bool ww, bool stb)
        {
            content = new string[rows];
            currentbottomline = 0;

            totallines = rows;
            currentoutputline = 0;
            wordwrap = ww;
            seektobottom = stb;
            width = xsize;
            height = ysize;
            xloc = x;
            yloc = y;

            // Every slot starts as an empty string so the lines never hold null.
            for (int loop = 0; loop < rows; loop++)
            {
                content[loop] = String.Empty;
            }
        }

        /// <summary>
        /// Scales the bar row to a line index; for example, with currentoutputline 40, height 23
        /// and barval 11, 40 / 20 * 10 gives bottom line 20.
        /// </summary>
        public void SeekToBar(int barval)
        {
            float val = (float)currentoutputline / (height - 3);
            val *= barval - 1;

            currentbottomline = (int)val;
        }

        /**
         * Sets the content to allow for errors between user input on decisions,
         * and ease of modification on-the-go
         **/
        public void RequestInput(params string[] options)
        {
            storedchoices = options;

            string prependstr = "   ";
            choices = options.Length;
            // selectedchoice is 1-based; ChangeSelection only acts while it is between 1 and
            // choices.
            selectedchoice = 1;

            AddLine(prependstr);
            for (int loop = 0; loop < options.Length; loop++)
            {
                if (loop == 0)
                {
                    AddLine(prependstr + "^" + options[loop]);
                    // choiceline is the content index of the first option, and ChangeSelection
                    // rewrites the lines from here onwards by offset. BoxFull moves it up with
                    // each scroll.
                    choiceline = currentoutputline;
                }
                else
                {
                    AddLine(prependstr + "\\" + options[loop]);
                }
            }
            AddLine(prependstr);
            
            wantsinput = true;
        }

        public void ChangeSelection()
        {
            string prependstr = "   ";

            if (wantsinput && (selectedchoice > 0 && selectedchoice <= choices))
            {
                for (int loop = 0; loop < storedchoices.Length; loop++)
                {
                    // The selected option gets the "^" marker and every other option gets "\",
                    // matching what RequestInput wrote.
                    if (loop == selectedchoice - 1)
                    {
                        content[choiceline + loop] = prependstr + "^" + storedchoices[loop];
                    }
                    else
                    {
                        content[choiceline + loop] = prependstr + "\\" + storedchoices[loop];
                    }
                }
            }
        }

        //Return 0 if not over the scroll bar; -1 if up arrow, -2 if down arrow, otherwise the scroll bar row clicked
        public int OnScrollBar(int x, int y)
        {
            // The bar is the column just right of the text area, x == xloc + width, and spans rows
            // yloc through yloc + height - 1.
            if (y >= yloc && x == xloc + width && y < yloc + height)
            {
                if (y == yloc)
                    return -1;
                else if (y == yloc + height - 1)
                    return -2;
                return y - yloc;
            }
            return 0;
        }

        public void Recreate(int x, int y, int xsize, int ysize)
        {
            width = xsize;
            height = ysize;
            xloc = x;
            yloc = y;
        }

        public void BoxFull()
        {
            // The first line is dropped, and the last slot keeps a copy of its old text until the
            // caller overwrites it. choiceline follows its line up.
            for (int loop = 0; loop < totallines - 1; loop++)
            {
                content[loop] = content[loop + 1];
            }
            choiceline--;
        }

        public void AddLine(string s)
        {
            // Once the last slot is reached, the buffer scrolls up instead of advancing, so new
            // text always lands in content[totallines - 1].
            if (currentoutputline >= totallines - 1)
            {
                BoxFull();
            }
            else
            {
                // The index is advanced before writing, so the first line added goes to content[1]
                // and content[0] stays empty until scrolling.
                currentoutputline++;
            }

            if (wordwrap && s.Length > width)
            {
                // Only one split is made, so the remainder is written to the next line whole even
                // if it is still longer than width.
                content[currentoutputline] = s.Remove(width);

                if (currentoutputline >= totallines - 1)
                {
                    BoxFull();
                }
                else
                {
                    currentoutputline++;
                }
                
                content[currentoutputline] = s.Remove(0, width);
            }
            else
            {
                content[currentoutputline] = s;
            }

            if(seektobottom)
            {
                currentbottomline = currentoutputline;
            }

        }
    }
}
