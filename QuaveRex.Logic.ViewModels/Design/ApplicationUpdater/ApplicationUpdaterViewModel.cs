/*
 * Supplies fixed sample values for the updater view instead of checking for or downloading
 * anything. The constructor fills the changelog, title, progress and in-progress flag once, and
 * the interface methods either do nothing or return a constant.
 */
namespace QuaveRex.Logic.ViewModels.Design.ApplicationUpdater
{
    using System;
    using System.Windows.Input;
    using QuaveRex.Infrastructure.Logic.ViewModels.ApplicationUpdater;

    public class ApplicationUpdaterViewModel : IApplicationUpdaterViewModel
    {
        #region :: IApplicationUpdaterViewModel - Methods

        public ApplicationUpdaterViewModel()
        {
            // Changelog is set once here from GetChangelog, and nothing later in this class
            // changes it.
            this.Changelog = this.GetChangelog();
            this.UpdateTitle = $"SYTATIA Connect 1.0.3 jest dostępny (aktualna wersja: 0.0.1).";
            // Progress holds 10 while IsInProgress is false, so a view bound to both gets a filled
            // value but a not-running state.
            this.Progress = 10;
            this.IsInProgress = false;
        }

        /// <summary>
        /// Always reports true and changes no state.
        /// </summary>
        public bool OnFinish()
        {
            return true;
        }

        public void Initialize()
        {
        }

        /// <summary>
        /// Returns the same literal on every call. The text is Rich Text Format markup that opens
        /// with the rtf1 header, not plain text, so it has to be shown by something that reads RTF.
        /// </summary>
        private string GetChangelog()
        {
            return 
                    "{\\rtf1\\ansi\\ansicpg1250\\deff0\\nouicompat\\deflang1045{\\fonttbl{\\f0\\fnil\\fcharset238 Calibri;}{\\f1\\fnil\\fcharset0 Calibri;}{\\f2\\fnil\\fcharset2 Symbol;}}{\\*\\generator Riched20 6.3.9600}\\viewkind4\\uc1 \\pard\\sa200\\sl276\\slmult1\\f0\\fs22 1.0.2\\par\\pard{\\pntext\\f2\\'B7\\tab}{\\*\\pn\\pnlvlblt\\pnf2\\pnindent0{\\pntxtb\\'B7}}\\fi-360\\li720\\sa200\\sl276\\slmult1 Poprawiono drobne b\\'b3\\'eady\\f1\\lang21\\par\\pard\\sa200\\sl276\\slmult1\\par\\f0\\lang1045 1.0.1\\par\\pard{\\pntext\\f2\\'B7\\tab}{\\*\\pn\\pnlvlblt\\pnf2\\pnindent0{\\pntxtb\\'B7}}\\fi-360\\li720\\sa200\\sl276\\slmult1 Poprawiono drobne b\\'b3\\'eady.\\f1\\lang21\\par}";
        }

        #endregion

        #region :: IApplicationUpdaterViewModel - Properties

        public bool IsValidationEnabled { get; set; }

        public bool IsFinished { get; private set; }

        public event Action Finished;

        public string Changelog { get; private set; }

        public string UpdateTitle { get; private set; }

        public int Progress { get; private set; }

        public bool IsInProgress { get; private set; }

        public ICommand UpdateApplicationCommand { get; private set; }

        public ICommand CancelDownloadingUpdateCommand { get; private set; }
        public void SetParams(object @params)
        {
        }
        #endregion
    }
}
