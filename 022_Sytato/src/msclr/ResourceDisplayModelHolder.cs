/*
 * Owns at most one LorvinixResourceDisplayModel and disposes it when the model is replaced or the
 * holder is disposed. Ownership moves by op_Assign, which takes the other holder's model and
 * leaves that holder empty. It also moves by release, which hands the model out without disposing
 * it. GetModel and op_MemberSelection only lend the model.
 */
using System;

namespace msclr
{
    internal class ResourceDisplayModelHolder: IDisposable
    {
        public ResourceDisplayModelHolder(Sytato.DigitalLibrary.Lorvinix.LorvinixResourceDisplayModel _ptr)
        {
            this.m_handle = _ptr;
        }
        public ResourceDisplayModelHolder()
        {
            this.m_handle = null;
        }
        /// <summary>
        /// The source is emptied before reset, so the model ends up in one holder only. Assigning a
        /// holder to itself keeps its model: the handle becomes null, then reset stores the same
        /// model back without disposing it.
        /// </summary>
        public ResourceDisplayModelHolder op_Assign(ResourceDisplayModelHolder _right)
        {
            Sytato.DigitalLibrary.Lorvinix.LorvinixResourceDisplayModel to_delete = _right.m_handle;
            _right.m_handle = null;
            this.reset(to_delete);
            return this;
        }
        public Sytato.DigitalLibrary.Lorvinix.LorvinixResourceDisplayModel GetModel()
        {
            return this.m_handle;
        }
        public Sytato.DigitalLibrary.Lorvinix.LorvinixResourceDisplayModel op_MemberSelection()
        {
            return this.m_handle;
        }
        public void reset(Sytato.DigitalLibrary.Lorvinix.LorvinixResourceDisplayModel _new_ptr)
        {
            Sytato.DigitalLibrary.Lorvinix.LorvinixResourceDisplayModel to_delete = this.m_handle;
            // With the same object, nothing is disposed, so a model that is still held stays
            // usable.
            if (to_delete != _new_ptr)
            {
                if (to_delete != null)
                {
                    to_delete.Dispose();
                }
                this.m_handle = _new_ptr;
            }
        }
        public Sytato.DigitalLibrary.Lorvinix.LorvinixResourceDisplayModel release()
        {
            // After this call, disposing the returned model is the caller's duty.
            Sytato.DigitalLibrary.Lorvinix.LorvinixResourceDisplayModel p = this.m_handle;
            this.m_handle = null;
            return p;
        }
        private void Destroy()
        {
            Sytato.DigitalLibrary.Lorvinix.LorvinixResourceDisplayModel to_delete = this.m_handle;
            if (to_delete != null)
            {
                to_delete.Dispose();
            }
        }
        private bool valid()
        {
            return m_handle != null;
        }
        protected virtual void Dispose(bool disposing)
        {
            // No finalizer is declared, so only the Dispose() path reaches this with true.
            if (disposing)
            {
                this.Destroy();
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        Sytato.DigitalLibrary.Lorvinix.LorvinixResourceDisplayModel m_handle;
    }
}
