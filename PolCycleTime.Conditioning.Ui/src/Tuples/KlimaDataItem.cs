/*
 * Bindable wrapper around one climate record with a selection flag, whose display name follows the
 * language given at construction.
 */
using Telvibex.DataModel.Core.Climate;
using Telvibex.MVVM;

namespace PolCycleTime.Conditioning.Ui.Tuples
{
    public class KlimaDataItem : BaseViewmodel
    {
        #region Private Felder

        private readonly string _language;

        private KlimaDaten _data;

        private bool _selected;

        #endregion Private Felder

        #region KONSTRUKTOREN

        public KlimaDataItem(string language, KlimaDaten data)
        {
            _language = language;

            _data = data;
        }

        #endregion KONSTRUKTOREN

        #region Public Eigenschaften

        /// <summary>
        /// For "de" this is Bezeichnung, for every other language BezeichnungEn; it throws if the
        /// record is null.
        /// </summary>
        public string Beschreibung_DeEn => _language == "de" ? _data.Bezeichnung : _data.BezeichnungEn;

        public KlimaDaten Data
        {
            get => _data;
            set
            {
                // Only when SetField returns true is Beschreibung_DeEn also announced, so labels
                // bound to the name refresh when the record is replaced.
                if (SetField(ref _data, value))
                {
                    OnPropertyChanged(nameof(Beschreibung_DeEn));
                }
            }
        }

        public bool Selected
        {
            get => _selected;
            set => SetField(ref _selected, value);
        }

        #endregion Public Eigenschaften
    }
}
