// Stand-in for Firebase Remote Config (Firebase.RemoteConfig, Firebase Unity SDK): no server; every value is the default that the app set.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
    public sealed class FirebaseRemoteConfig
    {
        static FirebaseRemoteConfig s_DefaultInstance;

        readonly Dictionary<string, string> defaults = new Dictionary<string, string>();

        public static FirebaseRemoteConfig DefaultInstance => s_DefaultInstance ??= new FirebaseRemoteConfig();

        public Task SetDefaultsAsync(IDictionary<string, object> defaults)
        {
            this.defaults.Clear();
            if (defaults != null)
                foreach (var pair in defaults)
                    this.defaults[pair.Key] = ToConfigString(pair.Value);
            return Task.CompletedTask;
        }

        /// <summary>
        /// In this stub only the defaults set by SetDefaultsAsync are read, because nothing is
        /// fetched or activated, unlike Firebase, where activated server values take precedence
        /// over defaults.
        /// </summary>
        public ConfigValue GetValue(string key)
        {
            return defaults.TryGetValue(key, out var value) ? new ConfigValue(value) : new ConfigValue("");
        }

        static string ToConfigString(object value)
        {
            switch (value)
            {
                case null: return "";
                case bool b: return b ? "true" : "false";
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return value.ToString();
            }
        }
    }

    public struct ConfigValue
    {
        readonly string value;

        internal ConfigValue(string value)
        {
            this.value = value;
        }

        public string StringValue => value ?? "";

        public bool BooleanValue
        {
            get
            {
                switch (StringValue.Trim().ToLowerInvariant())
                {
                    case "1": case "true": case "t": case "yes": case "y": case "on": return true;
                    default: return false;
                }
            }
        }

        public double DoubleValue =>
            double.TryParse(StringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0d;
    }
}
