using System.Windows.Forms;

namespace SollaNor
{
    // диалог добавления прибора в основной список
    public partial class AddDeviceDlg : Form
    {
        public AddDeviceDlg()
        {
            InitializeComponent();
            cmbType.SelectedIndex = 0;
        }
    }
}
