/*
 * Holds one monitored folder: its name, path and monitoring flag, the default-setting and
 * post-processing panels, and an ordered list of rules. Rules come from the FolderSetting at
 * construction, and later from a modal add-rule dialog. Editing a rule replaces its row with a new
 * RuleViewModel instead of changing the old one. Each rule receives MoveUp, MoveDown, EditRule and
 * DeleteRule through SetCommand, so row commands call back into this class. Any change to the list
 * renumbers the rules, and GetFolderSetting rebuilds a FolderSetting from the current state.
 */
using BellaLin.Models.Util;
using BellaLin.Models.V2;
using Livet;
using Reactive.Bindings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BellaLin.ViewModels
{
    /// <summary>
    /// フォルダのビューモデル
    /// </summary>
    public class FolderViewModel: ViewModel
    {
        // 削除処理発行Subject
        public ReactiveCommand DeleteCommand { get; } = new ReactiveCommand();

        // フォルダ名
        public ReactiveProperty<string> FolderName { get; } = new ReactiveProperty<string>(string.Empty, ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        // フォルダパス
        public ReactiveProperty<string> FolderPath { get; } = new ReactiveProperty<string>(string.Empty, ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        // ルール追加押下コマンド
        public ReactiveCommand<Window> AddRuleCommand { get; }

        // 初期値のファイル形式一覧
        public List<string> DefaultSettingFormatList { get; } = FileFormatUtil.CreateFileFormatList();

        // 移動フォルダ参照ボタン押下コマンド
        public ReactiveCommand ChangePostProcessingMoveFolderCommand { get; } = new ReactiveCommand();

        // フォルダ参照ボタン押下コマンド
        public ReactiveCommand ChangeDefaultSettingSpecifiedFolderCommand { get; } = new ReactiveCommand();

        // 初期設定画面の情報群
        public ReactiveProperty<DefaultSettingViewModel> DefaultSettingViewModel { get; } = new ReactiveProperty<DefaultSettingViewModel>();
        
        // 後処理画面の情報群
        public ReactiveProperty<PostProcessingSettingViewModel> PostProcessingSetting { get; } = new ReactiveProperty<PostProcessingSettingViewModel>();

        // ルールの一覧
        public ReactiveCollection<RuleViewModel> RuleList { get; } = new ReactiveCollection<RuleViewModel>();

        // フォルダ監視状況
        public ReactiveProperty<bool> IsMonitoring { get; } = new ReactiveProperty<bool>(true, ReactivePropertyMode.RaiseLatestValueOnSubscribe);
        
        // 選択状態
        public ReactiveProperty<bool> IsSelected { get; } = new ReactiveProperty<bool>(false, ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        /// <summary>
        /// 最後に移動
        /// </summary>
        public ReactiveProperty<bool> IsToEnd { get; } = new ReactiveProperty<bool>(false, ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        /// <summary>
        /// フォルダのビューモデル
        /// </summary>
        /// <param name="folderSetting">フォルダ情報</param>
        /// <param name="removeFolder">フォルダ削除デリゲート</param>
        public FolderViewModel(FolderSetting folderSetting, Action<string> removeFolder)
        {
            this.ChangePostProcessingMoveFolderCommand.Subscribe(this.ChangePostProcessingMoveFolder);
            this.ChangeDefaultSettingSpecifiedFolderCommand.Subscribe(this.ChangeDefaultSettingSpecifiedFolder);

            // 文字数制限を掛ける
            this.FolderName.Subscribe(x => 
            {
                // Setting Value inside the handler raises it again with the shortened text, which
                // is then 32 characters and stops the loop. A 40-character name keeps its first
                // 32. A null name would throw here.
                if (x.Length > 32)
                {
                    this.FolderName.Value = x.Substring(0, 32);
                }
            });

            // ルール追加コマンド
            this.AddRuleCommand = RuleList
					.ToCollectionChanged().Select(_ => RuleList.Count < 5)
					.ToReactiveCommand<Window>();

            // SortRule runs on every add, remove, replace and move, so Number and TotalCount
            // always match the list's order.
            this.RuleList.ToCollectionChanged().Subscribe(x => this.SortRule());

            // フォルダ情報の初期化
            this.FolderPath.Value = folderSetting.FolderPath;
            // This assignment passes through the 32-character limit above.
            this.FolderName.Value = folderSetting.Name;
            this.IsMonitoring.Value = folderSetting.Monitoring;

            // 右側の画面の作成
            this.DefaultSettingViewModel.Value = new DefaultSettingViewModel(folderSetting, DefaultSettingFormatList);
            this.PostProcessingSetting.Value = new PostProcessingSettingViewModel(folderSetting);
            folderSetting.Rules.ForEach(x => 
            {
                // The rule gets a delegate rather than the path string, so it always reads the
                // folder's current path.
                var rule = new RuleViewModel(x, () => this.FolderPath.Value);
                rule.SetCommand(this.MoveUp, this.MoveDown, this.EditRule, this.DeleteRule);
                // Each add here also feeds AddRuleCommand's can-execute stream, which turns false
                // once five rules exist. The constructor itself loads every stored rule with no
                // such cap.
                this.RuleList.Add(rule);
            });

            // 削除フォルダがクリックされたら
            this.DeleteCommand.Subscribe(_ => removeFolder(this.FolderName.Value));

            // ルール追加押下
            this.AddRuleCommand.Subscribe(this.AddRule);
        }

        /// <summary>
        /// ルール追加
        /// </summary>
        /// <param name="ownerWindow">オーナーウィンドウ</param>
        public void AddRule(Window ownerWindow)
        {
            // The dialog is seeded with only a generated rule name; all other settings start at
            // their defaults.
            var ret = this.ShowAddRuleDialog(ownerWindow, new Rule()
            {
                GeneralSetting = new RuleGeneralSetting()
                {
                    Name = GetDefaultRuleName()
                }
            });

            // Nothing is added when the dialog reports no add. On an add, IsToEnd is set so the
            // view can move to the new last row.
            if (ret.IsAdd)
            {
                var rule = new RuleViewModel(ret.setting, () => this.FolderPath.Value);
                rule.SetCommand(this.MoveUp, this.MoveDown, this.EditRule, this.DeleteRule);
                this.RuleList.Add(rule);

                this.IsToEnd.Value = true;
            }
        }

        /// <summary>
        /// ルール削除
        /// </summary>
        /// <param name="rule">削除対象のルール</param>
        public void DeleteRule(RuleViewModel rule)
        {
            // The user confirms before anything changes. The Contains check turns a rule already
            // missing from the list into a no-op.
            if (Util.MessageBoxUtil.DeleteSure(null))
            {
                if (this.RuleList.Contains(rule))
                {
                    this.RuleList.Remove(rule);
                    this.IsToEnd.Value = true;
                }
            }
        }

        /// <summary>
        /// ルールの編集
        /// </summary>
        /// <param name="item">変更対象行</param>
        public void EditRule(ListViewItem item)
        {
            if (item == null)
            {
                return;
            }

            // The clicked row's DataContext must be a RuleViewModel. The owner window is taken
            // from the item's Tag, and a Tag that is not a Window gives null.
            var rule = item.DataContext as RuleViewModel;
            if (rule == null)
            {
                return;
            }

            // OpenWindowType picks the dialog's first tab, so an edit can open on the tab the row
            // asked for.
            var ret = this.ShowAddRuleDialog(item.Tag as Window, rule.GetSettings(), rule.OpenWindowType);
            if (ret.IsAdd)
            {
                var newRule = new RuleViewModel(ret.setting, () => this.FolderPath.Value);
                newRule.SetCommand(this.MoveUp, this.MoveDown, this.EditRule, this.DeleteRule);
                var index = this.RuleList.IndexOf(rule);
                // The new row takes the old one's index, so the rule keeps its place, and the
                // Replace change triggers renumbering.
                this.RuleList[index] = newRule;
            }
        }

        /// <summary>
        /// 上移動
        /// </summary>
        /// <param name="rule">対象とするルール</param>
        public void MoveUp(RuleViewModel rule)
        {
            // IndexOf returns -1 for a rule not in the list, and then nothing moves.
            var index = this.RuleList.IndexOf(rule);
            if(index != -1)
            {
                this.RuleList.Move(index, index - 1);
            }
        }

        /// <summary>
        /// 下移動
        /// </summary>
        /// <param name="rule">対象とするルール</param>
        public void MoveDown(RuleViewModel rule)
        {
            var index = this.RuleList.IndexOf(rule);
            if(index != -1)
            {
                this.RuleList.Move(index, index + 1);
            }
        }

        /// <summary>
        /// ルール並び替え
        /// </summary>
        public void SortRule()
        {
            this.RuleList.ToList().ForEach(rule => 
            {
                // Numbers start at 1. Three rules become 1, 2 and 3, each with TotalCount 3.
                rule.Number.Value = this.RuleList.IndexOf(rule) + 1;
                rule.TotalCount.Value = this.RuleList.Count;
            });
        }

        /// <summary>
        /// ルール追加ダイアログ表示
        /// </summary>
        /// <param name="ownerWindow">オーナーウィンドウ</param>
        /// <param name="setting">ビューモデルに渡す情報</param>
        /// <param name="type">ルール追加ダイアログ表示時のタブのインデックス</param>
        /// <returns>追加ダイアログから返却された情報</returns>
        public (bool IsAdd, Rule setting) ShowAddRuleDialog(Window ownerWindow, Rule setting, OpenWindowType type = OpenWindowType.General)
        {
            // ルール追加画面の表示
            var window = new Views.AddRuleWindow();
            // The dialog gets the names of the other rules. Any row whose name equals the edited
            // rule's name is left out, so an unchanged name is not counted as taken.
            var vm = new AddRuleViewModel(setting,
                                          this.RuleList.Where(x => x.Name.Value != setting.GeneralSetting.Name).Select(x => x.Name.Value).ToList(),
                                          window.Close,
                                          () => this.FolderPath.Value);

            // The enum value is cast straight to the tab index, so its order must match the
            // dialog's tabs.
            vm.SelectedTabIndex = (int)type;
            window.DataContext = vm;
            // Blocks until the window closes, which the view model can do through window.Close;
            // only then is its result read.
            Views.Helper.WindowHelper.ShowDialogOnCenter(window, ownerWindow);
            return vm.GetResult();
        }

        /// <summary>
        /// 初期ルール名の取得
        /// </summary>
        /// <returns>初期ルール名</returns>
        private string GetDefaultRuleName()
        {
            // Finds the smallest index whose name is not yet used. If names 1 and 3 are taken, 2
            // is returned; if 1 to 3 are taken, 4 is returned.
            var index = 1;

            while(true)
            {
                var name = Properties.Resources.AddRuleW_GeneralSetting_TextBox_Rules + index;

                if(this.RuleList.All(x => x.Name.Value != name))
                {
                    return name;
                }

                index++;
            }
        }

        /// <summary>
        /// 処理後移動フォルダの変更
        /// </summary>
        private void ChangePostProcessingMoveFolder(object parameter)
        {
            // The dialog opens at the current move folder, with the default folder as a fallback.
            // The command parameter must be a MainWindow, or the cast throws.
            var path = Util.FileSystemDialogUtil.FolderDialog(this.PostProcessingSetting.Value.InputFile.Value.MoveFolder.Value,
                                                              (Views.MainWindow)parameter,
                                                              Models.V1.DefaultSetting.GetDefaultFolder());
            // An empty result leaves the move folder unchanged.
            if(path != String.Empty)
            {
                // 存在しなければエラー
                if (!System.IO.Directory.Exists(path))
                {
                    Util.MessageBoxUtil.WarningInvalidFolder((Views.MainWindow)parameter);
                    return;
                }

                // フォルダが被ればエラー
                if (path == this.FolderPath.Value)
                {
                    Util.MessageBoxUtil.WarningDuplicateTargetFolder((Views.MainWindow)parameter);
                    return;
                }

                this.PostProcessingSetting.Value.InputFile.Value.MoveFolder.Value = path;
            }
        }

        /// <summary>
        /// エラーファイル出力のフォルダ変更
        /// </summary>
        private void ChangeDefaultSettingSpecifiedFolder(object parameter)
        {
            // Same steps as the move-folder change, applied to the error-output folder in the
            // default settings.
            var path = Util.FileSystemDialogUtil.FolderDialog(this.DefaultSettingViewModel.Value.FolderPath.Value,
                                                              (Views.MainWindow)parameter,
                                                              Models.V1.DefaultSetting.GetDefaultFolder());

            if (path != String.Empty)
            {
                // 存在しなければエラー
                if (!System.IO.Directory.Exists(path))
                {
                    Util.MessageBoxUtil.WarningInvalidFolder((Views.MainWindow)parameter);
                    return;
                }

                // フォルダが被ればエラー
                if (path == this.FolderPath.Value)
                {
                    Util.MessageBoxUtil.WarningDuplicateTargetFolder((Views.MainWindow)parameter);
                    return;
                }

                this.DefaultSettingViewModel.Value.FolderPath.Value = path;
            }
        }

        /// <summary>
        /// 設定情報の取得
        /// </summary>
        /// <returns>フォルダの設定内容</returns>
        public FolderSetting GetFolderSetting()
        {
            // ErrorSetting, PostProcessingSetting and InputFile use nested initializers without
            // new, so they fill the objects FolderSetting already holds. Those objects must
            // therefore exist once it is constructed.
            return new FolderSetting()
            {
                Name = this.FolderName.Value,
                FolderPath = this.FolderPath.Value,
                Monitoring = this.IsMonitoring.Value,
                ErrorSetting =
                {
                    FolderPath = this.DefaultSettingViewModel.Value.FolderPath.Value,
                    FileFormat = this.DefaultSettingViewModel.Value.FileFormat.Value,
                    FileNameMode = this.DefaultSettingViewModel.Value.FileNameMode.Value,
                    FileName = this.DefaultSettingViewModel.Value.InsertMacroViewModel.Value.Macro
                },
                PostProcessingSetting =
                {
                    InputFile =
                    {
                        MoveFolder = this.PostProcessingSetting.Value.InputFile.Value.MoveFolder.Value,
                        Mode = this.PostProcessingSetting.Value.InputFile.Value.Mode.Value
                    }
                },
                Rules = this.RuleList.Select(x => x.GetSettings()).ToList()
            };
        }
    }
}
