using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using PolCycleTime.Language.Properties;
using PolCycleTime.Modules.SharedUi.Views.Geometrien;
using Telvibex.PolCycleTime.Common.Domain.Geometrien;
using ETypeOfGeometrie = Telvibex.PolCycleTime.Common.Domain.Geometrien.GeometrieBase.ETypeOfGeometrie;

namespace PolCycleTime.Modules.SharedUi
{
    /// <summary>
    /// What the modules show of a geometry: its type name from the resources, its image, its
    /// description and the window that edits its dimensions.
    /// </summary>
    public static class GeometrienUiManager
    {
        /// <summary>
        /// One image serves every geometry type until drawings of the single types exist.
        /// </summary>
        private const string ImageUriGeometrie = "pack://application:,,,/PolCycleTime.Modules.SharedUi;component/src/Images/Geometrie.png";

        /// <summary>
        /// The geometries the demo version can use (see the resource
        /// In_der_DEMO_Version_sind_nur_die_Geometrien__Zylinder__und__Hohlkugel__nutzbar_).
        /// </summary>
        private static readonly ETypeOfGeometrie[] DemoGeometrien = { ETypeOfGeometrie.Zylinder, ETypeOfGeometrie.Hohlkugel };

        /// <summary>
        /// Type name per geometry type in the current UI language; read anew on every access so a
        /// language change is seen.
        /// </summary>
        public static Dictionary<ETypeOfGeometrie, string> GeometrieTypBezeichnungDictionary =>
            new Dictionary<ETypeOfGeometrie, string>
            {
                { ETypeOfGeometrie.KegelStangenVerteiler, Resources.KegelStangenVerteiler },
                { ETypeOfGeometrie.KanalVerteilerRund, Resources.KanalverteilerRund },
                { ETypeOfGeometrie.KanalVerteilerTrapezAbgerundet, Resources.KanalverteilerTrapezKreisfoermig },
                { ETypeOfGeometrie.KanalVerteilerTrapez, Resources.KanalverteilerTrapez },
                { ETypeOfGeometrie.KanalVerteilerKreissegment, Resources.KanalverteilerKreissegment },
                { ETypeOfGeometrie.SchirmPlattenSpaltVerteiler, Resources.SchirmPlattenSpaltVerteiler },
                { ETypeOfGeometrie.UnendlichePlatte, Resources.UnendlichePlatte },
                { ETypeOfGeometrie.GekruemmtePlatte, Resources.GekruemmtePlatte },
                { ETypeOfGeometrie.HohlProfileKonstWanddicke, Resources.HohlProfileKonstWanddicke },
                { ETypeOfGeometrie.Quader, Resources.Quader },
                { ETypeOfGeometrie.Keilstumpf, Resources.Keilstumpf },
                { ETypeOfGeometrie.Keil, Resources.Keil },
                { ETypeOfGeometrie.RundeckPrisma, Resources.RundeckPrisma },
                { ETypeOfGeometrie.SegmentPrisma, Resources.SegmentPrisma },
                { ETypeOfGeometrie.Zylinder, Resources.Zylinder },
                { ETypeOfGeometrie.Scheibe, Resources.Scheibe },
                { ETypeOfGeometrie.KegelStumpf, Resources.KegelStumpf },
                { ETypeOfGeometrie.KuebelPrisma, Resources.KuebelPrisma },
                { ETypeOfGeometrie.Hohlzylinder, Resources.Hohlzylinder },
                { ETypeOfGeometrie.HohlkegelStumpf, Resources.HohlkegelStumpf },
                { ETypeOfGeometrie.Vollkugel, Resources.Vollkugel },
                { ETypeOfGeometrie.KugelAehnlicherVollkoerper, Resources.KugelAehnlicherVollkoerper },
                { ETypeOfGeometrie.KugelKalotte, Resources.KugelKalotte },
                { ETypeOfGeometrie.Hohlkugel, Resources.Hohlkugel },
                { ETypeOfGeometrie.Rundring, Resources.Rundring },
                { ETypeOfGeometrie.Flachring, Resources.Flachring },
                { ETypeOfGeometrie.EllipsenPrisma, Resources.EllipsenPrisma },
            };

        public static bool IsDemoGeometrie(ETypeOfGeometrie typeOfGeometrie)
        {
            return DemoGeometrien.Contains(typeOfGeometrie);
        }

        public static string GetImageUriString(ETypeOfGeometrie typeOfGeometrie)
        {
            return ImageUriGeometrie;
        }

        /// <summary>
        /// German shows the geometry's own description, any other language the type name.
        /// </summary>
        public static string GetGeometrieBeschreibung(GeometrieBase geometrie, string language)
        {
            if (geometrie == null)
                return null;

            if (language != null && language.StartsWith("de", StringComparison.OrdinalIgnoreCase))
                return geometrie.Beschreibung;

            return GeometrieTypBezeichnungDictionary.TryGetValue(geometrie.TypeOfGeometrie, out var bezeichnung)
                ? bezeichnung
                : geometrie.Beschreibung;
        }

        /// <summary>
        /// Each geometry with its image URI and whether it can be used; without a check every
        /// geometry counts as usable.
        /// </summary>
        public static List<(GeometrieBase, string, bool)> CreateGeometrieImageUriTuples(List<GeometrieBase> geometrien, Func<GeometrieBase, bool> isUseable)
        {
            return (geometrien ?? new List<GeometrieBase>())
                .Select(m => (m, GetImageUriString(m.TypeOfGeometrie), isUseable?.Invoke(m) ?? true))
                .ToList();
        }

        /// <summary>
        /// The window that edits the dimensions and the comment of the geometry set as its
        /// DataContext; one window serves every geometry type.
        /// </summary>
        public static Window CreateEditWindowInstance(GeometrieBase geometrie)
        {
            if (geometrie == null)
                return null;

            return new GeometrieEditWindow();
        }
    }
}
