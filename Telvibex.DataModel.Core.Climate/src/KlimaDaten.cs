/*
 * Holds one climate record as a plain mutable data object: an id, optional timestamps, a comment,
 * a state, paired German and English names and descriptions, a Köppen string, a type code and an
 * optional conversion factor. Each setter stores its value unchanged, so no property is validated,
 * derived or kept in step with another.
 */
using System;

namespace Telvibex.DataModel.Core.Climate {
    public class KlimaDaten {
        /// <summary>
        /// Values of TypeOfKlima: a room climate zone, or an outdoor climate named by its Köppen classes.
        /// </summary>
        public enum ETypeOfKlima {
            StandardKlima = 1,
            Raumklimazone = 2
        }

        public long Id { get; set; }
        /// <summary>
        /// Created and Updated are never set by this class and stay null until a caller assigns
        /// them.
        /// </summary>
        public System.Nullable<System.DateTime> Created { get; set; }
        public string Kommentar { get; set; }
        public int State { get; set; }
        public System.Nullable<System.DateTime> Updated { get; set; }
        private string _beschreibung;
        private string _beschreibungEn;
        private string _bezeichnung;
        private string _bezeichnungEn;
        private string _koeppenKlassifikationen;
        /// <summary>
        /// TypeOfKlima stores a raw int, not ETypeOfKlima, and nothing checks it against the enum.
        /// Its default of 0 matches no member. Callers cast it, so (ETypeOfKlima)2 gives
        /// Raumklimazone.
        /// </summary>
        private int _typeOfKlima;
        /// <summary>
        /// Null means no factor is set. A value is not range-checked.
        /// </summary>
        private System.Nullable<double> _umrechnungsfaktorWasserSaettigungsKonzentration;
        
        public string Beschreibung {
            get {
                return _beschreibung;
            }
            set {
                _beschreibung = value;
            }
        }
        
        public string BeschreibungEn {
            get {
                return _beschreibungEn;
            }
            set {
                _beschreibungEn = value;
            }
        }
        
        public string Bezeichnung {
            get {
                return _bezeichnung;
            }
            set {
                _bezeichnung = value;
            }
        }
        
        public string BezeichnungEn {
            get {
                return _bezeichnungEn;
            }
            set {
                _bezeichnungEn = value;
            }
        }
        
        public string KoeppenKlassifikationen {
            get {
                return _koeppenKlassifikationen;
            }
            set {
                _koeppenKlassifikationen = value;
            }
        }
        
        public int TypeOfKlima {
            get {
                return _typeOfKlima;
            }
            set {
                _typeOfKlima = value;
            }
        }
        
        public System.Nullable<double> UmrechnungsfaktorWasserSaettigungsKonzentration {
            get {
                return _umrechnungsfaktorWasserSaettigungsKonzentration;
            }
            set {
                _umrechnungsfaktorWasserSaettigungsKonzentration = value;
            }
        }
    }
}
