/*
 * Collects the application's message boxes; each one wraps a resource string in a MessageDialog
 * with a chosen button set and icon. Most methods go through ShowMessage, which builds the dialog
 * and its MessageDialogViewModel, gives the view model the dialog's Close method, shows the dialog
 * through WindowHelper.ShowDialogOnCenter with an owner window that many callers pass as null, and
 * returns the view model so Result can be read afterwards. Methods that ask a question turn Result
 * into a bool by comparing it with the button that means consent, Yes or Delete.
 * WarningBlankFileName instead uses the standard WPF MessageBox.
 */
using BellaLin.Properties;
using BellaLin.Views;
using BellaLin.Views.Helper;
using System;
using System.Windows;

namespace BellaLin.ViewModels.Util
{
    internal class MessageBoxUtil
    {
        /// <summary>
        /// Private constructor, so the class is used only through its static methods.
        /// </summary>
        private MessageBoxUtil()
        {

        }

        public static void WarningUnableSaveSetting()
        {
            ShowMessage(global::BellaLin.Properties.Resources.MsgBox_SaveSetting_UnableWrite_Text, MessageButton.Close, IconImage.Warning, null);
        }
        public static MessageResult NotSpecifyBarcode(Window window, string info)
        {
            // Builds the text as one resource string, two line breaks, info, two line breaks and a
            // second resource string, so info stands apart as its own paragraph.
            var vm = ShowMessage(global::BellaLin.Properties.Resources.MsgBox_AddRuleW_InValidSetting + Environment.NewLine + Environment.NewLine + info + Environment.NewLine + Environment.NewLine
                                + global::BellaLin.Properties.Resources.MsgBox_AddRuleW_MakeSure, MessageButton.Yes, IconImage.Warning, null);
            // Returns the raw Result rather than a bool, leaving the caller to decide which result
            // it accepts.
            return vm.Result;
        }

        public static void InvalidStartPosition(string message)
        {
            ShowMessage(message, MessageButton.Close, IconImage.Warning, null);
        }

        /// <summary>
        /// Builds the dialog itself instead of calling ShowMessage; the steps are the same, but the
        /// view model is not returned, so the caller cannot read which button closed it.
        /// </summary>
        public static void ShowCloseButtonDialog(string message, Window parent)
        {
            var msg = new MessageDialog();
            var vm = new MessageDialogViewModel(message, MessageButton.Close, msg.Close, IconImage.Warning);
            msg.DataContext = vm;

            WindowHelper.ShowDialogOnCenter(msg, parent);
        }

        public static bool Export(Window window)
        {
            var vm = ShowMessage(global::BellaLin.Properties.Resources.MsgBox_ExportFile_Text, MessageButton.Yes, IconImage.Question, window);
            // True only when Result is Yes; any other result counts as a refusal.
            return vm.Result == MessageResult.Yes;
        }
        public static void Export_OK(Window window)
        {
            ShowMessage(global::BellaLin.Properties.Resources.MsgBox_ExportSeting_Success_Text, MessageButton.Close, IconImage.Information, window);
        }
        public static void Export_OutputPathInvalid(Window window)
        {
            ShowMessage(global::BellaLin.Properties.Resources.MsgBox_ExportSeting_Err_Text, MessageButton.Close, IconImage.Warning, window);
        }
        public static bool Import()
        {
            var vm = ShowMessage(global::BellaLin.Properties.Resources.MsgBox_ImportFile_Text, MessageButton.Yes, IconImage.Question, null);
            return vm.Result == MessageResult.Yes;
        }
        public static bool Import_FileInvalid(Window window)
        {
            var vm = ShowMessage(global::BellaLin.Properties.Resources.MsgBox_ImportFileErr_Text, MessageButton.Close, IconImage.Warning, window);
            return vm.Result == MessageResult.Yes;
        }
        public static bool FolderRemove()
        {
            var vm = ShowMessage(global::BellaLin.Properties.Resources.MsgBox_RemoveFolder_Text01, MessageButton.DeleteCancel, IconImage.Warning, null);
            // Only the Delete button confirms; a Result of Cancel or any other value gives false.
            return vm.Result == MessageResult.Delete;
        }

        public static void WarningInvalidFolder(Window window)
        {
            ShowMessage(global::BellaLin.Properties.Resources.MsgBox_InvalidFolderText, MessageButton.Close, IconImage.Warning, window);
        }
        public static void WarningDuplicateTargetFolder(Window window)
        {
            ShowMessage(global::BellaLin.Properties.Resources.MsgBox_OverlupFolder_Text, MessageButton.Close, IconImage.Warning, window);
        }
        public static void WarningRepetitionTargetFolder(Window window)
        {
            ShowMessage(global::BellaLin.Properties.Resources.MsgBox_DefaultOutputFolder_Text, MessageButton.Close, IconImage.Warning, window);
        }
        /// <summary>
        /// tag is a bit set: bit 0 adds the target-path line, bit 1 the post-processing move line
        /// and bit 2 the default-path line, each on its own line between the opening and closing
        /// texts. For tag 5 (binary 101), the target-path and default-path lines are added; bits
        /// above 2 have no effect.
        /// </summary>
        public static void WarningInvalidFolders(int tag)
        {
            System.String strMsg = Properties.Resources.MsgBox_ProfileChange_Txt1;
            if ((tag & 1) == 1)
            {
                strMsg += System.Environment.NewLine + Properties.Resources.MsgBox_ProfileChange_Info_TargetPath;
            }
            // Shift binds tighter than &, so this reads as (tag >> 1) & 1, which tests bit 1.
            if ((tag >> 1 & 1) == 1)
            {
                strMsg += System.Environment.NewLine + Properties.Resources.MsgBox_ProfileChange_Info_PostProcMove;
            }
            if ((tag >> 2 & 1) == 1)
            {
                strMsg += System.Environment.NewLine + Properties.Resources.MsgBox_ProfileChange_Info_DefaultPath;
            }
            strMsg += System.Environment.NewLine + global::BellaLin.Properties.Resources.MsgBox_ProfileChange_Txt2;
            ShowMessage(strMsg, MessageButton.Yes, IconImage.Warning, null);
        }

        /// <summary>
        /// Uses the standard WPF MessageBox rather than MessageDialog, titled with the application
        /// name, with OK as the default result and no owner window.
        /// </summary>
        public static void WarningBlankFileName()
        {
            string appName = Properties.Resources.MainW_HeadTitle;
            System.Windows.MessageBox.Show(global::BellaLin.Properties.Resources.MsgBox_InvalidFileText, appName,
                                           System.Windows.MessageBoxButton.OK,
                                           System.Windows.MessageBoxImage.Warning, System.Windows.MessageBoxResult.OK);
        }

        public static void WarningInvalidFileName(Window window)
        {
            ShowMessage(global::BellaLin.Properties.Resources.MsgBox_InvalidCharactor_Text, MessageButton.Close, IconImage.Warning, window);
        }
        public static void WarningFileNameTooLong(Window window)
        {
            ShowMessage(global::BellaLin.Properties.Resources.MsgBox_InvalidDestinationFilenameLength_Text, MessageButton.Close, IconImage.Warning, window);
        }
        public static void WarningMoreThanOneCounterMacro(Window window)
        {
            ShowMessage(global::BellaLin.Properties.Resources.MsgBox_InvalidMacroUsage_Text, MessageButton.Close, IconImage.Warning, window);
        }
        public static void WarningTagNull()
        {
            ShowMessage(global::BellaLin.Properties.Resources.MsgBox_TagNull_Text, MessageButton.Close, IconImage.Warning, null);
        }

        public static void WarningAttributeNull()
        {
            ShowMessage(global::BellaLin.Properties.Resources.MsgBox_AttrbuteNull_Text, MessageButton.Close, IconImage.Warning, null);
        }

        public static void WarningUnsupportedFile(Window window)
        {
            ShowMessage(global::BellaLin.Properties.Resources.MsgBox_UnsupportedFile_Text, MessageButton.Close, IconImage.Warning, window);
        }

        public static void AlreadyRunning()
        {
            ShowMessage(global::BellaLin.Properties.Resources.MsgBox_AlreadyRunning_Text, MessageButton.Close, IconImage.Warning, null);
        }
        public static void AlreadyRunning_User1()
        {
            ShowMessage(global::BellaLin.Properties.Resources.MsgBox_AlreadyRunning_Text, MessageButton.Close, IconImage.Warning, null);
        }
        public static void AlreadyRunning_User2()
        {
            ShowMessage(global::BellaLin.Properties.Resources.MsgBox_AlreadyRunning_Text, MessageButton.Close, IconImage.Warning, null);
        }
        public static bool NewVersionAvailable(Window window)
        {
            // Joins the two resource texts with a line break; the method returns true only when
            // Yes is pressed.
            var vm = ShowMessage(
                global::BellaLin.Properties.Resources.MsgBox_NewVersionAvailable_Text01 + System.Environment.NewLine +
                global::BellaLin.Properties.Resources.MsgBox_NewVersionAvailable_Text02, MessageButton.Yes,
                IconImage.Question, window);

            return vm.Result == MessageResult.Yes;
        }
        public static void ErrorNetworkConnection(Window window)
        {
            // Two resource texts are joined with a line break and shown with the Error icon, the
            // only use of that icon in this class.
            ShowMessage(global::BellaLin.Properties.Resources.MsgBox_ConnectionError_Text01 + System.Environment.NewLine +
                                 global::BellaLin.Properties.Resources.MsgBox_ConnectionError_Text02, MessageButton.Close, IconImage.Error, window);
        }
        public static void LatestVersionAlreadyInstalled(Window window)
        {
            ShowMessage(global::BellaLin.Properties.Resources.MsgBox_NotificationLatest_Text01 + System.Environment.NewLine +
                                 global::BellaLin.Properties.Resources.MsgBox_NotificationLatest_Text02, MessageButton.Close, IconImage.Information, window);
        }

        public static bool DeleteSure(Window window)
        {
            var vm = ShowMessage(global::BellaLin.Properties.Resources.MsgBox_DeleteSure_Text, MessageButton.DeleteCancel, IconImage.Warning, window);
            return vm.Result == MessageResult.Delete;
        }

        public static MessageDialogViewModel ShowMessage(string message, MessageButton buttonType, IconImage imageType, Window window)
        {
            MessageDialog messageDialog = new MessageDialog();

            // The view model gets messageDialog.Close so that its buttons can close the dialog;
            // DataContext is set before the dialog is shown, so its bindings already see the view
            // model when it opens.
            MessageDialogViewModel vm = new MessageDialogViewModel(message, buttonType, messageDialog.Close, imageType);
            messageDialog.DataContext = vm;

            WindowHelper.ShowDialogOnCenter(messageDialog, window);
            // Returns the same view model that the dialog was bound to, so callers read the Result
            // it holds after ShowDialogOnCenter returns.
            return vm;
        }
    }
}
