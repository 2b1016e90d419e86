using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// The change notifications of <see cref="UITypeAdapter"/> as a type descriptor context: they are
    /// passed to the component change service of the design surface, if there is one.
    /// </summary>
    public partial class UITypeAdapter
    {
        /// <summary>
        /// Raises the component changing event; false if the change service vetoes the change.
        /// </summary>
        public bool OnComponentChanging()
        {
            IComponentChangeService changeService = this.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            if (changeService != null)
            {
                try
                {
                    changeService.OnComponentChanging(this.Instance, this.PropertyDescriptor);
                }
                catch (CheckoutException)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Raises the component changed event.
        /// </summary>
        public void OnComponentChanged()
        {
            IComponentChangeService changeService = this.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            if (changeService != null)
            {
                changeService.OnComponentChanged(this.Instance, this.PropertyDescriptor, null, null);
            }
        }
    }
}
