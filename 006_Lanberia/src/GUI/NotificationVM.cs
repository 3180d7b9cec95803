/*
 * Carries one message for the user, with a type that MainWindow uses to pick an error or an
 * information icon.
 */
namespace Lanberia.GUI
{
    public class NotificationVM
    {
        public enum EType
        {
            Error,
            Information
        }

        public EType Type { get; set; }

        public NotificationVM(EType type, string message)
        {
            Type = type;
            Message = message;
        }

        public string Message { get; set; }
    }
}
