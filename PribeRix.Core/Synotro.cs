using PribeRix.Core.IoC;

namespace PribeRix.Core
{
    /// <summary>
    /// Shared defaults of the framework.
    /// </summary>
    public static class Synotro
    {
        /// <summary>
        /// The default container, used when a component is given none.
        /// </summary>
        public static ISynotroIoCContainer IoC { get; set; } = new SynotroIoCContainer();
    }
}
