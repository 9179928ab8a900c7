using System;
using System.Collections.Generic;

namespace Telvibex.PolCycleTime.Common.Domain.Konditionierung
{
    /// <summary>
    /// Content of a conditioning polymer file (default catalogue or own polymers).
    /// </summary>
    public class ConditioningWstDataContainer
    {
        public List<ConditioningPolymer> Polymers { get; set; } = new List<ConditioningPolymer>();
        public DateTime SaveDateTime { get; set; }
    }
}
