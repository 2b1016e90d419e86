/*
 * Internal hook that runs a synchronizer's base run routine for the given form.
 */
using System.Windows.Forms;

namespace Siemens.Automation.Basics.Synchronizer
{
    internal interface ISynchronizerRun
    {
        void RunBase(Form form);
    }
}
