/*
 * Holds one rule condition row for a rule editor: a barcode combo box whose list is built with a
 * "None" entry first and an "Add" entry last, plus enable and reorder state. The constructor fills
 * the list from the given barcodes, then keeps it in step with lists pushed through the subject
 * parameter, matching entries by Id. Barcodes created through the Add entry are published on
 * updateGeneralBarcodeListSubject. Selection changes go through SetSelectedItem, which defers its
 * work to the dispatcher. Changes to the selection, the enable state or SpecifiedUsedBarcode all
 * end in UpdateWarningIcon, which derived classes override.
 */
using Livet;
using Reactive.Bindings;
using BellaLin.ViewModels.Command;
using System;
using System.Linq;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Windows;
using System.Reactive.Subjects;
using BellaLin.Models.Util;
using BellaLin.Views;
using BellaLin.Views.Helper;
using System.ComponentModel;
using System.Collections.ObjectModel;
using BellaLin.Models.V2;
using BellaLin.Properties;

namespace BellaLin.ViewModels
{
    public class BaseRuleConditionItemViewModel:INotifyPropertyChanged
    {
        private int _ruleNumber, _ruleCount;
        private InsertMacroViewModel _insertMacroViewModel;
        private EditBarcodeViewModel _selectItem;
        /// <summary>
        /// -1 means no selection; the setter stores it without raising any notification.
        /// </summary>
        private int _selectedIndex = -1;
        private bool _isDropDownOpen, _isItemEnabledDropDownOpen;
        /// <summary>
        /// Fires only for accepted selections, after PropertyChanged, and never for -1 or the Add
        /// entry.
        /// </summary>
        protected Subject<int> SelectedIndexSubject = new Subject<int>();
        /// <summary>
        /// The last selection that was not the Add entry, restored when the user picks Add.
        /// </summary>
        private int _oldSelectedIndex;

        /// <summary>
        /// Read once per instance from IniUtil.conditionEnable. Only the exact value "yes" shows
        /// the enable control.
        /// </summary>
        public Visibility EnableVisibility { get; } = IniUtil.conditionEnable == "yes" ? Visibility.Visible : Visibility.Collapsed;

        public int RuleNumber
        {
            get => _ruleNumber;
            set
            {
                _ruleNumber = value;
                OnPropertyChanged(nameof(RuleNumber));
            }
        }

        public int RuleCount
        {
            get => _ruleCount;
            set
            {
                _ruleCount = value;
                OnPropertyChanged(nameof(RuleCount));
            }
        }

        public InsertMacroViewModel InsertMacroVm
        {
            get => _insertMacroViewModel;
            set
            {
                _insertMacroViewModel = value;
                OnPropertyChanged(nameof(InsertMacroVm));
            }
        }

        /// <summary>
        /// Index 0 is "None", the last index is "Add", and barcodes sit between them, so the
        /// barcodes are Skip(1).Take(Count - 2); e.g. [None, A, B, Add] gives A and B. New entries
        /// are inserted at Count - 1 so they stay ahead of Add.
        /// </summary>
        public ObservableCollection<EditBarcodeViewModel> UsedBarcodeList { get; } = new ObservableCollection<EditBarcodeViewModel>();

        public int SelectedIndex
        {
            get => _selectedIndex;
            set
            {
                _selectedIndex = value;
                if (_selectedIndex == -1)
                {
                    return;
                }
                if (_selectedIndex == UsedBarcodeList.Count - 1) //如果是添加按钮
                {
                    // The field already holds the Add index here; the deferred call moves the
                    // selection back, so with [None, A, B, Add] and A selected, picking index 3
                    // returns to index 1.
                    SetSelectedItem(_oldSelectedIndex);
                    return;
                }
                _oldSelectedIndex = _selectedIndex;
                OnPropertyChanged(nameof(SelectedIndex));
                SelectedIndexSubject.OnNext(SelectedIndex);
            }
        }

        public EditBarcodeViewModel SelectedItem
        {
            get => _selectItem;
            set
            {
                _selectItem = value;
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        private Visibility _warningIconVisibility = Visibility.Collapsed;
        public Visibility WarningIconVisibility
        {
            get => _warningIconVisibility;
            set
            {
                _warningIconVisibility = value;
                OnPropertyChanged(nameof(WarningIconVisibility));
            }
        }

        private bool _specifiedUsedBarcode = true;
        protected Subject<bool> SpecifiedUsedBarcodeSubject = new Subject<bool>();
        public bool SpecifiedUsedBarcode
        {
            get => _specifiedUsedBarcode;
            set
            {
                _specifiedUsedBarcode = value;
                OnPropertyChanged(nameof(SpecifiedUsedBarcode));
                SpecifiedUsedBarcodeSubject.OnNext(SpecifiedUsedBarcode);
            }
        }

        public DelegateCommand UpCommand { get; }

        public DelegateCommand DownCommand { get; }

        public DelegateCommand DeleteCommand { get; }

        private bool _isEnable = true;
        protected Subject<bool> IsEnableSubject = new Subject<bool>();
        public bool IsEnable
        {
            get => _isEnable;
            set
            {
                _isEnable = value;
                OnPropertyChanged(nameof(IsEnable));
                IsEnableSubject.OnNext(IsEnable);
            }
        }

        private Visibility _macroIconVisibility = Visibility.Collapsed;
        public Visibility MacroIconVisibility
        {
            get => _macroIconVisibility;
            set
            {
                _macroIconVisibility = value;
                OnPropertyChanged(nameof(MacroIconVisibility));
            }
        }

        public bool IsDropDownOpen
        {
            get => _isDropDownOpen;
            set
            {
                _isDropDownOpen = value;
                OnPropertyChanged(nameof(IsDropDownOpen));
            }
        }

        /// <summary>
        /// Maps the two localized labels to the enable flag; the initializer adds by key, so two
        /// identical label texts would throw when an instance is created.
        /// </summary>
        public ReactiveProperty<Dictionary<string, bool>> ComboxSource { get; } = new ReactiveProperty<Dictionary<string, bool>>(new Dictionary<string, bool> { { Resources.MainWGeneral_Process_Button_Enable, true }, { Resources.MainwGeneral_Process__Button_Disable, false } });

        public bool IsItemEnabledDropDownOpen
        {
            get => _isItemEnabledDropDownOpen;
            set
            {
                _isItemEnabledDropDownOpen = value;
                OnPropertyChanged(nameof(IsItemEnabledDropDownOpen));
            }
        }

        private IObservable<List<EditBarcodeViewModel>> UpdateBarcodeObservable { get; }
        private IObservable<bool> WarningObservable { get; }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// up and down may be null, which leaves UpCommand or DownCommand null; delete is invoked
        /// without a null check when DeleteCommand runs.
        /// </summary>
        public BaseRuleConditionItemViewModel(
            Subject<List<EditBarcodeViewModel>> subject,
            Subject<List<EditBarcodeViewModel>> updateGeneralBarcodeListSubject,
            List<EditBarcodeViewModel> barcodeList,
            string selectedBarcode,
            Action<BaseRuleConditionItemViewModel> up,
            Action<BaseRuleConditionItemViewModel> down,
            Action<BaseRuleConditionItemViewModel> delete,
            Subject<bool> warningSubject)
        {
            UsedBarcodeList.Add(new EditBarcodeViewModel()
            {
                Name = Resources.AddRuleW_Split_ComboxItem_None
            });

            // Only queued; the selection actually changes later, when the dispatcher runs the
            // action.
            SetSelectedItem(0);

            // CanClick is false once the barcode count reaches
            // GeneralTabItemViewModel.MaxBarcodeCount, and the subscription below recomputes it
            // for each pushed list.
            var addBarcodeItem = new EditBarcodeViewModel()
            {
                Name = Resources.AddRuleW_Split_ComboxItem_Add,
                CanClick = barcodeList.Count < GeneralTabItemViewModel.MaxBarcodeCount
            };
            addBarcodeItem.Command = new DelegateCommand(o =>
            {
                var data = AddUsedBarcode(o as Window);
                // When Item1 is false nothing is inserted and nothing is published.
                if (!data.Item1) return;

                var vm = new EditBarcodeViewModel(data.Item2, true, true);
                UsedBarcodeList.Insert(UsedBarcodeList.Count - 1, vm);
                // Publishes only the entries between None and Add, taken after the insert, so the
                // new barcode is included.
                updateGeneralBarcodeListSubject.OnNext(UsedBarcodeList.Skip(1).Take(UsedBarcodeList.Count - 2).ToList());
            }, () => true);
            UsedBarcodeList.Add(addBarcodeItem);
            barcodeList.ForEach(b =>
            {
                var n = new EditBarcodeViewModel
                {
                    Id = b.Id,
                    Name = b.Name
                };
                // Inserted ahead of Add, so the barcodes keep their given order.
                UsedBarcodeList.Insert(UsedBarcodeList.Count - 1, n);
                if (n.Name == selectedBarcode)
                {
                    // Queued after the call that selects None, so when several names match, the
                    // last queued index wins.
                    SetSelectedItem(UsedBarcodeList.IndexOf(n));
                }
            });
            UpdateBarcodeObservable = subject;
            UpdateBarcodeObservable.Subscribe(x =>
            {
                // Captured before the list changes, since removals shift indices. From here the
                // selection is followed by Id; no selection (-1) counts as "None".
                var selectedItemId = UsedBarcodeList[Math.Max(0, SelectedIndex)].Id;
                // Drops barcodes whose Id is missing from the pushed list; None and Add lie
                // outside the slice and are not removed here.
                UsedBarcodeList.Skip(1).Take(UsedBarcodeList.Count - 2)
                    .Where(n => x.All(m => n.Id != m.Id)).ToList().ForEach(b =>
                    {
                        UsedBarcodeList.Remove(b);
                    });
                x?.ForEach(b =>
                {
                    // Rebuilt for each pushed item because earlier removals and inserts change the
                    // list.
                    var ids = UsedBarcodeList.Select(n => n.Id).ToList();
                    var tmp = new EditBarcodeViewModel
                    {
                        Id = b.Id,
                        Name = b.Name
                    };
                    if (ids.Contains(b.Id))
                    {
                        var index = ids.IndexOf(b.Id);
                        // The entry is replaced by a new instance, so SetSelectedItem's same-entry
                        // check fails and the selection is set again for the replaced item.
                        UsedBarcodeList[index] = tmp;
                        if (selectedItemId == UsedBarcodeList[index].Id)
                        {
                            SetSelectedItem(index);
                        }
                    }
                    else
                    {
                        UsedBarcodeList.Insert(UsedBarcodeList.Count - 1, tmp);
                    }
                });
                // The selected Id is no longer listed, e.g. its barcode was removed, so the
                // selection falls back to None.
                if (UsedBarcodeList.IndexOf(UsedBarcodeList.FirstOrDefault(n => n.Id == selectedItemId)) == -1)
                {
                    SetSelectedItem(0);
                }
                // Uses the pushed list's count to decide whether Add stays clickable.
                addBarcodeItem.CanClick = x.Count < GeneralTabItemViewModel.MaxBarcodeCount;
            });

            // All three state changes route to the virtual UpdateWarningIcon, so an override
            // decides what the warning reflects.
            SpecifiedUsedBarcodeSubject.Subscribe(x =>
            {
                UpdateWarningIcon(warningSubject);
            });
            SelectedIndexSubject.Subscribe(x =>
            {
                UpdateWarningIcon(warningSubject);
            });
            IsEnableSubject.Subscribe(x =>
            {
                UpdateWarningIcon(warningSubject);
            });

            // Up is disabled for rule 1 and Down when RuleNumber equals RuleCount, so rule numbers
            // are expected to run from 1 to RuleCount.
            if (up != null)
            {
                // The command parameter is passed on cast as BaseRuleConditionItemViewModel, so a
                // parameter of another type reaches the callback as null.
                UpCommand = new DelegateCommand(o =>
                {
                    up.Invoke(o as BaseRuleConditionItemViewModel);
                }, () => RuleNumber != 1);
            }
            if (down != null)
            {
                DownCommand = new DelegateCommand(o =>
                {
                    down.Invoke(o as BaseRuleConditionItemViewModel);
                }, () => RuleCount != RuleNumber);
            }
            DeleteCommand = new DelegateCommand(o => { delete.Invoke(o as BaseRuleConditionItemViewModel); }, () => true);
        }

        /// <summary>
        /// True while either drop-down is open; derived rows add their own drop-downs.
        /// </summary>
        public virtual bool CanNotScroll() => IsDropDownOpen || IsItemEnabledDropDownOpen;

        public void SetSelectedItem(int index)
        {
            // This runs later on the UI dispatcher at Normal priority. With no Application it uses
            // the calling thread's dispatcher, which runs it only while that thread pumps
            // messages. It skips when the index is already selected with the same entry, so
            // repeated calls raise no notification, while an entry replaced in place is selected
            // again. The index must still lie within UsedBarcodeList when the action runs.
            var action = new Action(() =>
            {
                if (SelectedIndex == index && SelectedItem == UsedBarcodeList[index]) return;
                SelectedIndex = index;

                // Marks the entry selected; nothing here clears IsSelected on the previously
                // selected entry.
                UsedBarcodeList[index].IsSelected = true;
                SelectedItem = UsedBarcodeList[index];
            });
            (Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher).BeginInvoke(DispatcherPriority.Normal, action);
        }

        /// <summary>
        /// Opens a modal barcode editor centered on ownerWindow, passing every current list name
        /// including None and Add, and returns the editor's result once it closes.
        /// </summary>
        public (bool, IdObject) AddUsedBarcode(Window ownerWindow)
        {
            var w = new EditBarcodeWindow();
            var vm = new EditBarcodeViewModel(new IdObject(), w.Close, UsedBarcodeList.Select(b => b.Name).ToList());
            w.DataContext = vm;
            WindowHelper.ShowDialogOnCenter(w, ownerWindow);
            return vm.GetResult();
        }

        /// <summary>
        /// True when the sample file name contains any of the nine characters Windows forbids in
        /// file names; InsertMacroVm must be set.
        /// </summary>
        public virtual bool IsInvalidPath()
        {
            var invalidChar = new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' };
            return InsertMacroVm.SampleFileName.Any(c => invalidChar.Contains(c));
        }

        /// <summary>
        /// The base version reports true on warningSubject without checking any state.
        /// </summary>
        public virtual void UpdateWarningIcon(Subject<bool> warningSubject)
        {
            warningSubject.OnNext(true);
        }

        /// <summary>
        /// Static, so a single subject is shared by every instance of this class and its
        /// subclasses.
        /// </summary>
        public static Subject<string> GetFolderPathSubject = new Subject<string>();
    }
}
