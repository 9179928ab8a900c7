/*
 * Stores one configuration entry as a Section, Key and Value string triple. Nothing here makes a
 * Section and Key pair unique or parses Value.
 */
namespace PolCycleTime.DataModel.Core
{
    public class SystemConfiguration
    {
        public long Id { get; set; }
        public string Section { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
        public System.DateTime? Created { get; set; }
        public string Kommentar { get; set; }
        public int State { get; set; }
        public System.DateTime? Updated { get; set; }
    }
}
