namespace Telvibex.Common.Language.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Telvibex.Common.Language.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die aktuell keine Vorschau möglich ähnelt.
        /// </summary>
        public static string aktuell_keine_Vorschau_möglich {
            get {
                return ResourceManager.GetString("aktuell_keine_Vorschau_möglich", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Wert {0} hat sich geändert. Prüfen/Korrigieren Sie ggf. Ihre Eingabe(n) bezüglich '{1}'. ähnelt.
        /// </summary>
        public static string Der_Wert__input__hat_sich_geändert__Prüfen_Korrigieren_Sie_ggf__Ihre_Eingabe_n__bezüglich___dep___ {
            get {
                return ResourceManager.GetString("Der_Wert__input__hat_sich_geändert__Prüfen_Korrigieren_Sie_ggf__Ihre_Eingabe_n__bezüglich___dep___", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Datei enhält ungültige Daten bzw. das Datei-Format ist ungültig! ähnelt.
        /// </summary>
        public static string Die_Datei_enhält_ungültige_Daten_bzw__das_Datei_Format_ist_ungültig_ {
            get {
                return ResourceManager.GetString("Die_Datei_enhält_ungültige_Daten_bzw__das_Datei_Format_ist_ungültig_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehler ähnelt.
        /// </summary>
        public static string Fehler {
            get {
                return ResourceManager.GetString("Fehler", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehler beim Laden ähnelt.
        /// </summary>
        public static string Fehler_beim_Laden {
            get {
                return ResourceManager.GetString("Fehler_beim_Laden", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ihre Entscheidung {0} hat sich geändert. Prüfen/Korrigieren Sie ggf. Ihre Eingabe(n) bezüglich '{1}'. ähnelt.
        /// </summary>
        public static string Ihre_Entscheidung__input__hat_sich_geändert__Prüfen_Korrigieren_Sie_ggf__Ihre_Eingabe_n__bezüglich___dep___ {
            get {
                return ResourceManager.GetString("Ihre_Entscheidung__input__hat_sich_geändert__Prüfen_Korrigieren_Sie_ggf__Ihre_Eingabe_n__bezüglich___dep___", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vorschau ähnelt.
        /// </summary>
        public static string Vorschau {
            get {
                return ResourceManager.GetString("Vorschau", resourceCulture);
            }
        }
    }
}
