/*
 * Carries a PolymerKürzel with an integer ZulVerweilzeit range and an optional calculated value;
 * ZulVerweilzeitVonBis turns the range into text, so 5 and 12 give "5 ... 12".
 */
using System;

namespace PolCycleTime.Domain.DTO
{
    public class VerweilzeitData_Dto
    {
        public string PolymerKürzel { get; set; }
        public int ZulVerweilzeitVon { get; set; }
        public int ZulVerweilzeitBis { get; set; }
        public Double? Calculated { get; set; }
        public string ZulVerweilzeitVonBis { get { return $"{ZulVerweilzeitVon} ... { ZulVerweilzeitBis}"; } }
    }
}
