using Siemens.Automation.Archiving;

namespace Siemens.Automation.Basics.DataBinding
{
}
