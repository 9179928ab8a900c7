/*
 * Wraps one geometry result with a selection flag and a display name. The language passed to the
 * constructor picks the source of that name.
 */
using Telvibex.PolCycleTime.Common.Domain.Geometrien;
using Telvibex.PolCycleTime.Common.Domain.Konditionierung;
using PolCycleTime.Modules.SharedUi;
using System;
using System.Linq;

namespace PolCycleTime.Conditioning.Ui.Tuples
{
    public class GeometrieResultItem
    {
        #region Private Felder

        private readonly string _language;

        #endregion Private Felder

        #region KONSTRUKTOREN

        public GeometrieResultItem(string language)
        {
            _language = language;
        }

        #endregion KONSTRUKTOREN

        #region Public Eigenschaften

        /// <summary>
        /// For "de" the geometry's own Beschreibung is used. Any other language looks up the type
        /// name in GeometrienUiManager's dictionary; Single throws if that type has no entry or
        /// GeometrieResults is unset.
        /// </summary>
        public string BezeichnungDeEn => _language == "de" ? GeometrieResults.Geometrie.Beschreibung : GeometrienUiManager.GeometrieTypBezeichnungDictionary.Single(m => m.Key == GeometrieResults.Geometrie.TypeOfGeometrie).Value;

        public GeometrieResults GeometrieResults { get; set; }

        public bool Selected { get; set; }

        #endregion Public Eigenschaften
    }

}
