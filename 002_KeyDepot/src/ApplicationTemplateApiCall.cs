/*
 * Routes each ChangeApiKeyTo command to its own handler before the base command handling runs. It
 * also adds one extra default call parameter and replaces the UpdateAvailableAt handling with an
 * empty override.
 */
using AbApi;
using AbSettings;
using System.Xml.Linq;

namespace KeyDepot
{
    class ApplicationTemplateApiCall : AbApiCall
    {
        protected override void HandleCommands()
        {
            foreach (XElement c in Commands)
            {
                if (c.Name == "ChangeApiKeyTo") HandleElementChangeApiKeyTo(c);
            }
            base.HandleCommands();
        }

        protected virtual void HandleElementChangeApiKeyTo(XElement xml)
        {
            // By default, don't react
            if (xml == null) return;
            string key = xml.Value;
            if (string.IsNullOrWhiteSpace(key)) return;
            G.log("Replacing key ");

            G.log("Key replaced with ");
        }

        public override void AddDefaultCallParameters()
        {
            base.AddDefaultCallParameters();
            // Added after the base defaults, under the key strangeKey.
            data.Add("strangeKey", G.S.ApplicationTitle);
        }


        protected override void HandleElementUpdateAvailableAt(XElement xml)
        {

        }

    }
}
