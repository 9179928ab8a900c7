/*
 * Ort is a self-referencing tree node: Parent and Parent_Id point up, Orte holds the children, and
 * Anschriften collects the Anschrift entries referring to it. Coordinates, sizes and Winkel are
 * nullable doubles, while the tax and TypFirma fields sit on the same class next to a
 * Discriminator string.
 */
using System.Collections.Generic;

namespace PolCycleTime.DataModel.Core
{
    public class Ort
    {
        public long Id { get; set; }
        public string Bezeichnung { get; set; }
        public double? BreiteX { get; set; }
        public double? BreiteY { get; set; }
        public double? Hoehe { get; set; }
        public string Kuerzel { get; set; }
        public int Typ { get; set; }
        public int TypeOfLocation { get; set; }
        public double? Winkel { get; set; }
        public double? X { get; set; }
        public double? Y { get; set; }
        public double? Z { get; set; }
        public System.DateTime? Created { get; set; }
        public string Kommentar { get; set; }
        public int State { get; set; }
        public System.DateTime? Updated { get; set; }
        public string SteuerNummer { get; set; }
        public int? TypFirma { get; set; }
        public string Discriminator { get; set; }
        /// <summary>
        /// Nothing here keeps Parent, Parent_Id and the parent's Orte set in step, or stops a node
        /// from becoming its own ancestor. Code that walks Parent upward has to guard against a
        /// cycle.
        /// </summary>
        public long? Parent_Id { get; set; }
        public bool RechnungMitMehrwertSteuer { get; set; }
        public virtual ICollection<Anschrift> Anschriften { get; set; }

        public virtual ICollection<Ort> Orte { get; set; }

        public virtual Ort Parent { get; set; }
        public Ort()
        {
            Anschriften = new HashSet<Anschrift>();
            Orte = new HashSet<Ort>();
        }
    }
}
