/*
 * Data class holding e-mail, fax, web and phone fields, an Anschrift reference and the Maschine
 * entries whose KontaktInfo reference points here.
 */
using System.Collections.Generic;

namespace PolCycleTime.DataModel.Core
{
    public class KontaktInfo
    {
        public long Id { get; set; }
        public string EMail { get; set; }
        public string Fax { get; set; }
        public string InternetUrl { get; set; }
        public string Telefon { get; set; }
        public int TypeOfKontakt { get; set; }
        public int TypeOfKontext { get; set; }
        public System.DateTime? Created { get; set; }
        public string Kommentar { get; set; }
        public int State { get; set; }
        public System.DateTime? Updated { get; set; }
        /// <summary>
        /// Person_Id and Kunde_Id have no navigation property in this class.
        /// WohnOrtOderFirmenAnschrift_Id sits beside Anschriften, but nothing here keeps the two in
        /// step.
        /// </summary>
        public long? Person_Id { get; set; }
        public long? WohnOrtOderFirmenAnschrift_Id { get; set; }
        public long? Kunde_Id { get; set; }

        public virtual ICollection<Maschine> Maschinens { get; set; }

        public virtual Anschrift Anschriften { get; set; }

        public KontaktInfo()
        {
            Maschinens = new HashSet<Maschine>();
        }
    }
}
