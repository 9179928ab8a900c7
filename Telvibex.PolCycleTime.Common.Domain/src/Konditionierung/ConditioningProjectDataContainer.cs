namespace Telvibex.PolCycleTime.Common.Domain.Konditionierung
{
    /// <summary>
    /// Content of a conditioning project file.
    /// </summary>
    public class ConditioningProjectDataContainer : Telvibex.DataContainer.DataContainer
    {
        public ConditioningProject Project { get; set; }
        public string FilePath { get; set; }
    }
}
