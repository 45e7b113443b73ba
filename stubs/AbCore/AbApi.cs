// Stand-in for the maker's update/command server client AbApi.AbApiCall: no server is asked, the reply holds no commands.
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using AbSettings;

namespace AbApi
{
    public class AbApiCall
    {
        public event EventHandler ApiCallFinished;

        /// <summary>Parameters sent with a call.</summary>
        public Dictionary<string, string> data = new Dictionary<string, string>();

        /// <summary>Commands of the last reply.</summary>
        protected List<XElement> Commands { get; } = new List<XElement>();

        public bool updateWasFound;

        /// <summary>Runs the call: gathers parameters, handles the reply's commands, raises ApiCallFinished.</summary>
        public void Call(bool async)
        {
            data.Clear();
            AddDefaultCallParameters();
            Commands.Clear();
            G.log("AbApiCall: no update server here; " + data.Count + " parameters, no commands.");
            HandleCommands();
            ApiCallFinished?.Invoke(this, EventArgs.Empty);
        }

        public virtual void AddDefaultCallParameters()
        {
            data["appName"] = G.S.UpdateAppName ?? G.S.AppName;
            data["appVersion"] = G.S.AppVersion;
        }

        protected virtual void HandleCommands()
        {
            foreach (var c in Commands)
                if (c.Name == "UpdateAvailableAt") HandleElementUpdateAvailableAt(c);
        }

        protected virtual void HandleElementUpdateAvailableAt(XElement xml) => updateWasFound = true;
    }
}
