/*
 * Provides an abstract base with a piece-cost distribution method that computes nothing from any
 * input.
 */
using static Telvibex.DralaLin.Definitions.Enums;
using Telvibex.DralaLin.Domain;
using Telvibex.EventLogging;

namespace Telvibex.DralaLin.Logics.Stueckkosten
{
    /// <summary>
    /// Because the class is abstract, the method can only be called through an instance of a
    /// derived type.
    /// </summary>
    public abstract class StueckKosten
    {
        /// <summary>
        /// Always returns null.
        /// </summary>
        public StueckKostenVerteilung CalcStueckKostenVerteilung() => null;
    }
}
