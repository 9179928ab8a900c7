/*
 * Gives derived domain objects an Id and Created and Updated timestamps.
 */
using System;

namespace Telvibex.DralaLin.Domain
{
    public abstract class BaseDomainObject
    {
        public DateTime Created { get; set; }

        public long Id { get; set; }

        public DateTime Updated { get; set; }        
    }
}
