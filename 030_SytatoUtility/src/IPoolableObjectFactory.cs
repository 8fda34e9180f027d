/*
 * Lifecycle callbacks for pooled objects: MakeObject receives an ObjectPool<T>, and the others
 * activate, deactivate, validate or destroy an object.
 */
namespace Sytato.Utility
{
    public interface IPoolableObjectFactory<T>
    {
        T MakeObject(ObjectPool<T> pool);
        void ActivateObject(T obj);
        void DeactivateObject(T obj);
        bool ValidateObject(T obj);
        void DestroyObject(T obj);
    }
}
