/*
 * Holds six nullable values (Zykluszeit, Fachzahl, HubVolumen, FormteilMasse,
 * AngussMaterialzuschlagsFaktor, DichteDerSchmelze) in a mutable container that does no validation
 * or calculation of its own.
 */
namespace Telvibex.PolCycleTime.Common.Domain.CycleTime
{
    public class VerweilzeitData
    {
        #region Members
        /// <summary>
        /// Every backing field is nullable, so null marks a value that has not been set, as
        /// distinct from zero.
        /// </summary>
        double? _dichteDerSchmelze;
        int? _fachzahl;
        double? _formteilMasse;
        double? _hubVolumen;
        double? _zykluszeit;

        double? _angussMaterialzuschlagsFaktor;
        #endregion

        #region Public Properties
        public double? Zykluszeit { get => _zykluszeit; set => _zykluszeit = value; }
        /// <summary>
        /// Fachzahl is the only whole-number value; the others are double.
        /// </summary>
        public int? Fachzahl { get => _fachzahl; set => _fachzahl = value; }
        public double? HubVolumen { get => _hubVolumen; set => _hubVolumen = value; }
        public double? FormteilMasse { get => _formteilMasse; set => _formteilMasse = value; }
        public double? AngussMaterialzuschlagsFaktor { get => _angussMaterialzuschlagsFaktor; set => _angussMaterialzuschlagsFaktor = value; }
        public double? DichteDerSchmelze { get => _dichteDerSchmelze; set => _dichteDerSchmelze = value; }

        #endregion
        #region Constructor

        /// <summary>
        /// The constructor leaves every field null; values are set only through the property
        /// setters.
        /// </summary>
        public VerweilzeitData()
        {

        }


        #endregion

    }
}
