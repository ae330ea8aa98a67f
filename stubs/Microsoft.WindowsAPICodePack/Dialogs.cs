// Stand-in for the Windows API Code Pack's common file dialogs, written from BellaLin's own calls.
// It hands on to the framework's own dialogs: the WinForms folder browser and the
// Microsoft.Win32 open and save dialogs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None,
        Ok,
        Cancel
    }

    public class CommonFileDialogFilter
    {
        public CommonFileDialogFilter(string displayName, string extensionList)
        {
            DisplayName = displayName;
            ExtensionList = extensionList;
        }

        public string DisplayName { get; }

        public string ExtensionList { get; }
    }

    public abstract class CommonFileDialog : IDisposable
    {
        public string InitialDirectory { get; set; }

        public string DefaultExtension { get; set; }

        public List<CommonFileDialogFilter> Filters { get; } = new List<CommonFileDialogFilter>();

        public string FileName { get; protected set; }

        protected string FilterText
        {
            get { return string.Join("|", Filters.Select(f => f.DisplayName + "|" + f.ExtensionList)); }
        }

        protected static CommonFileDialogResult ToResult(bool? shown)
        {
            return shown == true ? CommonFileDialogResult.Ok : CommonFileDialogResult.Cancel;
        }

        public void Dispose()
        {
        }
    }

    public class CommonOpenFileDialog : CommonFileDialog
    {
        public bool IsFolderPicker { get; set; }

        public bool Multiselect { get; set; }

        public CommonFileDialogResult ShowDialog(Window window)
        {
            if (IsFolderPicker)
            {
                using (var dialog = new System.Windows.Forms.FolderBrowserDialog { SelectedPath = InitialDirectory ?? string.Empty })
                {
                    var shown = dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK;
                    FileName = dialog.SelectedPath;
                    return ToResult(shown);
                }
            }
            var open = new Microsoft.Win32.OpenFileDialog
            {
                InitialDirectory = InitialDirectory,
                DefaultExt = DefaultExtension,
                Filter = FilterText,
                Multiselect = Multiselect
            };
            var result = ToResult(open.ShowDialog(window));
            FileName = open.FileName;
            return result;
        }
    }

    public class CommonSaveFileDialog : CommonFileDialog
    {
        public CommonSaveFileDialog(string title)
        {
            Title = title;
        }

        public string Title { get; }

        public string DefaultFileName { get; set; }

        public CommonFileDialogResult ShowDialog(Window window)
        {
            var save = new Microsoft.Win32.SaveFileDialog
            {
                Title = Title,
                InitialDirectory = InitialDirectory,
                DefaultExt = DefaultExtension,
                Filter = FilterText,
                FileName = DefaultFileName
            };
            var result = ToResult(save.ShowDialog(window));
            FileName = save.FileName;
            return result;
        }
    }
}
