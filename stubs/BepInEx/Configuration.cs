// Stand-in for BepInEx.Configuration: a config file in the plain [Section] / key = value format on disk.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace BepInEx.Configuration
{
    public class ConfigFile
    {
        private readonly List<ConfigEntryBase> entries = new List<ConfigEntryBase>();
        private readonly Dictionary<(string, string), string> saved = new Dictionary<(string, string), string>();
        private readonly BepInPlugin owner;

        public ConfigFile(string configPath, bool saveOnInit, BepInPlugin ownerMetadata = null)
        {
            ConfigFilePath = configPath;
            owner = ownerMetadata;
            if (File.Exists(configPath))
            {
                Reload();
            }
            if (saveOnInit)
            {
                Save();
            }
        }

        public string ConfigFilePath { get; }

        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            return Bind(new ConfigDefinition(section, key), defaultValue, new ConfigDescription(description));
        }

        /// <summary>
        /// Saves on every new binding, with no SaveOnConfigSet switch, and does not check that T
        /// can be turned into text; BepInEx's Bind throws ArgumentException for a type its
        /// converter does not support.
        /// </summary>
        public ConfigEntry<T> Bind<T>(ConfigDefinition configDefinition, T defaultValue, ConfigDescription configDescription = null)
        {
            foreach (ConfigEntryBase e in entries)
            {
                if (e.Definition.Section == configDefinition.Section && e.Definition.Key == configDefinition.Key)
                {
                    return (ConfigEntry<T>)e;
                }
            }
            var entry = new ConfigEntry<T>(this, configDefinition, defaultValue, configDescription);
            if (saved.TryGetValue((configDefinition.Section, configDefinition.Key), out string text))
            {
                entry.SetSerializedValue(text);
            }
            entries.Add(entry);
            Save();
            return entry;
        }

        // Reads the values saved on disk; a later Bind of the same key takes the saved value.
        private void Reload()
        {
            string section = "";
            foreach (string raw in File.ReadAllLines(ConfigFilePath))
            {
                string line = raw.Trim();
                if (line.StartsWith("#"))
                {
                    continue;
                }
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = line.Substring(1, line.Length - 2);
                    continue;
                }
                int eq = line.IndexOf('=');
                if (eq > 0)
                {
                    saved[(section, line.Substring(0, eq).Trim())] = line.Substring(eq + 1).Trim();
                }
            }
        }

        public void Save()
        {
            foreach (ConfigEntryBase e in entries)
            {
                saved[(e.Definition.Section, e.Definition.Key)] = e.GetSerializedValue();
            }
            var sb = new StringBuilder();
            if (owner != null)
            {
                sb.AppendLine("## Settings file was created by plugin " + owner.Name + " v" + owner.Version);
                sb.AppendLine("## Plugin GUID: " + owner.GUID);
                sb.AppendLine();
            }
            foreach (var group in saved.GroupBy(kv => kv.Key.Item1).OrderBy(g => g.Key, StringComparer.Ordinal))
            {
                sb.AppendLine("[" + group.Key + "]");
                sb.AppendLine();
                foreach (var kv in group)
                {
                    ConfigEntryBase e = entries.FirstOrDefault(x => x.Definition.Section == kv.Key.Item1 && x.Definition.Key == kv.Key.Item2);
                    if (e != null)
                    {
                        if (e.Description != null && !string.IsNullOrEmpty(e.Description.Description))
                        {
                            sb.AppendLine("## " + e.Description.Description.Replace("\n", "\n## "));
                        }
                        sb.AppendLine("# Setting type: " + e.SettingType.Name);
                        sb.AppendLine("# Default value: " + ConfigEntryBase.ToText(e.DefaultValue));
                    }
                    sb.AppendLine(kv.Key.Item2 + " = " + kv.Value);
                    sb.AppendLine();
                }
            }
            string dir = Path.GetDirectoryName(ConfigFilePath);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.WriteAllText(ConfigFilePath, sb.ToString());
        }
    }

    public class ConfigDefinition
    {
        public ConfigDefinition(string section, string key)
        {
            Section = section;
            Key = key;
        }

        public string Section { get; }
        public string Key { get; }
    }

    public class ConfigDescription
    {
        public ConfigDescription(string description)
        {
            Description = description;
        }

        public string Description { get; }
    }

    public abstract class ConfigEntryBase
    {
        protected ConfigEntryBase(ConfigFile configFile, ConfigDefinition definition, Type settingType, object defaultValue, ConfigDescription description)
        {
            ConfigFile = configFile;
            Definition = definition;
            SettingType = settingType;
            DefaultValue = defaultValue;
            Description = description;
        }

        public ConfigFile ConfigFile { get; }
        public ConfigDefinition Definition { get; }
        public ConfigDescription Description { get; }
        public Type SettingType { get; }
        public object DefaultValue { get; }
        public abstract object BoxedValue { get; set; }

        public string GetSerializedValue() => ToText(BoxedValue);

        // A value that does not parse as the setting's type leaves the current value.
        public void SetSerializedValue(string value)
        {
            // Ignores a bad value silently, catching only these four exception types; BepInEx logs
            // a warning for a value it cannot parse.
            try
            {
                SetQuiet(FromText(value, SettingType));
            }
            catch (Exception ex) when (ex is FormatException || ex is ArgumentException || ex is InvalidCastException || ex is OverflowException)
            {
            }
        }

        internal abstract void SetQuiet(object value);

        internal static string ToText(object value)
        {
            if (value is bool b)
            {
                return b ? "true" : "false";
            }
            return value is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : value?.ToString() ?? "";
        }

        private static object FromText(string text, Type type)
        {
            if (type == typeof(string))
            {
                return text;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text, true);
            }
            if (type == typeof(KeyboardShortcut))
            {
                string[] parts = text.Split('+').Select(p => p.Trim()).ToArray();
                KeyCode[] keys = parts.Select(p => (KeyCode)Enum.Parse(typeof(KeyCode), p, true)).ToArray();
                return new KeyboardShortcut(keys[0], keys.Skip(1).ToArray());
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }

    public sealed class ConfigEntry<T> : ConfigEntryBase
    {
        private T value;

        internal ConfigEntry(ConfigFile configFile, ConfigDefinition definition, T defaultValue, ConfigDescription description)
            : base(configFile, definition, typeof(T), defaultValue, description)
        {
            value = defaultValue;
        }

        public event EventHandler SettingChanged;

        // Setting the value raises SettingChanged and saves the file.
        public T Value
        {
            get => value;
            // Raises SettingChanged and saves even when the new value equals the old one, and
            // clamps nothing; BepInEx's entry returns early on an equal value.
            set
            {
                this.value = value;
                SettingChanged?.Invoke(this, EventArgs.Empty);
                ConfigFile.Save();
            }
        }

        public override object BoxedValue
        {
            get => Value;
            set => Value = (T)value;
        }

        internal override void SetQuiet(object value) => this.value = (T)value;
    }

    public struct KeyboardShortcut
    {
        private readonly KeyCode[] modifiers;

        public KeyboardShortcut(KeyCode mainKey, params KeyCode[] modifiers)
        {
            MainKey = mainKey;
            this.modifiers = modifiers ?? new KeyCode[0];
        }

        public KeyCode MainKey { get; }
        public IEnumerable<KeyCode> Modifiers => modifiers ?? new KeyCode[0];

        public override string ToString() => string.Join(" + ", new[] { MainKey }.Concat(Modifiers));
    }
}
