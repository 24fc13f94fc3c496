/*
 * Replacement for the PortableSettingsProvider library, which no package registry serves: a
 * settings provider that keeps the program's user settings as XML in a file beside the program,
 * so they survive a restart. A setting missing from the file takes its property's default.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Xml.Linq;

namespace PortableSettingsProvider
{
    public class PortableSettingsProvider : SettingsProvider
    {
        public override string ApplicationName
        {
            get { return AppDomain.CurrentDomain.FriendlyName; }
            set { }
        }

        /// <summary>
        /// The file beside the program: its name with the extension .settings.
        /// </summary>
        public string SettingsFile
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.GetFileNameWithoutExtension(ApplicationName) + ".settings"); }
        }

        public override void Initialize(string name, NameValueCollection config)
        {
            base.Initialize(string.IsNullOrEmpty(name) ? "PortableSettingsProvider" : name, config);
        }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            XElement root = Load();
            SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();

            foreach (SettingsProperty property in collection)
            {
                SettingsPropertyValue value = new SettingsPropertyValue(property);
                XElement saved = root.Element(property.Name);
                // Left unset, the value deserializes from property.DefaultValue.
                if (saved != null)
                {
                    value.SerializedValue = saved.Value;
                }
                value.IsDirty = false;
                values.Add(value);
            }

            return values;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            XElement root = Load();

            foreach (SettingsPropertyValue value in collection)
            {
                root.SetElementValue(value.Name, value.SerializedValue == null ? "" : value.SerializedValue.ToString());
            }

            root.Save(SettingsFile);
        }

        private XElement Load()
        {
            return File.Exists(SettingsFile) ? XElement.Load(SettingsFile) : new XElement("Settings");
        }
    }
}
