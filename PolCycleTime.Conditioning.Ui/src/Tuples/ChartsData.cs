/*
 * Holds two chart series as lists of (Element1, Element2) number pairs, named for initial moisture
 * and temperature against conditioning time; both start empty, not null.
 */
using System.Collections.Generic;

namespace PolCycleTime.Conditioning.Ui.Tuples
{
    public class ChartsData
    {
        #region Public Eigenschaften
        public List<(double Element1, double Element2)> AnfangsFeuchte_KonditionierZeit { get; set; } = new List<(double Element1, double Element2)>();
        public List<(double Element1, double Element2)> Temperatur_KonditionierZeit { get; set; } = new List<(double Element1, double Element2)>();
        #endregion Public Eigenschaften
    }
}
