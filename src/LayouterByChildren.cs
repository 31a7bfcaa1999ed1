/*
 * Runs a container's layout function when its child list or size changes, and when any child's
 * visibility, size or constraints change.
 */
using System;
using Utils;
using Widgets.Core;

namespace Widgets.Ext
{
    internal class LayouterByChildren
    {
        private bool _simultaneousLayoutRequested;
        private bool _layoutInProgress;
        private readonly ContainerWidget _container;
        private readonly Action _layoutFunc;
        private readonly CompositeDisposable _disposables = new CompositeDisposable();

        public LayouterByChildren(ContainerWidget container, Action layoutFunc)
        {
            _container = container;
            _layoutFunc = layoutFunc;
            container.WidgetsValue.Changed += WidgetsChanged;
            container.SizeValue.Changed += Layout;
        }

        private void WidgetsChanged()
        {
            // Releases the subscriptions to the previous children before subscribing to the new
            // list.
            _disposables.Clear();
            foreach (var widget in _container.Widgets)
            {
                widget.VisibleValue.Subscribe(Layout, _disposables);
                widget.SizeValue.Subscribe(Layout, _disposables);
                widget.Constraints.Subscribe(Layout, _disposables);
            }
            Layout();
        }

        public void Layout()
        {
            // A request made during a pass, such as one caused by the pass resizing a child, only
            // sets a flag. One more pass runs afterwards, and requests made during that second
            // pass are dropped.
            if (_layoutInProgress)
            {
                _simultaneousLayoutRequested = true;
                return;
            }
            _simultaneousLayoutRequested = false;
            _layoutInProgress = true;
            try
            {
                _layoutFunc();
                if (_simultaneousLayoutRequested)
                    _layoutFunc();
            }
            finally
            {
                // Reset in finally so that an exception in the layout function does not block all
                // later passes.
                _layoutInProgress = false;
            }
        }
    }
}
