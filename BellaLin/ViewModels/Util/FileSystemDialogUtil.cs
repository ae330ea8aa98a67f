/*
 * Static helpers that open Windows API Code Pack folder and file dialogs owned by a WPF window and
 * return the chosen path, or an empty string when the result is not OK. Each dialog is created and
 * disposed inside a using block. The folder picker falls back to a default folder when the
 * starting folder does not exist, while the file dialogs replace the dialog's own starting folder
 * with any value other than an empty string.
 */
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Windows;
using System.IO;

namespace BellaLin.ViewModels.Util
{
    internal class FileSystemDialogUtil
    {
        /// <summary>
        /// Private constructor, so the class is used only through its static methods.
        /// </summary>
        private FileSystemDialogUtil()
        {

        }

        /// <summary>
        /// Uses the user's Personal (Documents) folder as the fallback when initialFolder does not
        /// exist.
        /// </summary>
        public static string PersonalFolderDialog(string initialFolder, Window window)
        {
            string personalFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            return FolderDialog(initialFolder, window, personalFolder);
        }

        public static string FolderDialog(string initialFolder, Window window, string defaultFolder)
        {
            string folderPath = string.Empty;

            using (var commonOpenFileDialog = new CommonOpenFileDialog())
            {
                commonOpenFileDialog.IsFolderPicker = true;
                commonOpenFileDialog.Multiselect = false;
                // Directory.Exists returns false for null, empty or missing paths, so any of these
                // opens the picker at defaultFolder.
                commonOpenFileDialog.InitialDirectory = Directory.Exists(initialFolder) ? initialFolder : defaultFolder;
                var result = commonOpenFileDialog.ShowDialog(window);
                if (result == CommonFileDialogResult.Ok)
                {
                    folderPath = commonOpenFileDialog.FileName;
                }
            }
            return folderPath;
        }

        public static string FileSaveDialog(string initialFolder, Window window, string title, string defaultFileName)
        {
            string filePath = string.Empty;

            using (var saveFileDialog = new CommonSaveFileDialog(title))
            {
                // Only an exactly empty string keeps the dialog's own starting folder; any other
                // value, including a path that does not exist, is passed through unchecked.
                saveFileDialog.InitialDirectory = initialFolder == string.Empty ? saveFileDialog.InitialDirectory : initialFolder;
                // Added to a file name that the user types without an extension; the filter limits
                // the listed files to .xml.
                saveFileDialog.DefaultExtension = "xml";
                saveFileDialog.Filters.Add(new CommonFileDialogFilter("Xml Files", "*.xml"));
                saveFileDialog.DefaultFileName = defaultFileName;
                var result = saveFileDialog.ShowDialog(window);

                if (result == CommonFileDialogResult.Ok)
                {
                    filePath = saveFileDialog.FileName;
                }
            }

            return filePath;
        }
        public static string FileOpenDialog(string initialFolder, Window window)
        {
            string filePath = string.Empty;

            using (var openFileDialog = new CommonOpenFileDialog())
            {
                openFileDialog.InitialDirectory = initialFolder == string.Empty ? openFileDialog.InitialDirectory : initialFolder;
                openFileDialog.DefaultExtension = "xml";
                openFileDialog.Filters.Add(new CommonFileDialogFilter("Xml Files", "*.xml"));
                openFileDialog.IsFolderPicker = false;
                openFileDialog.Multiselect = false;
                var result = openFileDialog.ShowDialog(window);
                if (result == CommonFileDialogResult.Ok)
                {
                    filePath = openFileDialog.FileName;
                }
            }

            return filePath;
        }
        /// <summary>
        /// Works like FileOpenDialog but filters for PDF files and returns the chosen PDF path.
        /// </summary>
        public static string FileOpenDialogForPdf(string initialFolder, Window window)
        {
            string strPDFPath = string.Empty;

            using (var openFileDialog = new CommonOpenFileDialog())
            {
                openFileDialog.InitialDirectory = initialFolder == string.Empty ? openFileDialog.InitialDirectory : initialFolder;
                openFileDialog.DefaultExtension = "pdf";
                openFileDialog.Filters.Add(new CommonFileDialogFilter("PDF Files", "*.pdf"));
                openFileDialog.IsFolderPicker = false;
                openFileDialog.Multiselect = false;
                var result = openFileDialog.ShowDialog(window);
                if (result == CommonFileDialogResult.Ok)
                {
                    strPDFPath = openFileDialog.FileName;
                }
            }

            return strPDFPath;
        }
    }
}
