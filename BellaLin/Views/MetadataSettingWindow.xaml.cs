/*
 * Validates three text boxes, for a file, a tag and an attribute, as each one loses keyboard
 * focus. MetaDataTargetFileAttrIsValid runs the same checks together in the order file, tag,
 * attribute, and stops at the first failure with its warning. On a failed check the focus change
 * is cancelled, so the box keeps focus. Passing values get their leading and trailing spaces
 * trimmed, as does any box left for the Cancel button or while the window is inactive. The tag and
 * attribute rules only forbid an empty name alongside filled companion fields.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BellaLin.Views.Helper;
using BellaLin.ViewModels.Util;

namespace BellaLin.Views
{
    /// <summary>
    /// MetadataSettingWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MetadataSettingWindow : Window
    {
        public MetadataSettingWindow()
        {
            this.InitializeComponent();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            //アイコンを消す  Delete the icon
            IconHelper.RemoveIcon(this);
        }

        private void OnTextBoxPreviewLostKeyboardFocusTargetFileMetadataFile(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Because && binds tighter than ||, validation is skipped when focus moves to
            // ButtonCancel or when the window is no longer active, so cancelling or switching
            // windows is never blocked.
            if (e.NewFocus != null && e.NewFocus.Equals(ButtonCancel) || this.IsActive == false)
            {
                this.TextBoxTargetFileMetadataFile.Text = TextBoxTargetFileMetadataFile.Text.Trim(' ');
            }
            else if (IsValidFileName(this.TextBoxTargetFileMetadataFile.Text) == false) 
            {
                MessageBoxUtil.WarningInvalidFileName(null);
                // Marking the preview event handled keeps focus in the box until the name is
                // fixed.
                e.Handled = true;
            }
            else
            {
                this.TextBoxTargetFileMetadataFile.Text = TextBoxTargetFileMetadataFile.Text.Trim(' ');
            }
        }

        private void OnTextBoxPreviewLostKeyboardFocusTargetFileMetadataTag(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.NewFocus != null && e.NewFocus.Equals(ButtonCancel) || this.IsActive == false)
            {
                this.TextBoxTargetFileMetadataTag.Text = TextBoxTargetFileMetadataTag.Text.Trim(' ');
            }
            else if(IsValidTagName(this.TextBoxTargetFileMetadataTag.Text, this.TextBoxTargetFileMetadataTagContent.Text, this.TextBoxTargetFileMetadataAttribute.Text) == false) 
            {
                MessageBoxUtil.WarningTagNull();
                e.Handled = true;
            }
            else
            {
                this.TextBoxTargetFileMetadataTag.Text = TextBoxTargetFileMetadataTag.Text.Trim(' ');
            }
        }

        private void OnTextBoxPreviewLostKeyboardFocusTargetFileMetadataAttribute(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.NewFocus != null && e.NewFocus.Equals(ButtonCancel) || this.IsActive == false)
            {
                this.TextBoxTargetFileMetadataAttribute.Text = TextBoxTargetFileMetadataAttribute.Text.Trim(' ');
            }    
            else if(IsValidAttributeName(this.TextBoxTargetFileMetadataAttribute.Text, this.TextBoxTargetFileMetadataAttributeContent.Text) == false)
            {
                MessageBoxUtil.WarningAttributeNull();
                e.Handled = true;
            }
            else
            {
                this.TextBoxTargetFileMetadataAttribute.Text = TextBoxTargetFileMetadataAttribute.Text.Trim(' ');
            }
        }

        /// <summary>
        /// Returns false after showing the first failing check's warning; unlike the focus
        /// handlers, it neither trims nor applies the Cancel/inactive exemption.
        /// </summary>
        internal bool MetaDataTargetFileAttrIsValid()
        {
            if (IsValidFileName(this.TextBoxTargetFileMetadataFile.Text) == false)
            {
                MessageBoxUtil.WarningInvalidFileName(null);
                return false;
            }
            if (IsValidTagName(this.TextBoxTargetFileMetadataTag.Text, this.TextBoxTargetFileMetadataTagContent.Text, this.TextBoxTargetFileMetadataAttribute.Text) == false)
            {
                MessageBoxUtil.WarningTagNull();
                return false;
            }
            if (IsValidAttributeName(this.TextBoxTargetFileMetadataAttribute.Text, this.TextBoxTargetFileMetadataAttributeContent.Text) == false)
            {
                MessageBoxUtil.WarningAttributeNull();
                return false;
            }
            return true;
        }

        private bool IsValidFileName(string fileName)
        {
            char[] invalidChars = new char[9] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' };
            // Empty text passes; for example "a:b" fails because IndexOfAny finds ':' at index 1.
            return fileName.IndexOfAny(invalidChars) < 0;
        }

        private bool IsValidTagName(string tagName, string contentValue, string attributeName)
        {
            // Example: an empty tag with content "x" fails, while an empty tag with content and
            // attribute both empty passes.
            if(tagName == string.Empty && contentValue != string.Empty)
            {
                return false;
            }
            if (tagName == string.Empty && attributeName != string.Empty)
            {
                return false;
            }

            return true;
        }

        private bool IsValidAttributeName(string attributeName, string attributeValue)
        {
            // An attribute value needs an attribute name; both empty is valid.
            if (attributeName == string.Empty &&  attributeValue != string.Empty)
            {
                return false;
            }
            return true;
        }
    }
}
