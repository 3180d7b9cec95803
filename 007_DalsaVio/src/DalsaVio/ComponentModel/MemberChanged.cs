using System;
using System.ComponentModel;

namespace DalsaVio.ComponentModel
{
    /// <summary>
    /// A member of an object has changed; a handler may set Cancel to report the change as refused.
    /// </summary>
    public class MemberChangedEventArgs : CancelEventArgs
    {
        private readonly String _name;

        public MemberChangedEventArgs(String name)
        {
            _name = name;
        }

        /// <summary>
        /// Name of the member.
        /// </summary>
        public String Name { get { return _name; } }

        public String PropertyName { get { return _name; } }
    }

    /// <summary>
    /// A member of an object is about to change from OldValue to NewValue; a handler may set Cancel
    /// to refuse it.
    /// </summary>
    public class MemberChangingEventArgs : MemberChangedEventArgs
    {
        public MemberChangingEventArgs(String name, Object newValue, Object oldValue) : base(name)
        {
            NewValue = newValue;
            OldValue = oldValue;
        }

        public Object NewValue { get; private set; }
        public Object OldValue { get; private set; }
    }

    public delegate void MemberChangedEventHandler(Object sender, MemberChangedEventArgs e);

    public delegate void MemberChangingEventHandler(Object sender, MemberChangingEventArgs e);

    /// <summary>
    /// An object that tells the panel showing it when one of its members changes.
    /// </summary>
    public interface INotifyMemberChanged
    {
        MemberChangedEventHandler NotifyCurrentPanel { set; }
    }

    /// <summary>
    /// An object that asks before one of its members changes.
    /// </summary>
    public interface INotifyMemberChanging
    {
        event MemberChangingEventHandler MemberChanging;
    }
}
