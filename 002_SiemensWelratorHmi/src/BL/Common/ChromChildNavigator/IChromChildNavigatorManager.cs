using System.Collections.Generic;

namespace Siemens.Welrator.Hmi.BL.Common.ChromChildNavigator
{
    /// <summary>
    /// Hands out the child navigators that are registered under a keyword.
    /// </summary>
    public interface IChromChildNavigatorManager
    {
        /// <summary>
        /// Gets the child navigators of the keyword, created with the given service provider of the context.
        /// </summary>
        IEnumerable<IChromChildNavigator> GetChildNavigators(System.IServiceProvider serviceProvider, string keyword);
    }
}
