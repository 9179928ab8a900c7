/*
 * Bindable list item for one partial geometry. It carries the geometry object, an image URI, a
 * useable flag, a language-dependent name and the geometry's parameters as a freshly built
 * key/value list.
 */
using Telvibex.Common;
using Telvibex.MVVM;
using Telvibex.PolCycleTime.Common.Domain.Geometrien;
using PolCycleTime.Modules.SharedUi;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace PolCycleTime.Conditioning.Ui.Tuples
{
    public class TeilGeometrieItem : BaseViewmodel
    {
        #region privaten Felder

        private GeometrieBase _geometrieObject;
        private bool _useable;

        #endregion privaten Felder

        #region Public Konstruktoren

        /// <summary>
        /// The language goes to the base view model, whose Language property then selects the
        /// display name.
        /// </summary>
        public TeilGeometrieItem(GeometrieBase geometrie, string imageUri, bool useable, string language) : base(language)
        {
            GeometrieObject = geometrie;
            ImageUri = imageUri;
            Useable = useable;

        }

        #endregion Public Konstruktoren

        #region Public Eigenschaften

        /// <summary>
        /// Same rule as elsewhere: Beschreibung for "de", otherwise the dictionary entry for the
        /// geometry type. Single throws when the type is missing from it.
        /// </summary>
        public string BezeichnungDeEn => Language == "de" ? _geometrieObject.Beschreibung : GeometrienUiManager.GeometrieTypBezeichnungDictionary.Single(m => m.Key == _geometrieObject.TypeOfGeometrie).Value;

        public bool Useable
        {
            get => _useable;
            set => SetField(ref _useable, value);
        }

        public GeometrieBase GeometrieObject
        {
            get => _geometrieObject;
            // Replacing the geometry raises a notification only for GeometrieObject;
            // BezeichnungDeEn and GeometrieParameterTuples are not announced, so their bindings
            // keep old values until re-read.
            set => SetField(ref _geometrieObject, value);
        }

        /// <summary>
        /// Each read builds a new list with one KeyValuePairExt per parameter, in the order
        /// Parameters yields them. Adding or removing entries in the returned list leaves the
        /// geometry's Parameters untouched.
        /// </summary>
        public List<KeyValuePairExt<string, double?>> GeometrieParameterTuples
        {
            get
            {
                var tuples = new List<KeyValuePairExt<string, double?>>();

                _geometrieObject.Parameters.ToList().ForEach(m =>
                {
                    tuples.Add(new KeyValuePairExt<string, double?>(m.Key, m.Value));
                });

                return tuples;
            }
        }
        
        /// <summary>
        /// Plain property without change notification; set it before the item is bound.
        /// </summary>
        public string ImageUri { get; set; }

        #endregion Public Eigenschaften
    }
}
