using System;
using System.Collections.Generic;
using iTextSharp.text;

namespace CALRIBEX.TELRARA.Processing.Document.Controls
{
    /// <summary>
    /// Thrown when changing Controls of a control marked IReadOnlyControlContainer.
    /// </summary>
    public class CannotAddControlsToControlException : RenderingException
    {

        private Type _controlType;
        public CannotAddControlsToControlException(Type controlType)
        {
            _controlType = controlType;
        }

        public override string Message
        {
            get
            {
                return String.Format("The Controls property for control of type '{0}' is read-only. Don't add or remove controls using Controls.Add or Controls.Remove for this type of control.", _controlType);
            }
        }

    }
    public class ControlCollection : IEnumerable<Control>
    {
        private List<Control> _controls                     = new List<Control>();
        private Control _owner                               = null;

        protected Control Owner { get { return _owner; } }

        public ControlCollection(Control owner)
        {
            _owner                                           = owner;
        }

        /// <summary>
        /// Changes are refused once the owning document has rendered, and for read-only containers.
        /// </summary>
        protected void CheckCanMutateAndThrow()
        {
            if (_owner.Page != null && _owner.Page.Document != null && _owner.Page.Document.IsRendered == true)
                throw new PageAlreadyRenderedException();

            if (Owner is IReadOnlyControlContainer)
                throw new CannotAddControlsToControlException(Owner.GetType());
        }

        /// <summary>
        /// Refuses to add the owner or any ancestor of the owner, which would create a cycle in the
        /// tree.
        /// </summary>
        protected void CheckHierarchyAndThrow(Control item)
        {
            Control o = _owner;
            while (o != null)
            {
                if (o == item)
                    throw new Exception("Control is same as parent. Please check your code.");

                o = o.Parent;
            }
        }

        public virtual void Remove(Control control)
        {
            CheckCanMutateAndThrow();
            _controls.Remove(control);
            control.Parent                          = null;
        }

        /// <summary>
        /// A control that already has a parent is moved, not shared: it is removed from the old
        /// parent first. A null control passes the checks and is then ignored.
        /// </summary>
        public virtual void Add(Control control)
        {
            CheckCanMutateAndThrow();
            CheckHierarchyAndThrow(control);            

            if (control == null)
                return;

            if (control.Parent != null)
            {
                control.Parent.Controls.Remove(control);
            }
            
            _controls.Add(control);
            control.Parent                          = _owner;
            control.OnControlAddedInternal();
        }

        #region ControlCollection implementation

        public IEnumerator<Control> GetEnumerator()
        {
            return _controls.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _controls.GetEnumerator();
        }

        #endregion
    }
}
