/*
 * French texts the application shows: a question asking whether to send the error report after the
 * last run stopped, and its yes and no answers.
 */
namespace BrisaTec.Core.Common
{
    /// <summary>
    /// Texts shown by the application.
    /// </summary>
    public static class RessourceManager
    {
        public const string AppCenterCrashConfirmation = "L'application s'est arrêtée lors de sa dernière utilisation. Voulez-vous envoyer le rapport d'erreur ?";
        public const string Yes = "Oui";
        public const string No = "Non";
    }
}
