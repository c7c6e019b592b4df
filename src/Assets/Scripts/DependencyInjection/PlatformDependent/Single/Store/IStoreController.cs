/*
 * The contract for a store that is given a GUI reload callback and can start the full-version
 * purchase.
 */
using System;

namespace Assets.Scripts.DependencyInjection.PlatformDependent.Single.Store
{
    public interface IStoreController
    {
        void Initialize(Action onReloadGui);

        void GetFullVersionAction();
    }
}
