/*
 * A to-do entry pairing a description text with its decision-context enum value.
 */
using static Telvibex.DralaLin.Definitions.Enums;

namespace Telvibex.DralaLin.Domain
{
    public class Todo
    {
        #region properties

        public string Beschreibung { get; set; }
        public ETypeOfEntscheidungsKontext EntscheidungsKontext { get; set; }

        #endregion
    }
}
