/*
 * Holds shared default values for document display, folder-list separators and synchronization
 * timing, plus the list of font sizes offered for selection.
 */
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Enums;
using System.Collections.Generic;

namespace QuaveRex.Logic
{
    public static class Consts
    {
        public const byte DefaultFontSize = 12;
        public const FontFamily DefaultFontFamily = FontFamily.Arial;
        public const Contrast DefaultDocumentContrast = Contrast.Normal;
        public const string DocumentFragmentClass = "document-fragment";
        public const string FolderDatabaseSeparator = "<>";
        public const string FolderUiSeparator = "; ";
        public const int SynchronizationDispatcherDefaultInterval = 15;
        /// <summary>
        /// An XHTML document whose body element is empty.
        /// </summary>
        public const string DefaultContent =
            "<html xmlns=\"http://www.w3.org/1999/xhtml\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:schemaLocation=\"http://www.w3.org/1999/xhtml ../XSD/andro-xhtml.xsd\"><body></body></html>";

        /// <summary>
        /// The default size of 12 appears in this list; the list is one mutable instance shared by
        /// every caller.
        /// </summary>
        public static readonly List<byte> PossibleFontSizes = new() { 8, 9, 10, 11, 12, 14, 16, 18 };
    }
}
