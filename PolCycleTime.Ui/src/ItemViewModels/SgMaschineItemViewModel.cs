/*
 * Exposes a Maschine entity for binding. Hubvolumen, MaxSchliesskraft, Spritzeinheit and
 * Trockenlaufzeit are looked up by key among the machine's property values, and HerstellerName
 * comes from its contact address. Setting Maschine updates IsDirty and, on change, re-raises
 * notifications for those derived properties.
 */
using System;
using System.Linq;
using Telvibex.Constants;
using Telvibex.MVVM;

namespace PolCycleTime.Ui.ItemViewModels
{
	using DataModel.Core;

	public class SgMaschineItemViewModel:BaseViewmodel
    {
	    #region members
		private bool _isOwnMaschine;
	    private Maschine _maschine;
		#endregion
		#region constructors and destructors
		public SgMaschineItemViewModel(Maschine maschine, bool isOwnMaschine)
	    {
		    Maschine = maschine;
		    _isOwnMaschine = isOwnMaschine;
	    } 
		#endregion
		#region public properties
		/// <summary>
		/// Returns null when no value carries the Hubvolumen key. Otherwise the WertVon text goes
		/// through Convert.ToInt32, so "1200" gives 1200, a null text gives 0, and non-integer text
		/// such as "12.5" throws.
		/// </summary>
		public int? Hubvolumen
		{
			get
			{
				MaschinenEigenschaftsWert eigenschaftsWert = _maschine.MaschinenEigenschaftsWertes.FirstOrDefault(
					m => m.MaschinenEigenschaften.Key == DataModelKeys.MaschinenEigenschaft_Hubvolumen);
				
				return eigenschaftsWert == null ? (int?)null : Convert.ToInt32(eigenschaftsWert.WertVon);
			}
		}
	    public bool IsOwnMaschine
		{
		    get => _isOwnMaschine;
	    }

	    public Maschine Maschine
	    {
		    get => _maschine;
	        set
	        {
				// IsDirty takes SetField's result on every assignment, so it reflects only the
				// latest set.
				IsDirty = SetField(ref _maschine, value);
		        if (IsDirty)
		        {
					OnPropertyChanged("Hubvolumen");
			        OnPropertyChanged("HerstellerName");
			        OnPropertyChanged("MaxSchliesskraft");
			        OnPropertyChanged("Spritzeinheit");
			        OnPropertyChanged("Trockenlaufzeit");
		        }
	        }
	    }
		public string HerstellerName
		{
			get
			{
				// Returns null when the machine has no contact info or no address.
				return _maschine.KontaktInfo?.Anschriften?.Name1;
				
			}
		}
		public int? MaxSchliesskraft
	    {
		    get
		    {
			    MaschinenEigenschaftsWert eigenschaftsWert = _maschine.MaschinenEigenschaftsWertes.FirstOrDefault(
				    m => m.MaschinenEigenschaften.Key == DataModelKeys.MaschinenEigenschaft_SchliessKraft);
			    
			    return eigenschaftsWert == null ? (int?)null : Convert.ToInt32(eigenschaftsWert.WertVon);
			}
	    }
		public int? Spritzeinheit
	    {
		    get
		    {
			    MaschinenEigenschaftsWert eigenschaftsWert = _maschine.MaschinenEigenschaftsWertes.FirstOrDefault(
				    m => m.MaschinenEigenschaften.Key == DataModelKeys.MaschinenEigenschaft_SpritzEinheit);
			    
			    return eigenschaftsWert == null ? (int?)null : Convert.ToInt32(eigenschaftsWert.WertVon);
			}
	    }
		public double? Trockenlaufzeit
	    {
		    get
		    {
			    MaschinenEigenschaftsWert eigenschaftsWert = _maschine.MaschinenEigenschaftsWertes.FirstOrDefault(
				    m => m.MaschinenEigenschaften.Key == DataModelKeys.MaschinenEigenschaft_Trockenlaufzeit);
			    double result;
			    // Parses with invariant culture and Float style, so "12.5" reads as 12.5 under any
			    // UI culture. A missing value or unparsable text gives null instead of throwing.
			    if (eigenschaftsWert == null || !double.TryParse(eigenschaftsWert.WertVon, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result))
			    {
				    return null;
			    }
			    return Convert.ToDouble(result);
			}
	    } 
		#endregion
	}
}
