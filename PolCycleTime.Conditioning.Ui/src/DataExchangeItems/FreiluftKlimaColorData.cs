/*
 * Data carrier that bundles a list of KlimaDaten with a color table string and a language string.
 */
using System.Collections.Generic;
using Telvibex.DataModel.Core.Climate;

namespace PolCycleTime.Conditioning.Ui.DataExchangeItems
{
    public class FreiluftKlimaColorData
    {
        public List<KlimaDaten> AlleKlimaDaten { set; get; }
        public string ColorTableKlimaDaten { set; get; }
        public string Language { set; get; }
    }
}
