using System;
using System.Text;
using System.Text.RegularExpressions;
using QuaveRex.Infrastructure.Extensions;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Enums;
using FontFamilyType = QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Enums.FontFamily;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser
{
    /// <summary>
    /// Transformes the style section of html document.
    /// </summary>
    internal class StyleTransformer : IStyleTransformer
    {
        #region Constants

        private static readonly Regex BodyRegex = new Regex(@"body\s+{.*?}", RegexOptions.Compiled | RegexOptions.Singleline);

        #endregion

        #region Members

        private readonly string _sourceStyle;
        private string _workingStyle;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the size of the serialized font.
        /// </summary>
        public byte FontSize { get; set; }

        /// <summary>
        /// Gets or sets the serialized font family.
        /// </summary>
        public string FontFamily { get; set; }

        /// <summary>
        /// Gets or sets the serialized contrast type that
        /// is hex value for color.
        /// </summary>
        public string FontColor { get; set; }

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="StyleTransformer"/> class.
        /// </summary>
        /// <param name="sourceStyle">Extract style from html file.</param>
        public StyleTransformer(string sourceStyle)
        {
            _sourceStyle = sourceStyle;
            _workingStyle = sourceStyle;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Transforms the style.
        /// </summary>
        public void Transform()
        {
            ApplyFontSizeAndFamily();

            StyleTransformed?.Invoke();
        }

        /// <summary>
        /// Resets the transformations.
        /// </summary>
        public void Reset()
        {
            _workingStyle = _sourceStyle;
            ApplyFontSizeAndFamily();
        }

        /// <summary>
        /// Gets the transformed style.
        /// </summary>
        /// <returns>The transformed style.</returns>
        public override string ToString()
        {
            return _workingStyle;
        }

        /// <summary>
        /// Applies the font size, font family and font color.
        /// </summary>
        private void ApplyFontSizeAndFamily()
        {
            var bodyValue = BodyRegex.Match(_workingStyle).Value;
            var body = new StringBuilder(bodyValue);
            SetFontSize(body);
            SetFontFamily(body);
            SetFontColor(body);
            _workingStyle = _workingStyle.Replace(bodyValue, body.ToString());
        }

        /// <summary>
        /// Sets the font size.
        /// </summary>
        /// <param name="body">Body tag of the style.</param>
        private void SetFontSize(StringBuilder body)
        {
            var fontSize = FontSize == 0 ? Consts.DefaultFontSize : FontSize;
            Replace(body, @"font-size: (?<value>[^;]+)pt;", $"{fontSize.ToString()}");
        }

        /// <summary>
        /// Sets the font family.
        /// </summary>
        /// <param name="body">Body tag of the style.</param>
        private void SetFontFamily(StringBuilder body)
        {
            var fontFamily = !string.IsNullOrEmpty(FontFamily) ? FontFamily : FontFamilyType.TimesNewRoman.GetDescription();
            Replace(body, @"font-family: (?<value>[^;]+);", $"{fontFamily}");
        }

        /// <summary>
        /// Sets the font color.
        /// </summary>
        /// <param name="body">Body tag of the style.</param>
        private void SetFontColor(StringBuilder body)
        {
            var color = !string.IsNullOrEmpty(FontColor) ? FontColor : Contrast.High.GetDescription();
            Replace(body, @"color: (?<value>[^;]+);", $"{color}");
        }

        /// <summary>
        /// Replaces the specified body.
        /// </summary>
        /// <param name="body">Body tag of the style.</param>
        /// <param name="regexBody">The pattern of the declaration to search for.</param>
        /// <param name="newValue">The value to replace the old value with.</param>
        private void Replace(StringBuilder body, string regexBody, string newValue)
        {
            var regex = new Regex(regexBody);

            var match = regex.Match(body.ToString());
            if (!match.Success)
            {
                return;
            }

            var newValueBody = match.Value.Replace(match.Groups["value"].Value, newValue);
            body.Replace(match.Value, newValueBody);
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when this instance has been transformed.
        /// </summary>
        public event Action StyleTransformed;

        #endregion
    }
}
