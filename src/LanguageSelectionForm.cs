/*
 * Asks for the UI language in a fixed dialog: the constructor puts resource captions on the
 * designer's controls, and SelectedItem maps the radio buttons to a culture name.
 */
using System.Windows.Forms;

namespace UC2CT
{
    public partial class LanguageSelectionForm : Form
    {
        #region Constant Number & String

        private const string _japanese = "ja-JP";
        private const string _english = "en-US";

        #endregion

        public LanguageSelectionForm()
        {
            InitializeComponent();

            Text = Properties.Resources.LABEL_UC2CT;
            MessageLabel.Text = Properties.Resources.MSG_SELECT_LANGUAGE;
            JapaneseRadioButton.Text = Properties.Resources.LABEL_LANG_JAPANESE;
            EnglishRadioButton.Text = Properties.Resources.LABEL_LANG_ENGLISH;
            // The OK button keeps the designer's fixed caption; only Cancel is localized.
            ButtonCancel.Text = Properties.Resources.LABEL_CANCEL;
        }

        /// <summary>
        /// The culture name of the selected language ("ja-JP" or "en-US").
        /// </summary>
        public string SelectedItem
        {
            // Japanese starts checked, so the dialog answers ja-JP unless English is picked.
            get { return JapaneseRadioButton.Checked ? _japanese : _english; }
        }
    }
}
