/*
 * Contract the UI uses to build chart data for a geometry, to list, add, delete and edit own
 * polymers, to read additive and database polymer data, and to open a window. The add, delete and
 * edit methods return a list of ConditioningPolymer and report problems through failedInfo.
 * CreateChartsData also returns a ConditioningProject through an out parameter.
 */
using System.Collections.Generic;
using PolCycleTime.Conditioning.Ui.DataExchangeItems;
using PolCycleTime.Conditioning.Ui.Tuples;
using Telvibex.PolCycleTime.Common.Domain.Geometrien;
using Telvibex.PolCycleTime.Common.Domain.Konditionierung;
using PolCycleTime.DataModel.Core;

namespace PolCycleTime.Conditioning.Ui.Interfaces
{
    public interface IInteractorUi
    {
        ChartsData CreateChartsData(GeometrieBase geometrie, List<ChartDataSettings> chartDataSettings, out ConditioningProject project);
        List<ConditioningPolymer> GetOwnWerkstoffDaten();
        List<ConditioningPolymer> AddOwnPolymer(ConditioningPolymer polymer, out string failedInfo);
        List<ConditioningPolymer> DeleteOwnPolymer(ConditioningPolymer polymer, out string failedInfo);
        List<ConditioningPolymer> EditedOwnPolymer(ConditioningPolymer polymer, string oldBezeichnung, out string failedInfo);
        void OwnPolymersAdded(List<ConditioningPolymer> ownPolymers);
        void ShowTheWindow_BerechnungenGefüllteKunststoffe();
        List<ZusatzStoff> GetZusatzstoffDaten();
        List<ConditioningPolymer> GetAllDbPolymerData();
    }
}
