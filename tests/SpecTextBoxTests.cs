/*
 * Checks SpecTextBox on its own: how AddLine scrolls and wraps, how RequestInput and
 * ChangeSelection mark a choice, how the scroll bar is hit-tested and sought, and how
 * Form1.RenderTextBox copies a box onto the board.
 */
using System;
using System.Linq;
using Xunit;

namespace SciFi.Tests
{
    public class SpecTextBoxTests
    {
        [Fact]
        public void AddLineScrollsPastTheLastSlotAndWrapsLongLinesOnce()
        {
            var tb = new SpecTextBox(0, 0, 5, 4, 3, true, true);
            // With three slots, lines fill from the bottom, and a fourth line pushes the oldest
            // out.
            tb.AddLine("a");
            tb.AddLine("b");
            Assert.Equal(new[] { "", "a", "b" }, tb.content);
            tb.AddLine("c");
            Assert.Equal(new[] { "a", "b", "c" }, tb.content);
            // A 12-character line in a width of 5 is cut only once: 5 characters, then the
            // remaining 7 on a single line.
            tb.AddLine("0123456789AB");
            Assert.Equal(new[] { "c", "01234", "56789AB" }, tb.content);
            Assert.Equal(2, tb.currentbottomline);
        }

        [Fact]
        public void RequestInputMarksTheFirstChoiceAndChangeSelectionMovesTheMarker()
        {
            var tb = new SpecTextBox(0, 0, 20, 10, 10, false, false);
            tb.RequestInput("Yes", "No");
            // The selected choice is marked with ^ and the others with \, each after three spaces.
            Assert.Equal("   ^Yes", tb.content[tb.choiceline]);
            Assert.Equal("   \\No", tb.content[tb.choiceline + 1]);
            Assert.Equal(0, tb.currentbottomline);
            tb.selectedchoice = 2;
            tb.ChangeSelection();
            Assert.Equal("   \\Yes", tb.content[tb.choiceline]);
            Assert.Equal("   ^No", tb.content[tb.choiceline + 1]);
            // A choice number past the last option leaves the marker where it was.
            tb.selectedchoice = 3;
            tb.ChangeSelection();
            Assert.Equal("   ^No", tb.content[tb.choiceline + 1]);

            // In a four-line box already holding three lines, the choices push all the older lines
            // out.
            var full = new SpecTextBox(0, 0, 20, 4, 4, false, false);
            full.AddLine("a");
            full.AddLine("b");
            full.AddLine("c");
            full.RequestInput("Yes", "No");
            full.selectedchoice = 2;
            full.ChangeSelection();
            Assert.Equal(new[] { "   ", "   \\Yes", "   ^No", "   " }, full.content);
        }

        [Fact]
        public void ScrollBarHitTestAndSeek()
        {
            var tb = new SpecTextBox(10, 5, 20, 8, 10, false, true);
            // For a box at (10,5), 20 wide and 8 high, column 30 is the bar. Its top row gives -1
            // and its bottom row 12 gives -2. Rows between give their offset, so row 8 gives 3;
            // any other column, or a row past the box, gives 0.
            Assert.Equal(-1, tb.OnScrollBar(30, 5));
            Assert.Equal(-2, tb.OnScrollBar(30, 12));
            Assert.Equal(3, tb.OnScrollBar(30, 8));
            Assert.Equal(0, tb.OnScrollBar(29, 8));
            Assert.Equal(0, tb.OnScrollBar(30, 14));

            var seek = new SpecTextBox(0, 0, 20, 23, 50, false, true);
            seek.currentoutputline = 40;
            // With 40 lines written, seeking to bar row 11 sets the bottom line to 20.
            seek.SeekToBar(11);
            Assert.Equal(20, seek.currentbottomline);
        }

        [Fact]
        public void RenderTextBoxPutsTheLinesAndScrollBarOnTheBoard()
        {
            using (var app = new App())
            {
                app.LeaveTitle();
                var tb = new SpecTextBox(2, 2, 10, 5, 10, false, true);
                tb.AddLine("hello");
                app.RenderWindow.Invoke(new Action(() => app.Form.RenderTextBox(tb)));
                string chars = (string)app.Get("chars");
                // A box at row 2 holding 5 rows ends at row 6, where the single line lands; its
                // cells are white, while row 5 above stays at 0.
                Assert.Equal("hello     ", new string(Enumerable.Range(2, 10).Select(x => app.Form.chr[x, 6]).ToArray()));
                Assert.Equal(1.0, app.Form.backc[2, 6, 0]);
                Assert.Equal(0.0, app.Form.backc[2, 5, 0]);
                // Column 12 is x plus width, where the scroll bar is drawn with the characters at
                // these codes.
                Assert.Equal(new[] { chars[12], chars[176], chars[176], chars[177], chars[14] },
                    Enumerable.Range(2, 5).Select(y => app.Form.chr[12, y]).ToArray());
            }
        }
    }
}
