// Stand-in for the Livet MVVM library, written from BellaLin's own calls: the view-model base with
// its messenger, and the XAML actions that call a view-model method or close the window.
using System;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Markup;
using TriggerAction = System.Windows.Interactivity.TriggerAction;
using TriggerBase = System.Windows.Interactivity.TriggerBase;
using Livet.Messaging;

[assembly: XmlnsDefinition("http://schemas.livet-mvvm.net/2011/wpf", "Livet")]
[assembly: XmlnsDefinition("http://schemas.livet-mvvm.net/2011/wpf", "Livet.Messaging")]

namespace Livet
{
    /// <summary>Base of the view models: holds the messenger that its view listens to.</summary>
    public class ViewModel
    {
        public InteractionMessenger Messenger { get; } = new InteractionMessenger();
    }

    /// <summary>Calls MethodTarget.MethodName(MethodParameter) when its trigger fires.</summary>
    public class LivetCallMethodAction : TriggerAction
    {
        public static readonly DependencyProperty MethodTargetProperty = DependencyProperty.Register(
            nameof(MethodTarget), typeof(object), typeof(LivetCallMethodAction), new PropertyMetadata(null));

        public static readonly DependencyProperty MethodParameterProperty = DependencyProperty.Register(
            nameof(MethodParameter), typeof(object), typeof(LivetCallMethodAction), new PropertyMetadata(null));

        public object MethodTarget
        {
            get { return GetValue(MethodTargetProperty); }
            set { SetValue(MethodTargetProperty, value); }
        }

        public string MethodName { get; set; }

        public object MethodParameter
        {
            get { return GetValue(MethodParameterProperty); }
            set { SetValue(MethodParameterProperty, value); }
        }

        protected override void Invoke(object parameter)
        {
            var target = MethodTarget;
            if (target == null || MethodName == null)
            {
                return;
            }
            if (MethodParameter == null)
            {
                target.GetType().GetMethod(MethodName, Type.EmptyTypes).Invoke(target, null);
            }
            else
            {
                target.GetType().GetMethod(MethodName, new[] { MethodParameter.GetType() }).Invoke(target, new[] { MethodParameter });
            }
        }
    }
}

namespace Livet.Messaging
{
    /// <summary>A message for the view, identified by its key.</summary>
    public class InteractionMessage
    {
        public InteractionMessage(string messageKey)
        {
            MessageKey = messageKey;
        }

        public string MessageKey { get; }
    }

    /// <summary>Carries messages from a view model to the triggers of its view.</summary>
    public class InteractionMessenger
    {
        public event EventHandler<InteractionMessage> Raised;

        public void Raise(InteractionMessage message)
        {
            Raised?.Invoke(this, message);
        }
    }

    /// <summary>Runs its actions when the bound messenger raises a message with its key.</summary>
    public class InteractionMessageTrigger : TriggerBase
    {
        public static readonly DependencyProperty MessengerProperty = DependencyProperty.Register(
            nameof(Messenger), typeof(InteractionMessenger), typeof(InteractionMessageTrigger),
            new PropertyMetadata(null, OnMessengerChanged));

        public InteractionMessenger Messenger
        {
            get { return (InteractionMessenger)GetValue(MessengerProperty); }
            set { SetValue(MessengerProperty, value); }
        }

        public string MessageKey { get; set; }

        private static void OnMessengerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var trigger = (InteractionMessageTrigger)d;
            if (e.OldValue is InteractionMessenger oldMessenger)
            {
                oldMessenger.Raised -= trigger.OnRaised;
            }
            if (e.NewValue is InteractionMessenger newMessenger)
            {
                newMessenger.Raised += trigger.OnRaised;
            }
        }

        private void OnRaised(object sender, InteractionMessage message)
        {
            if (message.MessageKey == MessageKey)
            {
                InvokeActions(message);
            }
        }
    }

    /// <summary>Closes the window that holds its trigger.</summary>
    public class WindowInteractionMessageAction : TriggerAction
    {
        protected override void Invoke(object parameter)
        {
            Window.GetWindow(AssociatedObject)?.Close();
        }
    }
}
