/*
 * Holds the conditioning session state: the current project, the list of all climate records and
 * the additive list, each stored by a setter and read back. Geometries in the project are added
 * with a generated id, and are replaced or removed by matching that id. SetProject must be called
 * before any geometry or climate-id method, since those read _project without a null check.
 */
using Telvibex.DataModel.Core.Climate;
using Telvibex.PolCycleTime.Common.Domain.Geometrien;
using Telvibex.PolCycleTime.Common.Domain.Konditionierung;
using PolCycleTime.DataModel.Core;
using System.Collections.Generic;
using System.Linq;

namespace PolCycleTime.Conditioning.Ui.Provider
{
    public class StateProvider
    {
        private List<KlimaDaten> _alleKlimaDaten;

        #region Public Eigenschaften

        private ConditioningProject _project;
        private List<ZusatzStoff> _zusatzStoffe;


        public ConditioningProject Project => _project;

        #endregion Public Eigenschaften

        #region Public Methoden

        public void AddGeometrie(GeometrieBase geometrie)
        {
            // The caller's id is overwritten. With existing ids 1, 4 and 2 the new geometry gets
            // 5; with none it gets 1.
            var id = GetNextGeometrieId();
            geometrie.Id = id;

            _project.Geometries.Add(geometrie);
        }

        public void DeleteGeometrie(GeometrieBase geometrie)
        {
            // Matching is by id only, not by reference. SingleOrDefault throws if two stored
            // geometries share the id.
            var geoMerky = _project.Geometries.SingleOrDefault(m => m.Id == geometrie.Id);
            
            // An unknown id is ignored rather than reported.
            if (geoMerky == null)
            { 
                return;
            }

            _project.Geometries.Remove(geoMerky);
        }
        public KlimaDaten GetKlimadaten(long? raumklimaId)
        {
            if (!raumklimaId.HasValue)
            {
                return default(KlimaDaten);
            }

            // Returns null if SetAllKlimaDaten was never called or no record has this id; throws
            // if two records share it.
            return _alleKlimaDaten?.SingleOrDefault(m => m.Id == raumklimaId);
        }

        public void SetAllKlimaDaten(List<KlimaDaten> alleKlimaDaten)
        {
            _alleKlimaDaten = alleKlimaDaten;
        }

        public void SetProject(ConditioningProject project)
        {
            _project = project;
        }

        public void SetSelectedKlimaId(long? klimaId)
        {
            _project.KlimaId = klimaId;
        }

        public bool UpdateGeometrie(GeometrieBase geometrie)
        {
            // Returns false and leaves the list untouched when no stored geometry has this id.
            var geoMerky = _project.Geometries.SingleOrDefault(m => m.Id == geometrie.Id);

            if (geoMerky == null)
            {
                return false;
            }

            // The stored instance is removed and the new one appended, rather than assigned in
            // place; the id is kept from the incoming object.
            _project.Geometries.Remove(geoMerky);
            _project.Geometries.Add(geometrie);

            return true;
        }

        #endregion Public Methoden

        #region Private Methoden

        private long GetNextGeometrieId()
        {
            // With no geometries the first id is 1. Ids freed by deletion are never reused because
            // only the current maximum counts.
            if (!_project.Geometries.Any())
            {
                return 1;
            }

            var maxId = _project.Geometries.Max(m => m.Id);
            return maxId + 1;
        }

        #endregion Private Methoden
        /// <summary>
        /// Returns the list given to SetZusatzStoffe, or null before that call.
        /// </summary>
        public List<ZusatzStoff> GetZusatzstoffe()
        {
            return _zusatzStoffe;
        }

        public void SetZusatzStoffe(List<ZusatzStoff> zusatzStoffe)
        {
            _zusatzStoffe = zusatzStoffe;
        }
    }
}
