namespace Telvibex.PolCycleTime.Common.Domain.CycleTime
{
    /// <summary>
    /// One hint or conflict of a project calculation, shown to the user.
    /// </summary>
    public class Ergebnis
    {
        public enum ETypeOfErgebnis
        {
            /// <summary>Hint of the calculation; dropped on each recalculation.</summary>
            Hinweis,
            /// <summary>Conflict of the inputs; dropped on each recalculation, stops the cooling-time calculation.</summary>
            Konflikt,
            /// <summary>Hint for the user that stays across recalculations until removed (RemoveNutzerHinweis).</summary>
            NutzerHinweis
        }

        public string Info { get; set; }
        public ETypeOfErgebnis TypeOfErgebnis { get; set; }
    }
}
