/*
 * Concrete view models for individual geometry shapes; the CreateItemViewModel factory in
 * GeometrieItemViewModelBase chooses among them by the geometry's TypeOfGeometrie. Each class only
 * stores the given geometry in the protected _geometrieObj field and inherits every property from
 * the base class, whose constructor runs first and sets the print preview height and the
 * collection subscription. Every class has a private parameterless constructor, so outside code
 * must pass a geometry, and no constructor checks it for null.
 */
using Telvibex.PolCycleTime.Common.Domain.Geometrien;

namespace PolCycleTime.Ui.ItemViewModels.Geometrien
{
    /// <summary>
    /// ItemViewModel für einen Zylinder.
    /// </summary>
    public class ZylinderItemViewModel : GeometrieItemViewModelBase
    {
        #region ctor

        /// <summary>
        /// Created by CreateItemViewModel for ETypeOfGeometrie.Zylinder; the private constructor
        /// keeps outside code from building it without a geometry.
        /// </summary>
        private ZylinderItemViewModel()
        { }

        /// <summary>
        /// The base constructor has already run here, so PrintPreviewGeometrieHeight is 100 and the
        /// parameter collection is subscribed before the geometry is stored.
        /// </summary>
        public ZylinderItemViewModel(GeometrieBase geometrie)
        {
            // Assigning the field rather than GeometrieObj means no PropertyChanged is raised
            // during construction.
            _geometrieObj = geometrie;
        }

        #endregion ctors

        #region Properties
        #endregion Properties

        #region Methods
        #endregion
    }

    /// <summary>
    /// ItemViewModel für eine Vollkugel.
    /// </summary>
    public class VollkugelItemViewModel : GeometrieItemViewModelBase
    {
        #region ctor

        /// <summary>
        /// Created for ETypeOfGeometrie.Vollkugel; like the other shape classes it adds no members
        /// of its own.
        /// </summary>
        private VollkugelItemViewModel()
        { }

        public VollkugelItemViewModel(GeometrieBase geometrie)
        {
            // No null check: a null geometry is stored and only throws later, e.g. when Kuehlzeit
            // or GeometrieParameters is read.
            _geometrieObj = geometrie;
        }

        #endregion ctor

        #region Properties
        #endregion Properties

        #region Methods
        #endregion
    }

    /// <summary>
    /// ItemViewModel für ein Segment/Prisma. 
    /// </summary>
    public class SegmentPrismaItemViewModel : GeometrieItemViewModelBase
    {
        #region ctor

        /// <summary>
        /// Created for ETypeOfGeometrie.SegmentPrisma; its bindings see only the base class
        /// properties.
        /// </summary>
        private SegmentPrismaItemViewModel()
        { }

        public SegmentPrismaItemViewModel(GeometrieBase geometrie)
        {
            // The base GeometrieParameters getter later copies this geometry's Parameters into the
            // shared collection.
            _geometrieObj = geometrie;
        }

        #endregion ctor

        #region Properties
        #endregion Properties

        #region Methods
        #endregion
    }

    /// <summary>
    /// ItemViewModel für ein Runderzeugnis auf einem Plattenspaltverteiler oder
    /// einem Schirmverteiler. 
    /// </summary>
    public class SchimrPlattenSpaltVerteilerItemViewModel : GeometrieItemViewModelBase
    {
        #region ctor

        /// <summary>
        /// Created for ETypeOfGeometrie.SchirmPlattenSpaltVerteiler.
        /// </summary>
        private SchimrPlattenSpaltVerteilerItemViewModel()
        { }

        public SchimrPlattenSpaltVerteilerItemViewModel(GeometrieBase geometrie)
        {
            // GeometrieObjBeschreibung and GeometrieParameterUnit tolerate a null here; the other
            // base properties do not.
            _geometrieObj = geometrie;
        }

        #endregion ctor

        #region Properties
        #endregion Properties

        #region Methods
        #endregion
    }

    /// <summary>
    /// ItemViewModel für einen Rundring.
    /// </summary>
    public class RundringItemViewModel : GeometrieItemViewModelBase
    {
        #region ctor

        /// <summary>
        /// Created for ETypeOfGeometrie.Rundring.
        /// </summary>
        private RundringItemViewModel()
        { }

        public RundringItemViewModel(GeometrieBase geometrie)
        {
            // Kuehlzeit, WarnHinweis and KonfliktHinweis all read this stored geometry directly on
            // each access.
            _geometrieObj = geometrie;
        }

        #endregion ctor

        #region Properties
        #endregion Properties

        #region Methods
        #endregion
    }

    /// <summary>
    /// ItemViewModel für eine Scheibe.
    /// </summary>
    public class ScheibeItemViewModel : GeometrieItemViewModelBase
    {
        #region ctor

        /// <summary>
        /// Created for ETypeOfGeometrie.Scheibe.
        /// </summary>
        private ScheibeItemViewModel()
        { }

        public ScheibeItemViewModel(GeometrieBase geometrie)
        {
            // A later GeometrieObj assignment replaces this field and notifies only GeometrieObj.
            _geometrieObj = geometrie;
        }

        #endregion ctor

        #region Properties
        #endregion Properties

        #region Methods
        #endregion
    }

    /// <summary>
    /// ItemViewModel für ein Rundeck-Prisma.
    /// </summary>
    public class RundeckPrismaItemViewModel : GeometrieItemViewModelBase
    {
        #region ctor

        /// <summary>
        /// Created for ETypeOfGeometrie.RundeckPrisma.
        /// </summary>
        private RundeckPrismaItemViewModel()
        { }

        public RundeckPrismaItemViewModel(GeometrieBase geometrie)
        {
            // ZwischenWerteAlsText formats the intermediate values of whichever geometry is stored
            // here.
            _geometrieObj = geometrie;
        }

        #endregion ctor

        #region Properties
        #endregion Properties

        #region Methods
        #endregion
    }

    /// <summary>
    /// ItemViewModel für einen Quader.
    /// </summary>
    public class QuaderItemViewModel : GeometrieItemViewModelBase
    {
        #region ctor

        /// <summary>
        /// Created for ETypeOfGeometrie.Quader.
        /// </summary>
        private QuaderItemViewModel()
        { }

        public QuaderItemViewModel(GeometrieBase geometrie)
        {
            _geometrieObj = geometrie;
        }

        #endregion ctor

        #region Properties
        #endregion Properties

        #region Methods
        #endregion
    }

    /// <summary>
    /// ItemViewModel für eine Kugelkalotte.
    /// </summary>
    public class KugelkalotteItemViewModel : GeometrieItemViewModelBase
    {
        #region ctor

        /// <summary>
        /// Created for ETypeOfGeometrie.KugelKalotte.
        /// </summary>
        private KugelkalotteItemViewModel()
        { }

        public KugelkalotteItemViewModel(GeometrieBase geometrie)
        {
            _geometrieObj = geometrie;
        }


        #endregion ctor

        #region Properties
        #endregion Properties

        #region Methods
        #endregion
    }

    /// <summary>
    /// ItemViewModel für einen Kugelhohlkörper oder einen Vollkörper ähnlicher Form.
    /// </summary>
    public class KugelAehnlVollkoerperItemViewModel : GeometrieItemViewModelBase
    {
        #region ctor

        /// <summary>
        /// Created for ETypeOfGeometrie.KugelAehnlicherVollkoerper.
        /// </summary>
        private KugelAehnlVollkoerperItemViewModel()
        { }

        public KugelAehnlVollkoerperItemViewModel(GeometrieBase geometrie)
        {
            _geometrieObj = geometrie;
        }

        #endregion ctor

        #region Properties
        #endregion Properties

        #region Methods
        #endregion
    }

    /// <summary>
    /// ItemViewModel für ein Kübel-Prisma.
    /// </summary>
    public class KuebelPrismaItemViewModel : GeometrieItemViewModelBase
    {
        #region ctor

        /// <summary>
        /// Created for ETypeOfGeometrie.KuebelPrisma.
        /// </summary>
        private KuebelPrismaItemViewModel()
        { }

        public KuebelPrismaItemViewModel(GeometrieBase geometrie)
        {
            _geometrieObj = geometrie;
        }

        #endregion ctor

        #region Properties
        #endregion Properties

        #region Methods
        #endregion

    }

    /// <summary>
    /// ItemViewModel für einen Keilstumpf.
    /// </summary>
    public class KeilstumpfItemViewModel : GeometrieItemViewModelBase
    {
        #region ctor

        /// <summary>
        /// Created for ETypeOfGeometrie.Keilstumpf.
        /// </summary>
        private KeilstumpfItemViewModel()
        { }

        public KeilstumpfItemViewModel(GeometrieBase geometrie)
        {
            _geometrieObj = geometrie;
        }

        #endregion ctor

        #region Properties
        #endregion Properties

        #region Methods
        #endregion
    }

    /// <summary>
    /// ItemViewModel für einen Keil.
    /// </summary>
    public class KeilItemViewModel : GeometrieItemViewModelBase
    {
        #region ctor

        /// <summary>
        /// Created for ETypeOfGeometrie.Keil.
        /// </summary>
        private KeilItemViewModel()
        { }

        public KeilItemViewModel(GeometrieBase geometrie)
        {
            _geometrieObj = geometrie;
        }

        #endregion ctor

        #region Properties
        #endregion Properties

        #region Methods
        #endregion
    }

    /// <summary>
    /// ItemViewModel für einen Kegelstumpf.
    /// </summary>
    public class KegelstumpfItemViewModel : GeometrieItemViewModelBase
    {
        #region ctor

        /// <summary>
        /// Created for ETypeOfGeometrie.KegelStumpf.
        /// </summary>
        private KegelstumpfItemViewModel()
        { }

        public KegelstumpfItemViewModel(GeometrieBase geometrie)
        {
            _geometrieObj = geometrie;
        }


        #endregion ctor

        #region Properties
        #endregion Properties

        #region Methods
        #endregion
    }

    /// <summary>
    /// ItemViewModel für einen Hohlzylinder.
    /// </summary>
    public class HohlzylinderItemViewModel : GeometrieItemViewModelBase
    {
        #region ctor

        /// <summary>
        /// Created for ETypeOfGeometrie.Hohlzylinder.
        /// </summary>
        private HohlzylinderItemViewModel()
        { }

        public HohlzylinderItemViewModel(GeometrieBase geometrie)
        {
            _geometrieObj = geometrie;
        }


        #endregion ctor

        #region Properties
        #endregion Properties

        #region Methods
        #endregion
    }

    /// <summary>
    /// ItemViewModel für ein Hohlprofil mit konstanter Wanddicke.
    /// </summary>
    public class HohlProfilKonstanterWanddickeViewModel : GeometrieItemViewModelBase
    {
        #region ctor

        /// <summary>
        /// Created for ETypeOfGeometrie.HohlProfileKonstWanddicke.
        /// </summary>
        private HohlProfilKonstanterWanddickeViewModel()
        { }

        public HohlProfilKonstanterWanddickeViewModel(GeometrieBase geometrie)
        {
            _geometrieObj = geometrie;
        }


        #endregion ctor

        #region Properties
        #endregion Properties

        #region Methods
        #endregion
    }

    /// <summary>
    /// ItemViewModel für einen Hohlkugel.
    /// </summary>
    public class HohlKugelItemViewModel : GeometrieItemViewModelBase
    {

        #region ctor
        /// <summary>
        /// Created for ETypeOfGeometrie.Hohlkugel.
        /// </summary>
        private HohlKugelItemViewModel()
        { }

        public HohlKugelItemViewModel(GeometrieBase geometrie)
        {
            _geometrieObj = geometrie;
        }
        #endregion ctor

        #region Properties
        #endregion Properties

        #region Methods
        #endregion
    }

    /// <summary>
    /// ItemViewModel für einen Hohlkegelstumpf.
    /// </summary>
    public class HohlKegelStumpfItemViewModel : GeometrieItemViewModelBase
    {
        #region ctor
        /// <summary>
        /// Created for ETypeOfGeometrie.HohlkegelStumpf.
        /// </summary>
        private HohlKegelStumpfItemViewModel()
        { }

        public HohlKegelStumpfItemViewModel(GeometrieBase geometrie)
        {
            _geometrieObj = geometrie;
        }
        #endregion ctor

        #region Properties
        #endregion Properties

        #region Methods
        #endregion
    }

    /// <summary>
    /// ItemViewModel für eine unendliche Platte. 
    /// </summary>
    public class UnendlichePlatteItemViewModel : GeometrieItemViewModelBase
    {

        #region ctor

        /// <summary>
        /// Created for ETypeOfGeometrie.UnendlichePlatte.
        /// </summary>
        private UnendlichePlatteItemViewModel()
        { }

        public UnendlichePlatteItemViewModel(GeometrieBase geometrie)
        {
            // As in every shape class, the geometry is stored as given, and AllParametersAreSet
            // stays true until GeometrieParameters has been read.
            _geometrieObj = geometrie;
        }
        #endregion ctor

        #region Properties
        #endregion Properties

        #region Methods
        #endregion

    }

    /// <summary>
    /// Created by CreateItemViewModel for ETypeOfGeometrie.KanalVerteilerKreissegment; it has the
    /// same two constructors as the other shape classes.
    /// </summary>
    public class KanalverteilerKreissegmentItemViewModel : GeometrieItemViewModelBase
    {
        private KanalverteilerKreissegmentItemViewModel()
        { }

        public KanalverteilerKreissegmentItemViewModel(GeometrieBase geometrie)
        {
            _geometrieObj = geometrie;
        }
    }

    /// <summary>
    /// ItemViewModel für einen runden Kanalverteiler. 
    /// </summary>
    public class KanalverteilerRundItemViewModel : GeometrieItemViewModelBase
    {
        #region ctor
        /// <summary>
        /// Created for ETypeOfGeometrie.KanalVerteilerRund; the public constructor comes before the
        /// private one here, which changes nothing.
        /// </summary>
        public KanalverteilerRundItemViewModel(GeometrieBase geometrie)
        {
            _geometrieObj = geometrie;
        }

        private KanalverteilerRundItemViewModel()
        { }

        #endregion ctor

        #region Properties
        #endregion Properties

        #region Methods
        #endregion

    }

    /// <summary>
    /// Created for ETypeOfGeometrie.KanalVerteilerTrapez.
    /// </summary>
    public class KanalverteilerTrapezItemViewModel : GeometrieItemViewModelBase
    {
        private KanalverteilerTrapezItemViewModel()
        { }

        public KanalverteilerTrapezItemViewModel(GeometrieBase geometrie)
        {
            _geometrieObj = geometrie;
        }
    }

    public class KanalverteilerTrapezKreisfoermigItemViewModel : GeometrieItemViewModelBase
    {
        private KanalverteilerTrapezKreisfoermigItemViewModel()
        { }

        /// <summary>
        /// Stores the geometry the same way as the other shape view models; the base class supplies
        /// every displayed value.
        /// </summary>
        public KanalverteilerTrapezKreisfoermigItemViewModel(GeometrieBase geometrie)
        {
            _geometrieObj = geometrie;
        }
    }

    /// <summary>
    /// Created by CreateItemViewModel for ETypeOfGeometrie.KegelStangenVerteiler.
    /// </summary>
    public class KegelStangenverteilerItemViewModel : GeometrieItemViewModelBase
    {
        private KegelStangenverteilerItemViewModel()
        { }

        public KegelStangenverteilerItemViewModel(GeometrieBase geometrie)
        {
            // The base constructor has already set PrintPreviewGeometrieHeight to 100 before this
            // assignment.
            _geometrieObj = geometrie;
        }
    }
}
