using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using Livet;
using Livet.Behaviors;
using Livet.Behaviors.DataBind;
using Livet.Behaviors.Messaging;
using Livet.Behaviors.Messaging.Windows;
using Livet.Commands;
using Livet.EventListeners;
using Livet.EventListeners.WeakEvents;
using Livet.Messaging;
using Livet.Messaging.IO;
using Livet.Messaging.Windows;

using System.Windows.Interactivity;
using BellaLin.Settings;

namespace BellaLin.Views.UserControls
{
    #region xaml.cs
    /// <summary>
    /// FolderCommonSettingUserControl.xaml の相互作用ロジック
    /// </summary>
    public partial class FolderCommonSettingUserControl : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FolderCommonSettingUserControl()
        {
            // Loads the XAML only; the many using directives carry no behaviour into this class.
            InitializeComponent();
        }
    }
    #endregion
}
