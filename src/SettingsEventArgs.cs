using System;
using System.Collections.Generic;

namespace Garvilor.Dnn.JQuery
{
    /// <summary>
    /// Hands the settings map to handlers; it is the map that is serialized afterwards, so what a
    /// handler changes is what gets written.
    /// </summary>
    public class SettingsEventArgs : EventArgs
    {
        public Dictionary<string, object> Settings { get; private set; }

        public SettingsEventArgs(Dictionary<string, object> settings)
        {
            Settings = settings;
        }
    }
}
