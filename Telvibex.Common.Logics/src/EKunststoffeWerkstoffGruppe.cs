namespace Telvibex.Common.Logics
{
    /// <summary>
    /// Numbering starts at 1, so default(EKunststoffeWerkstoffGruppe) (0) is not a named member.
    /// </summary>
    public enum EKunststoffeWerkstoffGruppe
    {
        /// <summary>
        /// aka teilkristalline Thermoplaste?/TPE mit Shore ≥ 60D(zB.POM)
        /// </summary>
        TeilkristallineTP_Und_TPE_ShoreDGrößer60 = 1,

        /// <summary>
        /// aka PTFE (bevorzugt für Gleit- und Dichtelemente in der Feinwerktechnik eingesetzt)
        /// </summary>
        PTFE,

        /// <summary>
        /// bei Verstärkung mit mehr als 60% des GesamtWerkstoffes auch Konstruktionskunststoffe
        /// </summary>
        Duroplaste,

        /// <summary>
        /// Members after Duroplaste are numbered implicitly, so inserting a member above shifts
        /// their values.
        /// </summary>
        AmorpheTP_Und_TPE_ShoreDGrößer60,

        TeilkristallineTP_Und_TPE_ShoreDBis60,

        AmorpheTP_Und_TPE_ShoreDBis60,
    }
}
