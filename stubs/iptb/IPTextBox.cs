// Заглушка (stand-in) для внешнего элемента iptb.IPTextBox - поля ввода IP адреса.
// Исходная библиотека недоступна; здесь это обычное текстовое поле,
// Text - адрес в виде "a.b.c.d", ToolTipText - подсказка к полю.
using System.Windows.Forms;

namespace iptb
{
    public class IPTextBox : TextBox
    {
        private readonly ToolTip tip = new ToolTip();
        private string toolTipText = "";

        public string ToolTipText
        {
            get { return toolTipText; }
            set { toolTipText = value; tip.SetToolTip(this, value); }
        }
    }
}
