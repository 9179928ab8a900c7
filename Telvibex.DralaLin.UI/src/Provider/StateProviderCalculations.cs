/*
 * Holds the path of the currently loaded file and checks whether a given path matches it, ignoring
 * letter case.
 */
using System;

namespace Telvibex.DralaLin.UI.Provider
{
    public class StateProviderCalculations
    {
        public string CurrentLoadedFilePath { get; set; }

        public bool IsCurrentLoaded(string filePath)
        {
            return CurrentLoadedFilePath != null && CurrentLoadedFilePath.ToLower() == filePath.ToLower();
        }

    }
}
