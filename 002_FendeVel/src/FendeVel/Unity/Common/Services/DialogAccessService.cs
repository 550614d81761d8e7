namespace FendeVel.Unity.Common.Services
{
    /// <summary>
    /// Access to the shell's dialogs; the shell registers one instance.
    /// </summary>
    public interface IDialogAccessService
    {
    }

    public class DialogAccessService : IDialogAccessService
    {
    }
}
