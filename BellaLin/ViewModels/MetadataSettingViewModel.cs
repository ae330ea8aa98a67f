/*
 * Edits a copy of a metadata condition. The constructor copies the five fields of a MetadataObject
 * into bindable properties and ButtonEvent closes the window. GetResult then builds a new
 * MetadataObject from the edited values, together with whether OK was accepted.
 */
using System;
using BellaLin.Models.V1;

namespace BellaLin.ViewModels
{
    /// <summary>
    /// MetadataSettingWindow のビューモデル。対象ファイル名、タグ、タグの内容、属性、属性値を編集します。
    /// </summary>
    public class MetadataSettingViewModel : Livet.ViewModel
    {
        private readonly Action _close;
        private readonly Func<bool> _isValid;
        /// <summary>
        /// Becomes true only after OK passes the validation callback and stays false for every
        /// other way of closing.
        /// </summary>
        private bool _isAccept;

        /// <param name="setting">メタデータの条件</param>
        /// <param name="close">ウィンドウを閉じる</param>
        /// <param name="isValid">OK の前の全項目の確認</param>
        public MetadataSettingViewModel(MetadataObject setting, Action close, Func<bool> isValid)
        {
            TargetFileMetadataFile = setting.FileName;
            TargetFileMetadataTag = setting.Tag;
            TargetFileMetadataTagContent = setting.TagContent;
            TargetFileMetadataAttribute = setting.Attribute;
            TargetFileMetadataAttributeContent = setting.AttributeValue;
            _close = close;
            _isValid = isValid;
        }

        public string TargetFileMetadataFile { get; set; }

        public string TargetFileMetadataTag { get; set; }

        public string TargetFileMetadataTagContent { get; set; }

        public string TargetFileMetadataAttribute { get; set; }

        public string TargetFileMetadataAttributeContent { get; set; }

        public bool EnableSet => true;

        public (bool, MetadataObject) GetResult()
        {
            // The object carries the current edits even when the flag is false, so callers use the
            // flag to decide whether to keep it.
            return (_isAccept, new MetadataObject
            {
                FileName = TargetFileMetadataFile,
                Tag = TargetFileMetadataTag,
                TagContent = TargetFileMetadataTagContent,
                Attribute = TargetFileMetadataAttribute,
                AttributeValue = TargetFileMetadataAttributeContent
            });
        }

        public void ButtonEvent(string key)
        {
            if (key == "ButtonOkPressed")
            {
                // A failed validation returns before closing, which leaves the window open with
                // the edits in place.
                if (!_isValid())
                {
                    return;
                }
                _isAccept = true;
            }
            _close();
        }
    }
}
