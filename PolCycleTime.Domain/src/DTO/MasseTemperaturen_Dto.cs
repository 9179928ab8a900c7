/*
 * Groups three nullable doubles, Min, Max and Gewählt, with no checks between them.
 */
namespace PolCycleTime.Domain.DTO
{
    public class MasseTemperaturen_Dto
    {
        public double? Min { get; set; }
        public double? Max { get; set; }
        public double? Gewählt { get; set; }
    }
}
