// Заглушка (stand-in) для внешнего класса MessageBoxManager.
// Исходный класс переименовывает кнопки стандартного окна сообщений через Windows hook,
// которого нет под Mono. Здесь Register/Unregister только хранят подписи кнопок,
// окна сообщений показываются со своими подписями.
namespace SollaNor
{
    public static class MessageBoxManager
    {
        public static string Yes;
        public static string No;

        public static void Register()
        {
        }

        public static void Unregister()
        {
        }
    }
}
