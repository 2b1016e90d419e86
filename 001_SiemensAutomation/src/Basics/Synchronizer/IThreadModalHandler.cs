/*
 * Tracks a thread's modal state, attaching optional enter and leave handlers or detaching them.
 */
using System;

namespace Siemens.Automation.Basics.Synchronizer
{
    internal interface IThreadModalHandler
    {
        bool IsModalStateEntered { get; }
        void Attach(EventHandler enter, EventHandler leave);
        void Attach();
        void Detach();
    }
}
