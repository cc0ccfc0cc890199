/*
 * Binds a component to one Observable model at a time. The Model setter moves the OnModelCommitted
 * observer from the old model to the new one, then calls OnApplyModel, even for null, and
 * OnModelChanged only for a non-null model. Each later commit of the bound model calls
 * OnModelChanged again, and release detaches the observer.
 */
using SyroLio.Core;

namespace SyroLio.UI
{
    /// <summary>
    /// Component showing an Observable model: set Model to bind it, commits of the model call OnModelChanged.
    /// </summary>
    public abstract class MGComponentWithModel<TModel> : MGComponent where TModel : Observable
    {
        private TModel _model;

        public TModel Model
        {
            get { return _model; }
            set
            {
                if (_model != null)
                {
                    // Detaching first keeps commits of a replaced model from reaching this
                    // component.
                    _model.RemoveObserver(OnModelCommitted);
                }
                _model = value;
                if (_model != null)
                {
                    _model.AddObserver(OnModelCommitted);
                }
                // A subclass can clear its view here when the model is set to null, since
                // OnModelChanged is skipped then.
                OnApplyModel(value);
                if (value != null)
                {
                    OnModelChanged(value);
                }
            }
        }

        protected virtual void OnApplyModel(TModel model)
        {
        }

        protected abstract void OnModelChanged(TModel model);

        internal override void ReleaseComponent()
        {
            // The IsReleased check keeps a second release from detaching again; the base call then
            // marks the component released.
            if (!IsReleased && _model != null)
            {
                _model.RemoveObserver(OnModelCommitted);
            }
            base.ReleaseComponent();
        }

        private void OnModelCommitted(Observable model)
        {
            // Passes the current model, not the sender, so the view always shows what Model
            // returns.
            OnModelChanged(_model);
        }
    }
}
