/*
 * Holds a project to fixed demo settings unless Init has turned on the full version. Three Project
 * settings are checked: FormmasseFliessfaehigkeit, TypeOfWerkzeugKonturWerkstoffe and
 * TypeOfFertigungsGenauigkeit. When a set value differs from the allowed one, the check writes the
 * allowed value back into the project, puts a localized message in info and returns false. One
 * CheckIt overload looks only at the property named in a change notification. The other walks all
 * three settings. Until Init runs, _fullVersion is false and the restrictions apply.
 */
using System.ComponentModel;
using Telvibex.PolCycleTime.Common.Domain.CycleTime;
using PolCycleTime.Language.Properties;

namespace PolCycleTime.Ui.Provider
{
    public class DemoVersionProvider
    { 
        /// <summary>
        /// Stays false until Init sets it; while it is false, both CheckIt overloads enforce the
        /// demo values.
        /// </summary>
        private bool _fullVersion;
        /// <summary>
        /// Only the property named in args is examined, and an unset (null) value passes. Example:
        /// PropertyName "TypeOfFertigungsGenauigkeit" with any value other than Genaufertigung
        /// resets it to Genaufertigung, fills info and returns false.
        /// </summary>
        public bool CheckIt(PropertyChangedEventArgs args, Project project, out string info)
        {
            info = null;

            if (_fullVersion)
            {
                return true;
            }

            // The match is on the literal property name, so renaming the Project property would
            // make this branch never match.
            if (args.PropertyName == "FormmasseFliessfaehigkeit")
            {
                if (project.FormmasseFliessfaehigkeit.HasValue && 
                    project.FormmasseFliessfaehigkeit != Project.ETypeOfFormmasseFliessfaehigkeit.mittel)
                {
                    info = Resources.In_der_Demo_Version_kann_nur__mittlere_Fließfähigkeit_;

                    project.FormmasseFliessfaehigkeit = Project.ETypeOfFormmasseFliessfaehigkeit.mittel;

                    return false;
                }
            }

            if (args.PropertyName == "TypeOfWerkzeugKonturWerkstoffe")
            {
                if (project.TypeOfWerkzeugKonturWerkstoffe.HasValue &&
                    project.TypeOfWerkzeugKonturWerkstoffe != Project.ETypeOfWerkzeugKonturWerkstoffe.ChromStaehle)
                {
                    info = Resources.In_der_Demo_Version_kann_nur__Chromstähle_____;

                    project.TypeOfWerkzeugKonturWerkstoffe = Project.ETypeOfWerkzeugKonturWerkstoffe.ChromStaehle;

                    return false;
                }
            }

            if (args.PropertyName == "TypeOfFertigungsGenauigkeit")
            {
                if (project.TypeOfFertigungsGenauigkeit.HasValue && 
                    project.TypeOfFertigungsGenauigkeit != Project.ETypeOfFertigungsGenauigkeit.Genaufertigung)
                {
                    info = Resources.In_der_Demo_Version_kann_nur__Genaufertigung_;

                    project.TypeOfFertigungsGenauigkeit = Project.ETypeOfFertigungsGenauigkeit.Genaufertigung;

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The three settings are checked in a fixed order and the method returns at the first
        /// mismatch. So if both FormmasseFliessfaehigkeit and TypeOfFertigungsGenauigkeit are
        /// wrong, one call resets only the first; a second call is needed to reset the other.
        /// </summary>
        public bool CheckIt(Project project, out string info)
        {
            info = null;

            if (_fullVersion)
            {
                return true;
            }

            if (project.FormmasseFliessfaehigkeit.HasValue &&
                project.FormmasseFliessfaehigkeit != Project.ETypeOfFormmasseFliessfaehigkeit.mittel)
            {
                info = Resources.In_der_Demo_Version_kann_nur__mittlere_Fließfähigkeit_;

                project.FormmasseFliessfaehigkeit = Project.ETypeOfFormmasseFliessfaehigkeit.mittel;

                return false;
            }

            if (project.TypeOfWerkzeugKonturWerkstoffe.HasValue &&
                project.TypeOfWerkzeugKonturWerkstoffe != Project.ETypeOfWerkzeugKonturWerkstoffe.ChromStaehle)
            {
                info = Resources.In_der_Demo_Version_kann_nur__Chromstähle_____;

                project.TypeOfWerkzeugKonturWerkstoffe = Project.ETypeOfWerkzeugKonturWerkstoffe.ChromStaehle;

                return false;
            }

            if (project.TypeOfFertigungsGenauigkeit.HasValue &&
                project.TypeOfFertigungsGenauigkeit != Project.ETypeOfFertigungsGenauigkeit.Genaufertigung)
            {
                info = Resources.In_der_Demo_Version_kann_nur__Genaufertigung_;

                project.TypeOfFertigungsGenauigkeit = Project.ETypeOfFertigungsGenauigkeit.Genaufertigung;

                return false;
            }

            return true;
        }

        /// <summary>
        /// A null argument is treated as the demo version.
        /// </summary>
        public void Init(bool? fullVersion)
        {
            _fullVersion = fullVersion ?? false;
        }
    }
}
