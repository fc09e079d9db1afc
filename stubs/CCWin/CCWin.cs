// Stand-in for the CCWin (CSkin) skin library, which no registry here serves: the two form bases
// the demo derives from, as plain Windows Forms without a skin.
using System.Windows.Forms;

namespace CCWin
{
    public class CCSkinMain : Form
    {
        /// <summary>
        /// Whether the skin draws an icon in the caption; a plain form draws none.
        /// </summary>
        public bool ShowDrawIcon { get; set; }
    }

    public class SkinForm : Form
    {
    }
}
