/*
 * Wraps a GeometrieBase in a bindable view model whose properties read straight through to the
 * geometry object, while the static factory picks the concrete subclass from the geometry's
 * TypeOfGeometrie. The parameter list is one ObservableCollection that is cleared and rebuilt each
 * time GeometrieParameters is read, and every change to it raises a notification for
 * AllParametersAreSet, so the completeness flag follows the last rebuild.
 * RefreshParameterCollection starts that chain by notifying GeometrieParameters so a bound view
 * reads the getter again. Most properties dereference the geometry without a null check, so it
 * must be set before they are read.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Telvibex.MVVM;
using Telvibex.PolCycleTime.Common.Domain.Geometrien;
using Telvibex.Common;
using System.Collections.Specialized;

namespace PolCycleTime.Ui.ItemViewModels.Geometrien
{
    public abstract class GeometrieItemViewModelBase : BaseViewmodel
    {
        #region private Felder

        /// <summary>
        /// Assigned directly by each subclass constructor; writing the field bypasses the
        /// GeometrieObj setter, so no change notification is raised then.
        /// </summary>
        protected GeometrieBase _geometrieObj;

        /// <summary>
        /// One instance for the object's lifetime, so a bound view keeps the same reference while
        /// the GeometrieParameters getter refills it; AllParametersAreSet evaluates whatever it
        /// holds at that moment.
        /// </summary>
        private ObservableCollection<KeyValuePairExt<string, double?>> _geometrieParameterCollection
            = new ObservableCollection<KeyValuePairExt<string, double?>>();

        private double _printPreviewGeometrieHeight;

        #endregion private Felder

        #region ctor



        /// <summary>
        /// Runs before any subclass constructor body, so _geometrieObj is still null here; only the
        /// print height and the collection subscription are set up.
        /// </summary>
        public GeometrieItemViewModelBase()
        {
            PrintPreviewGeometrieHeight = 100;
            // From here on every Clear and Add on the collection raises a notification for
            // AllParametersAreSet.
            _geometrieParameterCollection.CollectionChanged += geometrieParameterColChanged;

        }
        #endregion ctor

        #region Properties


        public GeometrieBase GeometrieObj
        {
            get { return _geometrieObj; }
            set 
            {
                // Only GeometrieObj is notified; Kuehlzeit, KonfliktHinweis and the other
                // dependent properties are not, and GeometrieParameters is re-read only after
                // RefreshParameterCollection.
                _geometrieObj = value;
                NotifyPropertyChanged(m => GeometrieObj);
            }
        }

        /// <summary>
        /// Null-conditional, so this is null instead of throwing while no geometry is set.
        /// </summary>
        public string GeometrieObjBeschreibung { get { return _geometrieObj?.Beschreibung; } }

        /// <summary>
        /// Enthält die für die aktuelle Geometrie für die Kühlzeitberechnung notwendigen Parameter.
        /// 
        /// ACHTUNG: Der <see cref="System.Collections.ObjectModel.ObservableCollection{T}"/> wird im Getter
        /// geleert und neu befüllt!!!!
        /// </summary>
        public ObservableCollection<KeyValuePairExt<string, double?>> GeometrieParameters
        {
            get
            {
                // Clearing raises CollectionChanged and each Add raises it again, so a geometry
                // with three parameters yields four AllParametersAreSet notifications per read of
                // this getter.
                _geometrieParameterCollection.Clear();

                // ToList takes the geometry's current parameters before the copy; a null geometry
                // throws here, because the access has no null check.
                _geometrieObj.Parameters.ToList().ForEach(m =>
                {
                    _geometrieParameterCollection.Add(new KeyValuePairExt<string, double?>(m.Key, m.Value));

                });
                return _geometrieParameterCollection;

            }
        }

        /// <summary>
        /// Feststellen, ob alle für die Berechnung der Kühlzeit notwenden Parameter angegeben wurden.
        /// 
        /// ACHTUNG: Das Feld '_geometrieParameterCollection' ist nur befüllt,
        ///          wenn vorher die Eigenschaft <see cref="GeometrieParameters"/> abgefragt wurde.
        /// </summary>
        public bool AllParametersAreSet
        {
            get
            {
                // The ?. makes the Any result a bool?, the ! keeps a null as null, and == true
                // turns null into false. Since the field is initialized inline, the result is true
                // exactly when no entry has a null Value; an empty collection, e.g. before
                // GeometrieParameters was first read, also gives true.
                return !_geometrieParameterCollection?.Cast<KeyValuePairExt<string, double?>>().Any(m => !m.Value.HasValue) == true;
            }
        }

        /// <summary>
        /// Null-conditional like GeometrieObjBeschreibung, so it tolerates a missing geometry.
        /// </summary>
        public string GeometrieParameterUnit { get { return _geometrieObj?.ParameterUnit; } }
        

        /// <summary>
        /// Mögliche Beeinflussung der Prozessparameter durch die vorliegende Geometrie
        /// Hinweis: Zunächst <see cref="GeometrieBase.InfoGeometrieBedingung"/> dann <see cref="GeometrieBase.KonfliktHinweis"/>.
        /// </summary>
        public string KonfliktHinweis
        {
            get
            {
                // IsNullOrEmpty treats an empty string as missing, so an empty
                // InfoGeometrieBedingung falls through to KonfliktHinweis, and two empty texts
                // return null rather than an empty string.
                if (!string.IsNullOrEmpty(_geometrieObj.InfoGeometrieBedingung))
                    return _geometrieObj.InfoGeometrieBedingung;
                if (!string.IsNullOrEmpty(_geometrieObj.KonfliktHinweis))
                    return _geometrieObj.KonfliktHinweis;

                return null;
            }
        }

        /// <summary>
        /// Gibt <see cref="GeometrieBase.Kuehlzeit"/> zurück.
        /// </summary>
        public double? Kuehlzeit
        {
            get
            {
                // Read on every access with no caching and no notification of its own; a null
                // geometry throws here.
                return _geometrieObj.Kuehlzeit;
            }
        }

        /// <summary>
        /// Aktuelle Höhe der Sicht auf die verwendete Geometrie.
        /// An diese wird die Höhe des Druck-Previews angepasst, wenn die Geometrie gedruckt wird.
        /// Default-Wert: 100,d.
        /// </summary>
        public double PrintPreviewGeometrieHeight
        {
            get { return _printPreviewGeometrieHeight; }
            set
            {
                _printPreviewGeometrieHeight = value;
                NotifyPropertyChanged(m => PrintPreviewGeometrieHeight);
            }
        }

        /// <summary>
        /// Dereferences the geometry without a null check, unlike the description and unit
        /// properties.
        /// </summary>
        public string WarnHinweis { get { return _geometrieObj.WarnHinweis; } }


        /// <summary>
        /// Liefert einen Text, in dem die zwischenberechneten Werte zusammengefasst sind.
        /// </summary>
        public string ZwischenWerteAlsText
        {
            get
            {
                // Formats with the current culture: N6 gives six decimals with group separators,
                // e.g. M = 0.5 shows m=0.500000 under an English culture, while G1 to G3, Q and x
                // use default formatting and a null value prints as nothing after its label. TEQ
                // uses MittlereEntformTemperaturFormteil and only when that is null
                // MittlereEntformTemperaturAnguss.
                var result =
                    string.Format("g1={0};    g2={1};    g3={2};    ", _geometrieObj.G1, _geometrieObj.G2, _geometrieObj.G3)
                    + string.Format("m={0:N6};    k={1:N6};    c={2:N6};    ", _geometrieObj.M, _geometrieObj.K, _geometrieObj.C)
                    + string.Format("q={0};    x={1};    ", _geometrieObj.Q, _geometrieObj.KuehlzeitbestimmendeKonturDicke)
                    + string.Format("TETA={0:N6};    KF11={1:N6};    KF12={2:N6};    ", _geometrieObj.TempAusgleichsZahl, _geometrieObj.KF11, _geometrieObj.KF12)
                    + string.Format("KF2={0:N6};    KF3={1:N6};    ", _geometrieObj.KF2, _geometrieObj.KF3)
                    + string.Format("TEQ={0};    ", _geometrieObj.MittlereEntformTemperaturFormteil ?? _geometrieObj.MittlereEntformTemperaturAnguss);
                return result;
            }
        }

        #endregion Properties

        #region static Functions

        /// <summary>
        /// Liefert das <see cref="GeometrieItemViewModelBase"/>.
        /// </summary>
        /// <param name="geometrie"></param>
        /// <returns></returns>
        public static GeometrieItemViewModelBase CreateItemViewModel(GeometrieBase geometrie)
        {
            GeometrieItemViewModelBase result = null;

            // The enum value only chooses the runtime class; every subclass constructor stores the
            // same geometry object, so all behaviour comes from this base class. A null geometrie
            // throws on this access.
            switch (geometrie.TypeOfGeometrie)
            {
                case GeometrieBase.ETypeOfGeometrie.Flachring:
                    result = new FlachringItemViewModel(geometrie);
                    break;
                case GeometrieBase.ETypeOfGeometrie.Zylinder:
                    result = new ZylinderItemViewModel(geometrie);
                    break;
                case GeometrieBase.ETypeOfGeometrie.Vollkugel:
                    result = new VollkugelItemViewModel(geometrie);
                    break;
                case GeometrieBase.ETypeOfGeometrie.SegmentPrisma:
                    result = new SegmentPrismaItemViewModel(geometrie);
                    break;
                case GeometrieBase.ETypeOfGeometrie.SchirmPlattenSpaltVerteiler:
                    result = new SchimrPlattenSpaltVerteilerItemViewModel(geometrie);
                    break;
                case GeometrieBase.ETypeOfGeometrie.Rundring:
                    result = new RundringItemViewModel(geometrie);
                    break;
                case GeometrieBase.ETypeOfGeometrie.Scheibe:
                    result = new ScheibeItemViewModel(geometrie);
                    break;
                case GeometrieBase.ETypeOfGeometrie.RundeckPrisma:
                    result = new RundeckPrismaItemViewModel(geometrie);
                    break;
                case GeometrieBase.ETypeOfGeometrie.Quader:
                    result = new QuaderItemViewModel(geometrie);
                    break;
                case GeometrieBase.ETypeOfGeometrie.KugelKalotte:
                    result = new KugelkalotteItemViewModel(geometrie);
                    break;
                case GeometrieBase.ETypeOfGeometrie.KugelAehnlicherVollkoerper:
                    result = new KugelAehnlVollkoerperItemViewModel(geometrie);
                    break;
                case GeometrieBase.ETypeOfGeometrie.KuebelPrisma:
                    result = new KuebelPrismaItemViewModel(geometrie);
                    break;
                case GeometrieBase.ETypeOfGeometrie.Keilstumpf:
                    result = new KeilstumpfItemViewModel(geometrie);
                    break;
                case GeometrieBase.ETypeOfGeometrie.Keil:
                    result = new KeilItemViewModel(geometrie);
                    break;
                case GeometrieBase.ETypeOfGeometrie.KegelStumpf:
                    result = new KegelstumpfItemViewModel(geometrie);
                    break;
                case GeometrieBase.ETypeOfGeometrie.Hohlzylinder:
                    result = new HohlzylinderItemViewModel(geometrie);
                    break;
                case GeometrieBase.ETypeOfGeometrie.HohlProfileKonstWanddicke:
                    result = new HohlProfilKonstanterWanddickeViewModel(geometrie);
                    break;
                case GeometrieBase.ETypeOfGeometrie.Hohlkugel:
                    result = new HohlKugelItemViewModel(geometrie);
                    break;
                case GeometrieBase.ETypeOfGeometrie.HohlkegelStumpf:
                    result = new HohlKegelStumpfItemViewModel(geometrie);
                    break;
                case GeometrieBase.ETypeOfGeometrie.EllipsenPrisma:
                    result = new EllipsenPrismaItemViewModel(geometrie);
                    break;
                case GeometrieBase.ETypeOfGeometrie.UnendlichePlatte:
                    result = new UnendlichePlatteItemViewModel(geometrie);
                    break;
                case GeometrieBase.ETypeOfGeometrie.GekruemmtePlatte:
                    result = new GekruemmtePlatteItemViewModel(geometrie);
                    break;
                case GeometrieBase.ETypeOfGeometrie.KanalVerteilerRund:
                    result = new KanalverteilerRundItemViewModel(geometrie);
                    break;
                case GeometrieBase.ETypeOfGeometrie.KegelStangenVerteiler:
                    result = new KegelStangenverteilerItemViewModel(geometrie);
                    break;
                case GeometrieBase.ETypeOfGeometrie.KanalVerteilerTrapezAbgerundet:
                    result = new KanalverteilerRundItemViewModel(geometrie);
                    break;
                case GeometrieBase.ETypeOfGeometrie.KanalVerteilerTrapez:
                    result = new KanalverteilerTrapezItemViewModel(geometrie);
                    break;
                case GeometrieBase.ETypeOfGeometrie.KanalVerteilerKreissegment:
                    result = new KanalverteilerKreissegmentItemViewModel(geometrie);
                    break;
                default:
                    // Any enum value without a case lands here, so a new geometry type needs its
                    // own case and subclass, otherwise the factory throws a plain Exception.
                    throw new Exception("Geometrie (noch) nicht berücksichtigt!");
            }

            // Never null here, because each case assigns a new instance and the default branch
            // throws.
            return result;
        }

        #endregion static Functions

        #region Methods

       

        /// <summary>
        /// Call after the geometry's parameter values change: the notification makes a bound view
        /// read GeometrieParameters again, and that getter's rebuild then raises
        /// AllParametersAreSet. Without a binding that re-reads the property, nothing is rebuilt.
        /// </summary>
        public void RefreshParameterCollection()
        {
            // Die Property aktualisieren.
            NotifyPropertyChanged(m => GeometrieParameters);
        }

        /// <summary>
        /// Fires for each Clear and Add made by the GeometrieParameters getter.
        /// </summary>
        private void geometrieParameterColChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            // Prop. 'AllParametersAreSet' benachrichtigen.
            NotifyPropertyChanged(m => AllParametersAreSet);
        }

        #endregion
    }
}
