/*
 * Splits a Span's text into plain and highlighted Runs around each case-insensitive occurrence of
 * a phrase. A change to either dependency property calls UpdateInternalText. That method joins the
 * span's Run text, clears its inlines and rebuilds them, giving each match the brush as its
 * background.
 */
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Interactivity;

namespace QuaveRex.UI.Wpf.App.Behaviors
{
    public class HighlightPhraseBehavior : Behavior<Span>
    {
        private static readonly DependencyProperty HighlightedPhraseProperty = DependencyProperty.Register(
                    nameof(HighlightedPhrase),
                    typeof(string),
                    typeof(HighlightPhraseBehavior),
                    new FrameworkPropertyMetadata(
                        string.Empty,
                        FrameworkPropertyMetadataOptions.None,
                        (s, args) => ((HighlightPhraseBehavior)s).UpdateInternalText()));

        private static readonly DependencyProperty HighlightBrushProperty = DependencyProperty.Register(
            nameof(HighlightBrush),
            typeof(Brush),
            typeof(HighlightPhraseBehavior),
            new FrameworkPropertyMetadata(
                (Brush)null,
                FrameworkPropertyMetadataOptions.None,
                (s, args) => ((HighlightPhraseBehavior)s).UpdateInternalText()));

        public string HighlightedPhrase
        {
            get { return (string)GetValue(HighlightedPhraseProperty); }
            set { SetValue(HighlightedPhraseProperty, value); }
        }

        public Brush HighlightBrush
        {
            get { return (Brush)GetValue(HighlightBrushProperty); }
            set { SetValue(HighlightBrushProperty, value); }
        }

        /// <summary>
        /// Runs only from the property-changed callbacks. While the behavior is detached it returns
        /// at once, so values set before attaching apply only on the next change.
        /// </summary>
        private void UpdateInternalText()
        {
            if (AssociatedObject == null)
            {
                return;
            }

            // Only Run children contribute text; any other inline is dropped by the Clear below.
            var currentText = string.Join(string.Empty, AssociatedObject.Inlines.OfType<Run>().Select(r => r.Text));

            AssociatedObject.Inlines.Clear();

            // A blank or whitespace-only phrase puts the whole text back as a single plain Run.
            if (string.IsNullOrWhiteSpace(HighlightedPhrase))
            {
                AssociatedObject.Inlines.Add(new Run(currentText));
                return;
            }

            // Matching runs on upper-cased copies, but Runs are cut from currentText, so the
            // displayed casing is kept.
            var phrase = HighlightedPhrase.ToUpper();
            var upper = currentText.ToUpper();
            var current = 0;
            // Example: "Hello world" with phrase "o" yields "Hell", highlighted "o", " w",
            // highlighted "o", and then "rld" once no match is left. Empty text with a non-blank
            // phrase leaves the span with no inlines.
            while (current < currentText.Length)
            {
                var indexOf = upper.IndexOf(phrase, current, System.StringComparison.InvariantCulture);

                // The rest of the string does not contain the phrase so we can append and finish
                if (indexOf == -1)
                {
                    if (current == upper.Length) break;

                    AssociatedObject.Inlines.Add(new Run(currentText.Substring(current)));
                    return;
                }

                // Append text if there's anything between us and the next occurence
                if (current != indexOf)
                {
                    AssociatedObject.Inlines.Add(new Run(currentText.Substring(current, indexOf - current)));
                }

                // Append highlighted text
                AssociatedObject.Inlines.Add(new Run(currentText.Substring(indexOf, phrase.Length))
                {
                    Background = HighlightBrush
                });

                // Matches never overlap, because the search resumes after the whole match.
                current = indexOf + phrase.Length;
            }
        }

    }
}
