/*
 * Creates states by resolving the requested type from an Autofac component context, so the
 * container supplies each state's constructor dependencies.
 */
using Autofac;

namespace Assets.Scripts.DiFsm
{
    internal class DiStateFactory<T> : IDiStateFactory<T>
    {
        private readonly IComponentContext _componentContext;

        public DiStateFactory(IComponentContext componentContext)
        {
            _componentContext = componentContext;
        }

        public TE CreateState<TE>()
        {
            return _componentContext.Resolve<TE>();
        }
    }
}
