namespace Telvibex.Common.Logics
{
    /// <summary>
    /// Explicit values 10/20/30 keep the stored numbers stable. The value 0 is not a named member.
    /// </summary>
    public enum ETypeOfAnwendungsBedingungOhneAktiveSchmierstoffe
    {
        /// <summary>
        /// "Schmierungsart 1" oder "Werkstoff PTFE"
        /// </summary>
        Trockengleitreibung_bzw_Werkstoff_PTFE = 10,

        /// <summary>
        /// "Schmierungsart 3" oder fettverunreinigte Reibflächen
        /// </summary>
        Feuchte_bzw_fettverunreinigte_Reibflächen = 20,

        /// <summary>
        /// "Schmierungsart 4" oder mit reibkraftmindernden Zusatzstoffen, in erster Linie Graphit,
         /// Molybdän-Disulfid (MoS2) oder kolloidale Dispersionen
        /// </summary>
        Reibkraftmindernde_Zusatzstoffe = 30,

    }
}
