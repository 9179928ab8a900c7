using Telvibex.DralaLin.Definitions.Enums;

namespace Telvibex.DralaLin.Logics
{
    public class Basisdaten
    {
        /// <summary>
        /// Maps a manufacturing variant to the machine type it runs on. A missing variant, or any
        /// variant not listed below, gives null.
        /// </summary>
        public static ETypeOfMaschine? GetTypeOfMaschine(ETypeOfFertigungsvariante? typeOfFertigungsvariante)
        {
            if (!typeOfFertigungsvariante.HasValue)
            {
                return null;
            }

            switch (typeOfFertigungsvariante)
            {
                // Both injection-moulding runner variants use the hot-runner machine. The
                // remaining listed variants, including both compression-moulding ones, use the
                // cold-runner machine.
                case ETypeOfFertigungsvariante.SpritzgiesswerkzeugHeisskanal:
                case ETypeOfFertigungsvariante.SpritzgiesswerkzeugKaltkanal:

                    return ETypeOfMaschine.HeisskanalMaschine;

                case ETypeOfFertigungsvariante.SpritzgiesswerkzeugPaintuebertragung:
                case ETypeOfFertigungsvariante.FormpresswerkzeugHeisskanal:
                case ETypeOfFertigungsvariante.FormpresswerkzeugKaltkanal:
                case ETypeOfFertigungsvariante.LSRTwerkzeug:
                case ETypeOfFertigungsvariante.FormspritzwerkzeugKaltkanal:

                    return ETypeOfMaschine.KaltkanalMaschine;

                default:

                    return null;
            }
        }
    }
}
