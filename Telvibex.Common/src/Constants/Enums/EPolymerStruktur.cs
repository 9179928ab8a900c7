namespace Telvibex.Constants.Enums
{
    /// <summary>
    /// Structure of a polymer; the values are the codes stored in Polymer.PolymerStruktur.
    /// </summary>
    public enum EPolymerStruktur
    {
        AmorpherThermoplast = 10,
        TeilkristallinerThermoplast = 20,
        TeilkristallinThermoplastElastomer = 25,
        AmorpherThermoplastElastomer = 30,
        MesomorpherThermoplast = 40,
        AmorpherDuroplast = 50
    }
}
