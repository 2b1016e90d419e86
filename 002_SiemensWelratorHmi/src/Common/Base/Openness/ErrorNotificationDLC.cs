using Siemens.Welrator.Hmi.Common.Base.Openness.Interfaces;

namespace Siemens.Welrator.Hmi.Common.Base.Openness
{
    /// <summary>
    /// Openness factory whose property access goes to a new ErrorNotificationPropertyAccessor,
    /// created on each read of PropertyAccessor.
    /// </summary>
    internal class ErrorNotificationDLC : HmiOpennessFactoryBase
    {
        protected override IHmiOpennessPropertyAccessor PropertyAccessor
        {
            get
            {
                 return new ErrorNotificationPropertyAccessor();
            }
        }

        public override Automation.Basics.IDlc DoCreateClone()
        {
            return new ErrorNotificationDLC();
        }

    }
}
