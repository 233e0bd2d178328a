/*
 * Plain form that builds its designer layout, holding one calendar control.
 */
using System.Windows.Forms;

namespace MiveNix
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
        }
    }
}
