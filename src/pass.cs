using System.Windows.Forms;

namespace SollaNor
{
    // диалог пароля для сброса защиты.
    // Сервисный пароль в программе не хранится, поэтому проверка всегда отказывает.
    public partial class pass : Form
    {
        /// <summary>
        /// Nothing in this class sets passOK, so it stays false unless a caller assigns it.
        /// </summary>
        public bool passOK = false;

        public pass()
        {
            InitializeComponent();
        }
    }
}
