/*
 * Bundles an id with a MasseAnteilProzent and a Dichte value. The only constructor needs all
 * three, so there is no parameterless construction, though the setters still allow later changes.
 */
namespace PolCycleTime.Domain.DTO
{
    public class ZusatzStoffId_MasseAnteilProzent_Dichte_Dto
    {
        public ZusatzStoffId_MasseAnteilProzent_Dichte_Dto(long id, double masseAnteilProzent, double dichte)
        {
            MasseAnteilProzent = masseAnteilProzent;
            Dichte = dichte;
            Id = id;
        }
        public double MasseAnteilProzent { get; set; }
        public double Dichte { get; set; }
        public long Id { get; set; }
    }
}
