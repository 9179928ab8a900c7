/*
 * Maps a manufacturing variant to the kind of machine that runs it, returning null when no variant
 * is given or when the variant is not one of the seven listed cases.
 */
using static Telvibex.DralaLin.Definitions.Enums;

namespace Telvibex.DralaLin.Logics
{
    public class Basisdaten
    {
        public static ETypeOfMaschine? GetTypeOfMaschine(ETypeOfFertigungsvariante? typeOfFertigungsvariante)
        {
            // A null input returns before the switch; a null would also reach the default branch,
            // so both paths give the same result.
            if (!typeOfFertigungsvariante.HasValue)
            {
                return null;
            }

            switch (typeOfFertigungsvariante)
            {
                // Both injection-moulding variants use the injection-moulding machine. The
                // remaining listed variants, the compression and flow moulding ones, use the press.
                case ETypeOfFertigungsvariante.SpritzgießenUndSpritzprägenVonThermoplastformmassen:
                case ETypeOfFertigungsvariante.SpritzgießenSpritzprägenUndSpritzpressenVonDuroplastformmassen:

                    return ETypeOfMaschine.SpritzgiessMaschine;

                case ETypeOfFertigungsvariante.FormpressenFlüssigerBzwVorplastizierterDuroplastformmassen:
                case ETypeOfFertigungsvariante.FormpressenTeigartigerOderVorgewärmterDuroplastformmassen:
                case ETypeOfFertigungsvariante.FormpressenFesterUnvorgewärmterDuroplastformmassen:
                case ETypeOfFertigungsvariante.FormpressenGlasmattenverstärkterThermoplaste:
                case ETypeOfFertigungsvariante.FließpressenGlasmattenverstärkterThermoplaste:

                    return ETypeOfMaschine.Presse;

                // Any enum member not listed above yields null, so callers must be ready for a
                // missing machine type even when a variant is set.
                default:

                    return null;
            }
        }
    }
}
