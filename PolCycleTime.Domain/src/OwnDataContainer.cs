/*
 * Holds the user's own additives, polymers and machines in three lists, together with a data
 * version that the constructor sets to 1. Each list starts empty, but its setter accepts any list,
 * null included.
 */
using System.Collections.Generic;

namespace PolCycleTime.Domain
{
    public class OwnDataContainer
    {
        public OwnDataContainer()
        {
            DataVersion = 1f;
        }

        private float _dataVersion;

        public float DataVersion
        {
            get => _dataVersion;
            set => _dataVersion = value;
        }

        private List<Additive> _additives = new List<Additive>();

        public List<Additive> Additives
        {
            get => _additives;
            set => _additives = value;
        }


        private List<DmPolymer> _polymers = new List<DmPolymer>();

        public List<DmPolymer> Polymers
        {
            get => _polymers;
            set => _polymers = value;
        }


        private List<SgMaschine> _maschinen = new List<SgMaschine>();

        public List<SgMaschine> Maschinen
        {
            get => _maschinen;
            set => _maschinen = value;
        }
    }
}
