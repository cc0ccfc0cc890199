using System;

namespace SyroLio.Core
{
    /// <summary>
    /// Change tracking: SetChanged marks the object dirty, Commit tells the observers and clears the mark.
    /// Nothing here is public data, so serializers leave it out.
    /// </summary>
    public class Observable
    {
        #region Fields
        private bool _isChanged;
        private Action<Observable> _observers;
        #endregion

        #region Public Interface
        public bool IsChanged
        {
            get { return _isChanged; }
        }

        public void SetChanged()
        {
            _isChanged = true;
        }

        public void Commit()
        {
            if (!_isChanged)
            {
                return;
            }
            _isChanged = false;
            if (_observers != null)
            {
                _observers(this);
            }
        }
        #endregion

        #region Observers
        internal void AddObserver(Action<Observable> observer)
        {
            _observers += observer;
        }

        internal void RemoveObserver(Action<Observable> observer)
        {
            _observers -= observer;
        }
        #endregion
    }
}
