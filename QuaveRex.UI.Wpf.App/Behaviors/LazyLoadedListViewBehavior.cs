/*
 * Executes a ListView's DataFetchCommand when scrolling reaches the end of its items. The static
 * constructor registers one ScrollChanged class handler for all ListViews and keeps a static list
 * of behaviors. A behavior joins the list on attach and on Loaded and leaves it on Unloaded. The
 * handler passes each event to every listed behavior whose ListView's GetSelfAndAncestors contains
 * the sender.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace QuaveRex.UI.Wpf.App.Behaviors
{
    public class LazyLoadedListViewBehavior : Behavior<ListView>
    {
        private static readonly DependencyProperty DataFetchCommandProperty;
        /// <summary>
        /// Shared by all instances; the Loaded check keeps a behavior from being listed twice.
        /// </summary>
        private static readonly List<LazyLoadedListViewBehavior> _registeredBehaviors;

        static LazyLoadedListViewBehavior()
        {
            DataFetchCommandProperty = DependencyProperty.Register(
                nameof(DataFetchCommand),
                typeof(ICommand),
                typeof(LazyLoadedListViewBehavior),
                null
            );

            // As a class handler, it fires for every ListView in the application, whether or not
            // it has this behavior.
            EventManager.RegisterClassHandler(
                typeof(ListView),
                ScrollViewer.ScrollChangedEvent,
                new ScrollChangedEventHandler(NotifyBehaviorsWhenScrollChanged)
            );

            _registeredBehaviors = new List<LazyLoadedListViewBehavior>();
        }

        public ICommand DataFetchCommand
        {
            get { return (ICommand)GetValue(DataFetchCommandProperty); }
            set { SetValue(DataFetchCommandProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            _registeredBehaviors.Add(this);

            AssociatedObject.Unloaded += (sender, args) =>
            {
                _registeredBehaviors.Remove(this);
            };

            AssociatedObject.Loaded += (sender, args) =>
            {
                if (!_registeredBehaviors.Contains(this))
                    _registeredBehaviors.Add(this);
            };
        }

        private static void NotifyBehaviorsWhenScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            foreach (var behavior in _registeredBehaviors.Where(b => b.AssociatedObject.GetSelfAndAncestors().Contains(sender)))
            {
                behavior.FetchNewDataWhenLastItemBecameVisible(e);
            }
        }
      
        private void FetchNewDataWhenLastItemBecameVisible(ScrollChangedEventArgs e)
        {
            // Offsets are compared as item counts after truncation. With 50 items, offset 40 plus
            // viewport 10 gives 50 and fetches, while 39.5 + 10 truncates to 49 and does not.
            if ((int)(e.VerticalOffset + e.ViewportHeight) == AssociatedObject.Items.Count)
            {
                // With no command set, ?? true lets the check pass, and the ?. skips Execute.
                if (DataFetchCommand?.CanExecute(null) ?? true)
                {
                    DataFetchCommand?.Execute(null);
                }
            }
        }
    }
}
