/*
 * A scrolling list that builds one widget per item through DataTemplate and stacks them in an
 * inner container. Each row is ItemHeight tall, sits at y = index × ItemHeight and is as wide as
 * the list. Setting ItemsSource rebuilds every row, and a size change lays the rows out again at
 * the new Width.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Widgets.Core;
using Utils;

namespace Widgets.Ext
{
    public class ListWidget : ScrollWidget
    {
        private readonly ContainerWidget _containerWidget;
        private readonly List<object> _itemsSource;
        private CancellationTokenSource _cts;
        /// <summary>
        /// The getter returns a copy of the items.
        /// </summary>
        public IEnumerable<object> ItemsSource { get => _itemsSource.ToList(); set => SetItemsSource(value); }
        public float ItemHeight;
        public Func<object, CancellationToken, AWidget> DataTemplate;

        public ListWidget()
        {
            _itemsSource = new List<object>();
            ItemHeight = 20;
            Content = _containerWidget = new ContainerWidget();
            SizeValue.Changed += OnSizeChanged;
        }

        private void SetItemsSource(IEnumerable<object> value)
        {
            _itemsSource.Clear();
            _itemsSource.AddRange(value);

            // Example: 50 items at the default height of 20 give a container 1000 tall to scroll.
            _containerWidget.Height = _itemsSource.Count * ItemHeight;

            // Each rebuild takes a new cancellation source through Cts.NewCts and passes its token
            // to every DataTemplate call.
            var ct = Cts.NewCts(ref _cts).Token;
            _containerWidget.Widgets = null;
            var widgets = new List<AWidget>();
            for (int i = 0; i < _itemsSource.Count; i++)
            {
                // With no DataTemplate, or when it returns null, the row is a text widget naming
                // the item.
                var widget = DataTemplate?.Invoke(_itemsSource[i], ct)
                    ?? new TextWidget { Text = $"Not found {_itemsSource[i]}" };

                widget.Position = (0, i * ItemHeight);
                widget.Size = (Width, ItemHeight);

                widgets.Add(widget);
            }

            _containerWidget.Widgets = widgets.ToImmutableList();
            Content = null;
            Content = _containerWidget;
            // Places the new rows at the list's current width.
            OnSizeChanged();
        }

        private void OnSizeChanged()
        {
            for (int i = 0; i < _itemsSource.Count; i++)
            {
                var widget = _containerWidget.Widgets[i];
                widget.Position = (0, i * ItemHeight);
                widget.Size = (Width, ItemHeight);
            }
        }
    }
}
