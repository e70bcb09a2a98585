/*
 * Base for WPF view models that raises PropertyChanged by string name or by a property lambda. It
 * can optionally record in WasChanged that any notification fired. In DEBUG builds every raised
 * name is checked against the class's public properties. Dispose follows the standard pattern,
 * with an empty Dispose(bool) hook for subclasses to override.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using System.Reflection;
using System.Diagnostics;

namespace Utils.WPF
{
    public class CViewModelBase : INotifyPropertyChanged, IDisposable
    {
        protected bool m_bChangeTracking = false;
        public bool EnableChangeTracking
        {
            get
            {
                return m_bChangeTracking;
            }
            // Setting the flag in either direction clears WasChanged, so enabling tracking starts
            // from an unchanged baseline.
            set 
            {
                m_bChangeTracking = value;
                WasChanged = false;
            }
        }

        private bool m_bWasChanged = false;
        public bool WasChanged
        {
            get { return m_bWasChanged; }
            set { m_bWasChanged = value; }
        }
        
        // DataMembers ///////////////////////////////////////////////////////
        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs then property change inform that the value is changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Raiseses the property changed.
        /// </summary>
        /// <param name="strPropertyName">Name of the property.</param>
        protected virtual void OnPropertyChanged(string strPropertyName)
        {
            VerifyPropertyName(strPropertyName);
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(strPropertyName));
                // WasChanged is set only inside the subscriber check. With no handler attached,
                // changes go unrecorded even when tracking is on.
                if (EnableChangeTracking)
                    WasChanged = true;
            }
        }

        protected virtual void OnPropertyChanged<T>(Expression<Func<T>> expProperty)
        {
            // The lambda body must be a plain member access. For example, () => Name yields
            // "Name", and any other expression shape throws InvalidCastException.
            OnPropertyChanged(((MemberExpression)expProperty.Body).Member.Name);
        }
        #endregion

        // Functions ////////////////////////////////////////////////////////////

        #region IDisposable Members

        protected virtual void Dispose(bool bDisposing)
        {
        }

        public virtual void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Methods
        /// <summary>
        /// With Conditional("DEBUG"), calls to this method are removed from release builds, so an
        /// unknown name passes silently there. In debug builds it throws for names that are not
        /// public properties of the runtime type.
        /// </summary>
        [DebuggerStepThrough()]
        [Conditional("DEBUG")]
        protected void VerifyPropertyName(string strPropertyName)
        {
            if (GetType().GetProperty(strPropertyName) == null)
                throw new ArgumentException(string.Format("Attribute {0} not found", strPropertyName));
        }
        #endregion
    }
}
