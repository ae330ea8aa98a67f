/*
 * Backs the add/edit rule dialog by wrapping a RuleViewModel built from the given Rule and
 * exposing its four tab view models for binding. Pressing OK first checks the rule name for blanks
 * and for names already taken. It then refreshes the warning icons on the separation and file-move
 * tabs and collects the tooltips of visible warnings into one confirmation prompt. Only after all
 * of that passes is the result flagged as an add and the dialog closed. GetResult is read after
 * closing and pairs that flag with settings rebuilt from the tabs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BellaLin.Models.V2;
using BellaLin.Properties;
using BellaLin.ViewModels.Util;

namespace BellaLin.ViewModels
{
    /// <summary>
    /// ルール追加・編集ダイアログのビューモデル。四つのタブは RuleViewModel が作るものを使います。
    /// </summary>
    public class AddRuleViewModel : Livet.ViewModel
    {
        private readonly RuleViewModel _rule;
        /// <summary>
        /// Names already used by other rules. CheckName compares against them with List.Contains,
        /// which is an exact, case-sensitive match.
        /// </summary>
        private readonly List<string> _takenNames;
        private readonly Action _close;
        /// <summary>
        /// Stays false unless OK passes every check, so a cancelled dialog reports nothing to add.
        /// </summary>
        private bool _isAdd;

        public AddRuleViewModel(Rule setting, List<string> takenNames, Action close, Func<string> hotFolderPath)
        {
            _rule = new RuleViewModel(setting, hotFolderPath);
            _takenNames = takenNames;
            _close = close;
        }

        /// <summary>
        /// 表示するタブ(OpenWindowType の順)
        /// </summary>
        public int SelectedTabIndex { get; set; }

        public GeneralTabItemViewModel General => _rule.General;

        public SeparationRuleTabItemViewModel SeparationRule => _rule.SeparationRule;

        public FileChangeTabItemViewModel FileChangeRule => _rule.FileChangeRule;

        public FileMoveTabItemViewModel FileMoveRule => _rule.FileMoveRule;

        public (bool IsAdd, Rule setting) GetResult()
        {
            return (_isAdd, _rule.GetSettings());
        }

        /// <summary>
        /// ルール名の確認。問題がなければ null、あれば警告の文字列を返します。
        /// </summary>
        public string CheckName()
        {
            if (string.IsNullOrWhiteSpace(General.Name))
            {
                return Resources.MsgBox_AddRuleW_NotSetting;
            }
            // Blank and whitespace-only names were caught above. Here "Rule1" and "rule1" count as
            // different names.
            return _takenNames.Contains(General.Name) ? Resources.MsgBox_AddRuleW_Warning_Same : null;
        }

        public void ButtonEvent(string key)
        {
            switch (key)
            {
                case "ButtonOkPressed":
                    var warning = CheckName();
                    if (warning != null)
                    {
                        MessageBoxUtil.InvalidStartPosition(warning);
                        return;
                    }
                    // These icons are refreshed before being read so the gathered tooltips match
                    // the current tab state. FileChangeRule is not refreshed here, but its current
                    // icon is still included below.
                    SeparationRule.UpdateWarningIcon();
                    FileMoveRule.UpdateWarningIcon();
                    var info = string.Join(Environment.NewLine, new BaseRuleTabItemViewModel[] { SeparationRule, FileChangeRule, FileMoveRule }
                        .Where(t => t.WarningIconVisibility == Visibility.Visible && !string.IsNullOrEmpty(t.WarningIconToolTip))
                        .Select(t => t.WarningIconToolTip));
                    // With any warning text the user must answer Yes to go on. An empty result
                    // skips the prompt entirely.
                    if (info != string.Empty && MessageBoxUtil.NotSpecifyBarcode(null, info) != MessageResult.Yes)
                    {
                        return;
                    }
                    _isAdd = true;
                    _close();
                    break;
                case "ButtonCancelPressed":
                    _close();
                    break;
            }
        }
    }
}
