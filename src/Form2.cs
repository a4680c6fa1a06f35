/*
 * Options dialog that stages four settings in public fields: UpdateFields copies the cursor codes
 * and two flags in and mirrors them in the controls, and Form1 reads the fields back after an OK
 * result.
 */
using System.Windows.Forms;

namespace SciFi
{
    public partial class Form2 : Form
    {
        public int curtemp;
        public int curouttemp;
        public bool lbtemp;
        public bool rmtemp;
        public Form2()
        {
            InitializeComponent();
            curtemp = 0;
            curouttemp = 0;
            lbtemp = false;
            rmtemp = false;
        }

        public void UpdateFields(int curin, int curoutin, bool lbin, bool rmin)
        {
            curtemp = curin;
            curouttemp = curoutin;
            lbtemp = lbin;
            rmtemp = rmin;

            // Each code is shown as the character with that numeric value, not through the chars
            // table.
            textBox1.Text = ((char)curin).ToString();
            textBox2.Text = ((char)curoutin).ToString();

            if (lbin == true) radioButton1.Checked = true;
            else radioButton2.Checked = true;

            if (rmin == true) radioButton3.Checked = true;
            else radioButton4.Checked = true;

        }
    }
}
