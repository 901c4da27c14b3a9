/*
 * Adapts a Castle Windsor container to AOPContainer: both overrides delegate to the wrapped
 * container, returning its resolved objects and exposing it as an IDisposable.
 */
using Castle.Windsor;

namespace DynamicDecoratorAOP.Windsor
{
    public partial class AOPWindsorContainer : AOPContainer
    {
        private IWindsorContainer container;

        public AOPWindsorContainer(IWindsorContainer windsorcontainer)
        {
            container = windsorcontainer;
        }

        protected override object ObjectResolver<T>()
        {
            // Windsor does the resolution, so T must be registered in the wrapped container.
            return container.Resolve<T>();
        }

        protected override System.IDisposable ObjectContainer()
        {
            return container;
        }
    }
}
