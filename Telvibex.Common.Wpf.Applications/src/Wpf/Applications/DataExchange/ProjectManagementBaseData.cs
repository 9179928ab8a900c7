using System;

namespace Telvibex.Common.Wpf.Applications.DataExchange
{
    /// <summary>
    /// The project data the project management view hands to the module: name, editor, description, file and last edit.
    /// </summary>
    public class ProjectManagementBaseData
    {
        public string Name { get; set; }

        public string Bearbeiter { get; set; }

        public string Beschreibung { get; set; }

        public string FilePath { get; set; }

        public DateTime? LetzteBearbeitung { get; set; }
    }
}
