/*
 * Holds a project's descriptive data and its list of Variante entries, and derives summary figures
 * from that list. The properties are plain wrappers over private fields. The variant list starts
 * empty and the version starts at 1.0, so a newly constructed project needs no further setup.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telvibex.DralaLin.Domain
{
    public class DralaLinProject : BaseDomainObject
    {
        #region Constructors

        public DralaLinProject()
        {
        }

        #endregion



        #region properties

        public string Bearbeiter
        {
            get
            {
                return _bearbeiter;
            }

            set
            {
                _bearbeiter = value;
            }
        }

        public string Beschreibung
        {
            get
            {
                return _beschreibung;
            }

            set
            {
                _beschreibung = value;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                _name = value;
            }
        }

        public List<Variante> Varianten
        {
            get
            {
                return _varianten;
            }

            set
            {
                _varianten = value;
            }
        }

        public float Version
        {
            get
            {
                return _version;
            }

            set
            {
                _version = value;
            }
        }

      


        #endregion



        #region members

        /// <summary>
        /// An empty list returns null, because Max would throw on an empty sequence. Otherwise the
        /// result is the latest Updated value among the variants, so variants updated on two
        /// different days yield the later day.
        /// </summary>
        public DateTime? GetLastChangedOfVariants()
        {
            if (!_varianten.Any()) return null;

            return _varianten.Max(m => m.Updated);
        }

        public int GetCountOfVariants()
        {
            return _varianten.Count;
        }

        #endregion



        #region private fields

        /// <summary>
        /// Initialized here so that both summary methods work on a new project. The Varianten
        /// setter can replace the whole list.
        /// </summary>
        private List<Variante> _varianten = new List<Variante>();
        private float _version = 1.0f;

        private string _bearbeiter;
        private string _beschreibung;
        private string _name;

        #endregion
    }
}
