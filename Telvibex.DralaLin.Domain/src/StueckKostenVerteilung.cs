/*
 * Keeps the four unit-cost shares in a fixed order and raises PropertyChanged for Parts when they
 * are updated together, so bound views can refresh. The constructor adds material, QS,
 * manufacturing and tool parts in that order, each set to 0.1. UpdateValues writes by position and
 * depends on that order.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Telvibex.DralaLin.Domain
{
    public class StueckKostenVerteilung : INotifyPropertyChanged
    {
        private List<StueckKostenPart> _parts = new List<StueckKostenPart>(4);



        public StueckKostenVerteilung()
        {
            _parts.Add(new StueckKostenPart() { TypeOfPart = StueckKostenPart.ETypeOfPart.MaterialKosten, Wert = 0.1d});
            _parts.Add(new StueckKostenPart() { TypeOfPart = StueckKostenPart.ETypeOfPart.QsKosten, Wert = 0.1d});
            _parts.Add(new StueckKostenPart() { TypeOfPart = StueckKostenPart.ETypeOfPart.FertigungsKosten, Wert = 0.1d});
            _parts.Add(new StueckKostenPart() { TypeOfPart = StueckKostenPart.ETypeOfPart.WerkzeugKosten, Wert = 0.1d});
        }



        public List<StueckKostenPart> Parts
        {
            get
            {
                return _parts;
            }

            set
            {
                _parts = value;
            }
        }



        public void UpdateValues(double? matKosten, double? qsKosten, double? fertigungsKosten, double? wkzKosten)
        {
            // If any of the four values is null, nothing changes and no event fires, so the shares
            // are never partly updated.
            if (matKosten == null || qsKosten == null || fertigungsKosten == null || wkzKosten == null) return;

            _parts[0].Wert = matKosten;
            _parts[1].Wert = qsKosten;
            _parts[2].Wert = fertigungsKosten;
            _parts[3].Wert = wkzKosten;

            // The event names Parts even though the list instance stays the same, so listeners
            // must re-read the Wert of each element.
            OnPropertyChanged(nameof(Parts));

        }


        #region INotifyPropertyChanged-Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
