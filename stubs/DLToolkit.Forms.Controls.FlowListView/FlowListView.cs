// Stand-in for DLToolkit.Forms.Controls.FlowListView: a ListView that lays FlowItemsSource out in rows of
// FlowColumnCount columns, each column built from FlowColumnTemplate (a selector chooses per item) with the
// item as its BindingContext; written from EvroTro's XAML and call sites only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    public class FlowListView : ListView
    {
        public static readonly BindableProperty FlowItemsSourceProperty =
            BindableProperty.Create(nameof(FlowItemsSource), typeof(IList), typeof(FlowListView), null,
                propertyChanged: (b, o, n) => ((FlowListView)b).OnFlowItemsSourceChanged((IList)o, (IList)n));

        public static readonly BindableProperty FlowColumnCountProperty =
            BindableProperty.Create(nameof(FlowColumnCount), typeof(int), typeof(FlowListView), 1,
                validateValue: (b, v) => (int)v > 0,
                propertyChanged: (b, o, n) => ((FlowListView)b).BuildRows());

        public static readonly BindableProperty FlowColumnTemplateProperty =
            BindableProperty.Create(nameof(FlowColumnTemplate), typeof(DataTemplate), typeof(FlowListView), null,
                propertyChanged: (b, o, n) => ((FlowListView)b).BuildRows());

        public FlowListView()
        {
            ItemTemplate = new DataTemplate(() => new FlowRowCell(this));
        }

        public IList FlowItemsSource
        {
            get => (IList)GetValue(FlowItemsSourceProperty);
            set => SetValue(FlowItemsSourceProperty, value);
        }

        public int FlowColumnCount
        {
            get => (int)GetValue(FlowColumnCountProperty);
            set => SetValue(FlowColumnCountProperty, value);
        }

        /// <summary>A DataTemplate, or a DataTemplateSelector asked once per item.</summary>
        public DataTemplate FlowColumnTemplate
        {
            get => (DataTemplate)GetValue(FlowColumnTemplateProperty);
            set => SetValue(FlowColumnTemplateProperty, value);
        }

        /// <summary>Start-up call of the library; the control needs no platform registration.</summary>
        public static void Init()
        {
        }

        private void OnFlowItemsSourceChanged(IList oldItems, IList newItems)
        {
            if (oldItems is INotifyCollectionChanged oldObservable)
            {
                oldObservable.CollectionChanged -= OnFlowItemsCollectionChanged;
            }

            if (newItems is INotifyCollectionChanged newObservable)
            {
                newObservable.CollectionChanged += OnFlowItemsCollectionChanged;
            }

            BuildRows();
        }

        private void OnFlowItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            BuildRows();
        }

        /// <summary>Groups the items into rows of FlowColumnCount; each row becomes one ListView item.</summary>
        private void BuildRows()
        {
            var items = FlowItemsSource;
            if (items == null)
            {
                ItemsSource = null;
                return;
            }

            var columns = FlowColumnCount;
            var rows = new List<IList<object>>();
            List<object> row = null;
            foreach (var item in items)
            {
                if (row == null || row.Count == columns)
                {
                    row = new List<object>(columns);
                    rows.Add(row);
                }

                row.Add(item);
            }

            ItemsSource = rows;
        }

        private View CreateColumnView(object item)
        {
            var template = FlowColumnTemplate;
            if (template is DataTemplateSelector selector)
            {
                template = selector.SelectTemplate(item, this);
            }

            if (template == null)
            {
                return null;
            }

            var content = template.CreateContent();
            var view = content as View ?? (content as ViewCell)?.View;
            if (view == null)
            {
                throw new InvalidOperationException("FlowColumnTemplate must create a View or a ViewCell, not " + content?.GetType().Name);
            }

            view.BindingContext = item;
            return view;
        }

        /// <summary>One row: a grid of FlowColumnCount equal columns holding the items' views.</summary>
        private sealed class FlowRowCell : ViewCell
        {
            private readonly FlowListView owner;

            public FlowRowCell(FlowListView owner)
            {
                this.owner = owner;
            }

            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();

                var columns = owner.FlowColumnCount;
                var grid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
                for (var i = 0; i < columns; i++)
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                }

                if (BindingContext is IList<object> row)
                {
                    for (var i = 0; i < row.Count && i < columns; i++)
                    {
                        var view = owner.CreateColumnView(row[i]);
                        if (view != null)
                        {
                            Grid.SetColumn(view, i);
                            grid.Children.Add(view);
                        }
                    }
                }

                View = grid;
            }
        }
    }
}
