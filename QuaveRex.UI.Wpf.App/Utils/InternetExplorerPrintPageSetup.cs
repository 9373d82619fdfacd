using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Microsoft.Win32;
using QuaveRex.Infrastructure.Extensions;
using QuaveRex.UI.Wpf.App.Utils.Enums;

namespace QuaveRex.UI.Wpf.App.Utils
{
    /// <summary>
    /// Sets the Internet Explorer page setup (HKCU\Software\Microsoft\Internet Explorer\PageSetup) used when a document
    /// is printed, and puts back the values it replaced.
    /// </summary>
    internal class InternetExplorerPrintPageSetup : IDisposable
    {
        private const string PageSetupKeyPath = @"Software\Microsoft\Internet Explorer\PageSetup";

        private readonly Dictionary<string, object> _replacedValues = new Dictionary<string, object>();

        public PropertyBuilder ConfigureProperty(PageSetupProperty property)
        {
            return new PropertyBuilder(this, property.GetDescription());
        }

        public void RestoreDefaults()
        {
            if (_replacedValues.Count == 0)
            {
                return;
            }

            using (var key = Registry.CurrentUser.CreateSubKey(PageSetupKeyPath))
            {
                foreach (var replacedValue in _replacedValues)
                {
                    if (replacedValue.Value == null)
                    {
                        key.DeleteValue(replacedValue.Key, false);
                    }
                    else
                    {
                        key.SetValue(replacedValue.Key, replacedValue.Value);
                    }
                }
            }

            _replacedValues.Clear();
        }

        public void Dispose()
        {
            RestoreDefaults();
        }

        private void SetValue(string name, string value)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(PageSetupKeyPath))
            {
                if (!_replacedValues.ContainsKey(name))
                {
                    _replacedValues.Add(name, key.GetValue(name));
                }

                key.SetValue(name, value);
            }
        }

        internal class PropertyBuilder
        {
            private readonly InternetExplorerPrintPageSetup _pageSetup;
            private readonly string _name;
            private readonly StringBuilder _value = new StringBuilder();
            private PageSetupTextAlignment _alignment = PageSetupTextAlignment.Left;

            public PropertyBuilder(InternetExplorerPrintPageSetup pageSetup, string name)
            {
                _pageSetup = pageSetup;
                _name = name;
            }

            public PropertyBuilder AppendField(PageSetupField field)
            {
                _value.Append(field.GetDescription());
                return this;
            }

            public PropertyBuilder AppendText(string text)
            {
                _value.Append(text?.Replace("&", "&&"));
                return this;
            }

            public PropertyBuilder SetAlignment(PageSetupTextAlignment alignment)
            {
                _alignment = alignment;
                return this;
            }

            public PropertyBuilder SetThickness(decimal inches)
            {
                _value.Clear().Append(inches.ToString("0.000000", CultureInfo.InvariantCulture));
                return this;
            }

            public void Apply()
            {
                // "&b" centres the text that follows it, "&b&b" aligns it to the right.
                var alignmentCode = _alignment == PageSetupTextAlignment.Center ? "&b"
                    : _alignment == PageSetupTextAlignment.Right ? "&b&b" : string.Empty;

                _pageSetup.SetValue(_name, alignmentCode + _value);
            }
        }
    }
}
